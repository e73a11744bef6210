/*
 * Builds the scrollable leaderboard for the current mountain. In global mode it fetches the
 * player's rank, then the records around that rank; SortRecords assigns ranks and OnRecordsFetched
 * lays out pooled rows with the player's own row inserted by time. In offline mode it shows the
 * player among three fixed medal times instead. Rows near the player are preselected as race
 * opponents, and the chosen ids feed both the notch bar and GhostService. Static position fields
 * keep the player's row index across scene reloads to drive the initial scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardController : MonoBehaviour
{
	[SerializeField] private LeaderboardItemView LeaderboardItem;
	[SerializeField] private GameObject ContentContainer;
	[SerializeField] private PlayerNotchController NotchController;
	[SerializeField] private tk2dUIScrollableArea ScrollArea;
	[SerializeField] private ScrollerController ScrollControl;
	[SerializeField] private ClickButton RaceButton;
	[SerializeField] private ClickButton BackButton;
	[SerializeField] private LeaderboardModalController ModalController;
	[SerializeField] private tk2dTextMesh MountainText;
	[SerializeField] private IconSelector MountainIcon;
	[SerializeField] private RankSwitchController RankController;
	[SerializeField] private GhostLoadingModalController LoadingModalController;

	/// <summary>
	/// Visible rows keyed by record id. An id may appear only once, because Dictionary.Add throws
	/// on a duplicate key.
	/// </summary>
	private Dictionary<int, LeaderboardItemView> items = new Dictionary<int, LeaderboardItemView>();
	/// <summary>
	/// Opponent ids chosen for the race, oldest first; OnPlayerSelected caps the list at four.
	/// </summary>
	private List<int> playersRacing = new List<int>();
	private List<Record> emptyRecords = new List<Record>();
	private List<Record> _records = new List<Record>();
	/// <summary>
	/// The ids -1, -2 and -3 stand for the gold, silver and bronze rows added by AddFlagBearers.
	/// </summary>
	private List<int> flagBearerIds = new List<int>();
	/// <summary>
	/// The player's 1-based row index, static so it outlives a scene reload; it is reset only when
	/// arriving from MountainSelect.
	/// </summary>
	private static float PlayerPosition = 0;
	private float PlayerYPos;
	private float ContentHeight;
	private static float NewPosition;
	private bool PositionSet;
	private bool _isOffline;

	[SerializeField] private float ItemPadding = 20;
	/// <summary>
	/// Stays -1 until OnRankFetched stores the server rank, which SortRecords needs.
	/// </summary>
	private int PlayerRank = -1;

	public float YPadding = 50;
	public float ItemHeight = 93;

	private void Awake()
	{
		// Starts the screen with no ghosts chosen, matching the empty playersRacing list.
		GhostService.ClearRacers();

		flagBearerIds.Add(-1);
		flagBearerIds.Add(-2);
		flagBearerIds.Add(-3);

		// Rows come from this pool and go back to it in ClearItems, so each row is reused across
		// refreshes.
		ObjectPool.CreatePool<LeaderboardItemView>(LeaderboardItem);
		RaceButton.ON_CLICK.Add(gameObject, "OnRace");
		BackButton.ON_CLICK.Add(gameObject, "OnBack");

		ModalController.ON_CLOSE.Add(gameObject, "OnModalClosed");

		RankController.ON_FRIENDS_RANK_SWITCH.Add(gameObject, "OnFriendsSwitched");
		RankController.ON_GLOBAL_RANK_SWITCH.Add(gameObject, "OnGlobalSwitched");
		RankController.ON_OFFLINE_RANK_SWITCH.Add(gameObject, "OnOfflineSwitched");

		LeaderboardService.ON_RECORDS_FETCHED.Add(gameObject, "OnRecordsFetched");
		LeaderboardService.ON_RECORDS_FETCH_FAIL.Add(gameObject, "OnRecordsFetchFail");
		LeaderboardService.ON_RANK_FETCH_FAIL.Add(gameObject, "OnRecordsFetchFail");
		LeaderboardService.ON_RANK_FETCHED.Add(gameObject, "OnRankFetched");

		if(SceneManager.PreviousScene == "MountainSelect")
		{
			PlayerPosition = 0;
			NewPosition = 0;
		}
	}

	private void Start()
	{
		ModalController.IsEnabled = false;
		// The Tutorial gets no " Mountain" suffix on its title.
		var subtitle = (ProgressModel.CurrentMountain == Mountain.Tutorial) ? string.Empty : " Mountain";

		MountainText.text = ProgressModel.CurrentMountain.ToString() + subtitle;
		MountainIcon.SetIcon(ProgressModel.CurrentMountain);
	}

	private void OnDestroy()
	{
		LeaderboardService.ON_RECORDS_FETCHED.Remove(gameObject, "OnRecordsFetched");
	}

	private void OnFriendsSwitched()
	{
	}

	private void OnGlobalSwitched()
	{
		_isOffline = false;
		playersRacing.Clear();
		GhostService.ClearRacers();
		NotchController.UpdateNotches(playersRacing);
		// Step one of the global fetch: OnRankFetched answers and then requests the records.
		LeaderboardService.GetRank(PlayerModel.GetRecord(ProgressModel.CurrentMountain), ProgressModel.CurrentMountain, PlayerModel.id);
	}

	private void OnRankFetched(Rank rank)
	{
		Debug.Log("Rank Fetched: "+rank.rank);
		// The rank is saved to progress only if none was stored yet (-1); later updates happen in
		// AddLeaderboardItem.
		if (ProgressModel.GetRank(ProgressModel.CurrentMountain) == -1)
		{
			ProgressModel.SetRank(ProgressModel.CurrentMountain, rank.rank);
		}

		PlayerRank = rank.rank;
		// Records are requested only after PlayerRank is set, because SortRecords numbers rows
		// relative to it.
		LeaderboardService.GetRecords(ProgressModel.CurrentMountain, PlayerModel.GetRecord(ProgressModel.CurrentMountain), PlayerModel.id);
	}

	private void OnOfflineSwitched()
	{
		// Pending calls are cancelled; OnRecordsFetched also drops any non-null result that still
		// arrives while offline.
		LeaderboardService.CancelCalls();

		_isOffline = true;
		playersRacing.Clear();
		GhostService.ClearRacers();
		emptyRecords.Clear();

		// Passing null selects the medal-row layout in OnRecordsFetched.
		OnRecordsFetched(null);
	}

	/// <summary>
	/// Adds four rows: the gold, silver and bronze times plus the player, who is slotted in by time
	/// (lower is better) and pushes the medals below down by one rank. A PlayerRecord of 0 means no
	/// time and always ranks 4th. Example: gold 60, silver 70, bronze 80, player 72 gives gold 1,
	/// silver 2, player 3, bronze 4.
	/// </summary>
	private void AddFlagBearers(List<Record> records, float PlayerRecord)
	{
		var bronzeTime = FlagBearerModel.GetFlagBearerTime(ProgressModel.CurrentMountain, Medal.Bronze);
		var silverTime = FlagBearerModel.GetFlagBearerTime(ProgressModel.CurrentMountain, Medal.Silver);
		var goldTime = FlagBearerModel.GetFlagBearerTime(ProgressModel.CurrentMountain, Medal.Gold);

		Record b,s,g;

		// A time equal to a medal time ranks ahead of that medal.
		if(PlayerRecord <= goldTime && PlayerRecord != 0)
		{
			b = new Record(-3, bronzeTime, 4);
			s = new Record(-2, silverTime, 3);
			g = new Record(-1, goldTime, 2);

			records.Add(new Record(PlayerModel.id, PlayerRecord, 1));
			records.Add(g);
			records.Add(s);
			records.Add(b);
		}
		else if(PlayerRecord <= silverTime && PlayerRecord != 0)
		{
			b = new Record(-3, bronzeTime, 4);
			s = new Record(-2, silverTime, 3);
			g = new Record(-1, goldTime, 1);

			records.Add(g);
			records.Add(new Record(PlayerModel.id, PlayerRecord, 2));
			records.Add(s);
			records.Add(b);
		}
		else if(PlayerRecord <= bronzeTime && PlayerRecord != 0)
		{
			b = new Record(-3, bronzeTime, 4);
			s = new Record(-2, silverTime, 2);
			g = new Record(-1, goldTime, 1);

			records.Add(g);
			records.Add(s);
			records.Add(new Record(PlayerModel.id, PlayerRecord, 3));
			records.Add(b);
		}
		else
		{
			b = new Record(-3, bronzeTime, 3);
			s = new Record(-2, silverTime, 2);
			g = new Record(-1, goldTime, 1);

			records.Add(g);
			records.Add(s);
			records.Add(b);
			records.Add(new Record(PlayerModel.id, PlayerRecord, 4));
		}

		// The notch bar shows the three medal holders in offline mode.
		NotchController.UpdateNotches(flagBearerIds);
	}

	private void OnRecordsFetchFail()
	{
		Debug.Log("ON RECORD FETCH FAIL");
		// A failed rank fetch or records fetch both land here.
		RankController.ForceOfflineMode();
	}

	/// <summary>
	/// Numbers the server's rows around PlayerRank. The "above" rows get consecutive ranks ending
	/// just before the player: with PlayerRank 10 and three above, they get 7, 8 and 9. The "below"
	/// rows start from PlayerRank and share a rank on ties. The list is appended to _records, which
	/// the caller clears first.
	/// </summary>
	private List<Record> SortRecords(JSONObject records, float PlayerRecord)
	{
		var above = records["above"];
		var rank = PlayerRank - above.Count;

		foreach(JSONObject r in above.list)
		{
			// Invariant culture parses a dot decimal whatever the device locale; times are rounded
			// to two decimals so they can be compared with ==.
			var recTime = Helpers.Round(float.Parse(r.GetField("time").str, System.Globalization.CultureInfo.InvariantCulture), 2);
			var id = System.Convert.ToInt32(r.GetField("id").str);

			var record = new Record(id, recTime, rank);
			_records.Add(record);
			rank++;
		}

		var below = records["below"];
		rank = PlayerRank;
		var last = -1f;

		foreach(JSONObject r in below.list)
		{
			var recTime = Helpers.Round(float.Parse(r.GetField("time").str, System.Globalization.CultureInfo.InvariantCulture), 2);
			var id = System.Convert.ToInt32(r.GetField("id").str);

			// The rank goes up only when the time differs from both the player's and the previous
			// row's. With player 50.00 at rank 10 and rows 50.00, 51.2, 51.2, 52, the ranks are
			// 10, 11, 11, 12.
			if(recTime != PlayerRecord && recTime != last)
			{
				rank++;
			}

			var record = new Record(id, recTime, rank);
			_records.Add(record);
			last = recTime;
		}

		return _records;
	}

	/// <summary>
	/// Rebuilds every row from scratch. Non-null records give the online layout and null gives the
	/// medal layout; both paths always add a player row, which AddPlayersToRace requires. Rows
	/// start at y -50 and step down by ItemPadding.
	/// </summary>
	private void OnRecordsFetched(JSONObject records = null)
	{
		// A late online response is ignored once offline mode is active.
		if(records != null && _isOffline) return;

		_records.Clear();
		ClearItems();

		float yPos = -50f;
		bool PlayerPlaced = false;
		int lastRank = 0;
		float PlayerRecord = PlayerModel.GetRecord(ProgressModel.CurrentMountain);

		if(records != null)
		{
			_records = SortRecords(records, PlayerRecord);

			foreach(Record p in _records)
			{
				// The player's row goes before the first record as slow as or slower than the
				// player's time, and only if the player has a time.
				if(PlayerRecord != 0 && PlayerRecord <= p.time && !PlayerPlaced)
				{
					PlayerPlaced = true;
					AddLeaderboardItem(new Record(PlayerModel.id, PlayerRecord, PlayerRank), yPos);
					yPos -= ItemPadding;
				}

				// The server's own copy of the player is skipped, so the player shows once and
				// items never gets a duplicate id.
				if(p.id != PlayerModel.id)
				{
					lastRank = p.rank;
					AddLeaderboardItem(p, yPos);
					yPos -= ItemPadding;
				}
			}

			// The player has no time or is slower than every row, so they are appended one rank
			// after the last shown record.
			if(!PlayerPlaced)
			{
				PlayerPlaced = true;
				AddLeaderboardItem(new Record(PlayerModel.id, PlayerRecord, lastRank + 1), yPos);
			}
		}
		else
		{
			AddFlagBearers(_records, PlayerRecord);
			
			foreach(Record p in _records)
			{
				AddLeaderboardItem(p, yPos);

				yPos -= ItemPadding;
			}

		}

		// Runs after all rows exist, so the rank window around the player can be checked.
		AddPlayersToRace();

		ScrollArea.ContentLength = ScrollArea.MeasureContentLength();

		// Within the first four rows the list scrolls to the top; with fewer than five rows below
		// the player it scrolls to the bottom.
		if(PlayerPosition < 5)
		{
			ScrollArea.SetScrollPercentWithoutEvent(0);
		}
		else if((items.Count - PlayerPosition) < 5)
		{
			ScrollArea.SetScrollPercentWithoutEvent(1);
		}
		else
		{
			var Amount = LeaderboardItemView.RenderHeight + ItemPadding;

			// The offset aims two rows above the player. Example: the 10th row with a 113-unit
			// step gives 113 * 8 = 904.
			var pos = Amount * (PlayerPosition-2);

			float scrollPos = Helpers.Remap(pos, 0, ScrollArea.ContentLength, -ScrollArea.VisibleAreaLength/2, ScrollArea.ContentLength + ScrollArea.VisibleAreaLength/2);
			float percent = scrollPos/ScrollArea.ContentLength;

			ScrollArea.Value = percent/2.0f;
		}
	}

	/// <summary>
	/// Setter only. When returning from Play with a known position, NewPosition keeps the change:
	/// old 12 and new 9 give 3.
	/// </summary>
	private float SetPlayerPosition 
	{
		set
		{
			if(SceneManager.PreviousScene == "Play" && PlayerPosition != 0)
			{
				NewPosition = PlayerPosition - value;
			}
			PlayerPosition = value;
		}
	}

	private void AddLeaderboardItem(Record r, float yPos)
	{
		LeaderboardItemView lv = ObjectPool.Spawn<LeaderboardItemView>(LeaderboardItem);

		// The world position is set first and the parent after; Unity keeps the world position on
		// reparenting.
		lv.gameObject.transform.position = new Vector3(30, ContentContainer.transform.position.y + yPos, (ContentContainer.transform.position.z));
		lv.gameObject.transform.parent = ContentContainer.transform;
		lv.transform.name = "Leaderboard Item " + items.Count.ToString();
		lv.Init(r);


		if(r.id == PlayerModel.id)
		{
			// items.Count is still the index of this row here, so PlayerPosition is 1-based.
			PlayerYPos = items.Count * (ItemHeight + 20);
			PlayerPosition = items.Count + 1;
			var storedRank = ProgressModel.GetRank(ProgressModel.CurrentMountain);

			// Only a rank already stored, and only while online, is overwritten with the fetched
			// PlayerRank.
			if(storedRank != -1 && !RankController.IsOffline)
			{
				ProgressModel.SetRank(ProgressModel.CurrentMountain, PlayerRank);
			}

		}

		// Measured before this row is added, so it equals this row's offset.
		ContentHeight = (items.Count * (ItemHeight + 20));

		items.Add(r.id, lv);

		// Listeners are added on every spawn; ClearItems strips them before the row returns to the
		// pool.
		lv.ON_SWITCHED_ON.Add(gameObject, "OnPlayerSelected");
		lv.ON_SWITCHED_OFF.Add(gameObject, "OnPlayerDeselected");

		lv.ON_CLICKED.Add(gameObject, "OnPlayerClicked");
	}

	/// <summary>
	/// Marks the player's row as "You" and preselects every row ranked up to four places above the
	/// player: a player at rank 10 gets ranks 6 to 9.
	/// </summary>
	private void AddPlayersToRace()
	{
		LeaderboardItemView lv = items[PlayerModel.id];
		lv.SetState(LeaderboardItemView.State.You);

		foreach(LeaderboardItemView l in items.Values)
		{
			if(l.position >= (lv.position - 4) && l.position < lv.position && l.id != lv.id)
			{
				l.Select();
				OnPlayerSelected(l);
			}
		}
	}

	private void OnBack()
	{
		SceneManager.ChangeScene("MountainSelect");
	}

	private void OnRace()
	{
		SceneManager.ChangeScene("PreRace");
	}

	/// <summary>
	/// Medal rows (negative ids) never race, and an id already chosen is ignored, so repeated
	/// notices for one row change nothing.
	/// </summary>
	private void OnPlayerSelected(LeaderboardItemView player)
	{
		if(player.id < 0) return;

		if(playersRacing.Contains(player.id)) return;

		// When a fifth opponent is chosen, the oldest is evicted first-in-first-out and its row
		// goes back to the Them state.
		if(playersRacing.Count < 4)
		{
			playersRacing.Add(player.id);
		}
		else
		{
			OnPlayerRemovedFromRace(playersRacing[0]);
			playersRacing.RemoveAt(0);
			playersRacing.Add(player.id);
		}

		NotchController.UpdateNotches(playersRacing);
		// GhostService always receives the whole current list, not just the change.
		GhostService.AddPlayersToRace(playersRacing);
	}

	private void OnPlayerDeselected(LeaderboardItemView lv)
	{
		// Rows that were never in the race, such as medal rows, are ignored.
		if(!playersRacing.Contains(lv.id)) return;

		OnPlayerRemovedFromRace(lv.id);

		Debug.Log("Remove Player: " + playersRacing.Count);

		playersRacing.Remove(lv.id);

		NotchController.UpdateNotches(playersRacing);
		GhostService.AddPlayersToRace(playersRacing);
	}

	private void OnModalClosed()
	{
		ScrollControl.IsEnabled = true;
	}

	private void OnPlayerClicked(Record record)
	{
		// Only one detail modal at a time; scrolling stays off until OnModalClosed.
		if(ModalController.IsEnabled) return;

		ModalController.UpdateDetails(record);
		ModalController.IsEnabled = true;
		ScrollControl.IsEnabled = false;
	}

	private void OnPlayerRemovedFromRace(int id)
	{
		if(items.ContainsKey(id))
		{
			items[id].SetState(LeaderboardItemView.State.Them);
		}
	}

	/// <summary>
	/// Returns each row to the pool and removes its listeners, so a reused row does not report to
	/// stale handlers; the dictionary is then emptied for the next layout.
	/// </summary>
	private void ClearItems()
	{
		foreach(LeaderboardItemView item in items.Values)
		{
			item.Recycle<LeaderboardItemView>();
			item.ON_SWITCHED_ON.RemoveAll();
			item.ON_SWITCHED_OFF.RemoveAll();
			item.ON_CLICKED.RemoveAll();
		}

		items.Clear();
	}
}
