using UnityEngine;

/// <summary>
/// Shows a full-body detail card for a clicked leaderboard record. It fetches the player from
/// PlayerService and fills the names, country, rank and flag, and it hides or shows itself by
/// toggling its collider and all child renderers. Closing dispatches ON_CLOSE so the leaderboard
/// can restore scrolling.
/// </summary>
public class LeaderboardModalController : MonoBehaviour 
{
	[SerializeField]private SpineSkinController SpineSkin;
	[SerializeField]private tk2dTextMesh RiderNameField;
	[SerializeField]private tk2dTextMesh YakNameField;
	[SerializeField]private tk2dTextMesh CountryField;
	[SerializeField]private tk2dTextMesh RankingField;
	[SerializeField]private tk2dSprite FlagSprite;
	[SerializeField]private ClickButton CloseButton;
	[SerializeField]private ClickButton TryOutfitButton;

	private BoxCollider2D _collider;
	private Record _record;
	private bool _isEnabled = true;

	public Signal ON_CLOSE = new Signal();

	private void Awake()
	{
		_collider = GetComponent<BoxCollider2D>();
		CloseButton.ON_CLICK.Add(gameObject, "OnCloseClicked");
		TryOutfitButton.ON_CLICK.Add(gameObject, "OnTryOutfitClicked");
	}

	public void UpdateDetails(Record record)
	{
		_record = record;

		// The record is kept, but medal rows fetch nothing, so the fields keep whatever was shown
		// before.
		if(record.id == -1 || record.id == -2 || record.id == -3) return;

		PlayerService.ON_PLAYER_FETCHED.Add(gameObject, "OnPlayerFetched");
		PlayerService.GetPlayer(record.id);
	}

	private void OnPlayerFetched(PlayerObj p)
	{
		// The shared fetch signal also carries other players, so only the requested id is shown.
		if(p.id != _record.id) return;

		SpineSkin.ApplySkin(p.skin, p.haircolor, p.skincolor, p.furcolor, p.bonecolor, SpineSkinController.SkinType.Full);

		RiderNameField.text = p.ridername;
		YakNameField.text = p.yakname;
		CountryField.text = CountryConstants.GetCountryName(p.nationality);
		RankingField.text = "# " + _record.rank.ToString();
		FlagSprite.SetSprite(p.nationality.ToString());
	}

	private void OnCloseClicked()
	{
		IsEnabled = false;
		ON_CLOSE.Dispatch();
	}

	private void OnTryOutfitClicked()
	{

	}

	/// <summary>
	/// Hides the card without deactivating the object, so Awake must have cached _collider before
	/// the first set. _isEnabled starts true until the leaderboard sets it false in Start.
	/// </summary>
	public bool IsEnabled
	{
		get
		{
			return _isEnabled;
		}

		set
		{
			_isEnabled = value;
			_collider.enabled = value;
			Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs)
			{
				r.enabled = value;
			}
		}
	}
}
