/*
 * Shows one leaderboard row: rank, time, head skin, flag or medal, and a toggle that enters the
 * player into the race. Real players load their appearance asynchronously from PlayerService. The
 * ids -1 to -3 are medal rows set up at once. Toggle changes and clicks are passed to the owner
 * through the row's signals.
 */
using UnityEngine;

/// <summary>
/// One pooled leaderboard row. Init can run many times on the same instance, so it resets the tint,
/// question mark, name, flag and state each time.
/// </summary>
public class LeaderboardItemView : MonoBehaviour 
{
	public enum State {You, Them, Selected}

	[SerializeField] private ClickButton MainButton;
	[SerializeField] private SpineSkinController SpineSkin;
	[SerializeField] private tk2dTextMesh NameField;
	[SerializeField] private tk2dTextMesh TimeField;
	[SerializeField] private tk2dTextMesh PositionField;
	[SerializeField] private tk2dSprite BackgroundSprite;
	[SerializeField] private tk2dSprite FlagSprite;
	[SerializeField] private AnimatedMedal medal;
	[SerializeField] private tk2dTextMesh QuestionMark;
	[SerializeField] private SwitchToggleButton PlayingSwitchButton;

	private Record _record;

	public Signal ON_SWITCHED_OFF = new Signal(typeof(LeaderboardItemView));
	public Signal ON_SWITCHED_ON = new Signal(typeof(LeaderboardItemView));
	public Signal ON_CLICKED = new Signal(typeof(Record));
	/// <summary>
	/// Static, so it holds the height of whichever row ran Awake last; the leaderboard uses it as
	/// the row step when scrolling.
	/// </summary>
	public static float RenderHeight = 0;
	private static Color RED_TEXT;
	private static Color GREEN_TEXT;

	private void Awake()
	{
		RenderHeight = MainButton.GetComponent<Renderer>().bounds.size.y;
	}

	public void Init(Record record)
	{
		// Shows a black silhouette with a question mark, and no name or flag, until
		// OnPlayerDataFetched gets this row's player.
		SpineSkin.RecolorSlots(Color.black);
		QuestionMark.GetComponent<Renderer>().enabled = true;
		NameField.text = string.Empty;

		_record = record;

		// A time of 0 means no recorded time and shows dashes.
		if(record.time == 0)
		{
			TimeField.text = "-------";
		}
		else
		{
			TimeField.text = Helpers.FormatTimeStamp(record.time);
		}
		
		SetState(LeaderboardItemView.State.Them);

		PlayingSwitchButton.isEnabled = true;
		PlayingSwitchButton.ON_SWITCHED.Add(gameObject, "OnSwitched");

		MainButton.ON_CLICK.Add(gameObject, "OnMainButtonClicked");

		// A real player: the flag and medal stay hidden and a fetch is requested, which
		// OnPlayerDataFetched completes.
		if(record.id != -1 && record.id != -2 && record.id != -3)
		{
			FlagSprite.transform.parent.gameObject.SetActive(false);
			medal.gameObject.SetActive(false);
			PlayerService.ON_PLAYER_FETCHED.Add(gameObject, "OnPlayerDataFetched");
			PlayerService.GetPlayer(record.id);
			MainButton.ClickEnabled = true;
		}
		else
		{
			InitFlagBearer(record);	
			// Medal rows cannot be toggled or clicked and always show the selected plaque.
			PlayingSwitchButton.isEnabled = false;
			SetState(LeaderboardItemView.State.Selected);
			MainButton.ClickEnabled = false;
		}

		string rankString = _record.rank.ToString();

		// A rank longer than five characters, such as "123456", is squeezed horizontally to fit.
		if(rankString.Length > 5)
		{
			PositionField.scale = new Vector3(0.5f, 0.7f, 1);
		}
		else
		{
			PositionField.scale = new Vector3(0.7f, 0.7f, 1);
		}

		PositionField.text = rankString + ".";
	}

	private void OnPlayerDataFetched(PlayerObj player)
	{
		// Every row listens on the same global signal, so each row ignores fetches for other ids
		// and unsubscribes only on its own.
		if(player.id != _record.id) return;

		PlayerService.ON_PLAYER_FETCHED.Remove(gameObject, "OnPlayerDataFetched");
		QuestionMark.GetComponent<Renderer>().enabled = false;

		SpineSkin.RecolorSlots(Color.white);
		SpineSkin.ApplySkin(player.skin, player.haircolor, player.skincolor, player.furcolor, player.bonecolor, SpineSkinController.SkinType.Head);
		FlagSprite.SetSprite(player.nationality.ToString());
		FlagSprite.transform.parent.gameObject.SetActive(true);

		// The name is written only when the record's fbid is null; otherwise it stays empty, as
		// Init left it.
		if(_record.fbid == null)
		{
			NameField.text = player.ridername + " + " + player.yakname;
		}
	}

	private void InitFlagBearer(Record record)
	{
		QuestionMark.GetComponent<Renderer>().enabled = false;
		SpineSkin.RecolorSlots(Color.white);
		// The medal skin depends on the id and the current world.
		SpineSkin.ApplySkin(FlagBearerModel.GetSkin(record.id, ProgressModel.CurrentWorld), SpineSkinController.SkinType.Head);
	
		FlagSprite.transform.parent.gameObject.SetActive(false);

		medal.gameObject.SetActive(true);

		// The ids map as -1 gold, -2 silver, -3 bronze, the same as in AddFlagBearers.
		if(record.id == -1)
		{
			NameField.text = "Gold Medal";
			medal.MedalType = Medal.Gold;
		}

		if(record.id == -2)
		{
			NameField.text = "Silver Medal";
			medal.MedalType = Medal.Silver;
		}

		if(record.id == -3)
		{
			NameField.text = "Bronze Medal";
			medal.MedalType = Medal.Bronze;
		}
	}

	public void Select()
	{
		SetState(LeaderboardItemView.State.Selected);
		PlayingSwitchButton.SwitchOn();
	}

	/// <summary>
	/// Passes the toggle state to the owner, sending this row so the controller knows which id
	/// changed.
	/// </summary>
	private void OnSwitched(bool status)
	{
		if(status)
		{
			SetState(LeaderboardItemView.State.Selected);
			ON_SWITCHED_ON.Dispatch(this);
		}
		else
		{
			SetState(LeaderboardItemView.State.Them);
			ON_SWITCHED_OFF.Dispatch(this);
		}

	}

	public void SetState(State state)
	{
		// The player's own row gets its toggle disabled, so the player cannot add themselves.
		if(state == State.You)
		{
			BackgroundSprite.SetSprite("leaderboard_plaque_you");
			PlayingSwitchButton.isEnabled = false;
		}

		if(state == State.Selected)
		{
			BackgroundSprite.SetSprite("leaderboard_plaque_selected");
		}

		// Them also switches the toggle off, which keeps the toggle in step when the controller
		// evicts an opponent.
		if(state == State.Them)
		{
			BackgroundSprite.SetSprite("leaderboard_plaque_them");
			PlayingSwitchButton.SwitchOff();
		}
	}

	public void OnMainButtonClicked()
	{
		ON_CLICKED.Dispatch(_record);
	}

	public int id
	{
		get
		{
			return _record.id;
		}
	}

	/// <summary>
	/// Returns the record's rank, not the row's index in the list.
	/// </summary>
	public int position
	{
		get
		{
			return _record.rank;
		}
	}
}
