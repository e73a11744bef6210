/*
 * Pulses this object's scale between full size and 0.9 in an endless yoyo tween until the ad
 * warning is confirmed. Update polls the SeenAdWarning preference every frame and kills the tween
 * once it reads 1.
 */
using UnityEngine;
using Holoville.HOTween;

public class AdButtonController : MonoBehaviour {

	private Tweener _tween;

	private void Start()
	{
		if(PlayerPrefs.GetInt("SeenAdWarning") != 1)
		{
			_tween = HOTween.To(transform, 0.4f, new TweenParms()
		                   .Prop("localScale", new Vector3(0.9f, 0.9f, 0.9f))
		                    .Ease(EaseType.EaseInOutQuad)
		                    .Loops(int.MaxValue, LoopType.Yoyo));
		}
	}

	private void Update()
	{
		if(PlayerPrefs.GetInt("SeenAdWarning") == 1)
		{
			if(_tween != null)
			{
				_tween.Kill();
				_tween = null;
			}
		}
	}

}
