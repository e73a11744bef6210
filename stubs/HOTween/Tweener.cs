// Replacement for HOTween's Tweener: moves a Vector3 field from its value now to the end value each
// frame, looping (Yoyo runs every other loop backwards), until killed.
using System.Collections;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		private bool _killed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			Engine.StartCoroutine(Run(target, duration, parms));
		}

		public void Kill()
		{
			_killed = true;
		}

		private IEnumerator Run(object target, float duration, TweenParms parms)
		{
			var field = target.GetType().GetField(parms.property);
			var from = (Vector3)field.GetValue(target);
			var to = (Vector3)parms.endValue;
			for(float t = 0; !_killed && t / duration < parms.loops; t += Time.deltaTime)
			{
				int loop = (int)(t / duration);
				float k = t / duration - loop;
				if(parms.loopType == LoopType.Yoyo && loop % 2 == 1) k = 1 - k;
				if(parms.ease == EaseType.EaseInOutQuad) k = k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k);
				field.SetValue(target, from + (to - from) * k);
				yield return null;
			}
		}
	}
}
