using UnityEngine;

/// <summary>
/// Shows one head in the notch bar. Disable hides the renderer straight away. Enable shows a medal
/// holder (ids -1 to -3) at once, but for a real player it waits for the PlayerService fetch before
/// showing anything.
/// </summary>
public class PlayerNotchView : MonoBehaviour 
{
	[SerializeField] private SkeletonAnimation SpineAnimation;
	[SerializeField] private SpineSkinController SpineSkin;

	private int _id;
	private bool _isEnabled;

	public void Disable()
	{
		_isEnabled = false;
		SpineAnimation.gameObject.GetComponent<Renderer>().enabled = false;
	}

	public void Enable(int id)
	{
		_isEnabled = true;
		_id = id;

		if(id != -1 && id != -2 && id != -3)
		{
			PlayerService.ON_PLAYER_FETCHED.Add(gameObject, "OnPlayerFetched");
			PlayerService.GetPlayer(id);
		}
		else
		{
			SpineAnimation.gameObject.GetComponent<Renderer>().enabled = true;
			SpineSkin.ApplySkin(FlagBearerModel.GetSkin(id, ProgressModel.CurrentWorld), SpineSkinController.SkinType.Head);
		}
	}

	private void OnPlayerFetched(PlayerObj p)
	{
		// A fetch is dropped if it is for another id or arrives after Disable, so a stale answer
		// cannot show an emptied slot.
		if(p.id != _id || !_isEnabled)return;

		SpineAnimation.gameObject.GetComponent<Renderer>().enabled = true;
		SpineSkin.ApplySkin(p.skin, p.haircolor, p.skincolor, p.furcolor, p.bonecolor, SpineSkinController.SkinType.Head);
		// The listener is removed only after the matching fetch has been applied.
		PlayerService.ON_PLAYER_FETCHED.Remove(gameObject, "OnPlayerFetched");
	}
}
