/*
 * Runs the example's leaderboard scene through Board and checks what it shows. That covers rows
 * read by Rows, plaque and toggle sprites, popup texts, visible riders and GhostService.racers.
 * Online tests wait with Until for the sample server's ranking. Offline tests wait for the
 * medal-marker list shown when the fetch fails. Private steps such as AddFlagBearers and
 * OnRecordsFetched are called by reflection with hand-made records or JSON.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The leaderboard screen as the example builds it. The sample player is "Ang + Chomo" (id 3) with
/// 52.50 on the Tutorial, fifth among the sample server's records.
/// </summary>
public class LeaderboardTests : Harness
{
	/// <summary>
	/// Tied times share a rank and the next row takes the following number: two rows at 6, then 7
	/// rather than 8.
	/// </summary>
	private static readonly string[] SAMPLE_ROWS = {"1. Pemba + Dolma", "2. Mingma + Tashi", "3. Lhakpa + Norbu", "4. Sonam + Kesang", "5. Ang + Chomo", "6. Nima + Yangzi", "6. Dawa + Pasang", "7. Karma + Dorje"};
	/// <summary>
	/// Offline, the player's 52.50 falls between the silver and bronze markers, as the 55 case in
	/// the AddFlagBearers test does.
	/// </summary>
	private static readonly string[] MARKER_ROWS = {"1. Gold Medal", "2. Silver Medal", "3. Ang + Chomo", "4. Bronze Medal"};

	[Fact]
	public void J1_GlobalTabRanksTheServersRecordsAndPicksTheFourAbove()
	{
		// A comma-decimal culture checks that the time text keeps its dot, as 00:52.50 below
		// expects.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		Board(true);
		Until(() => Rows().SequenceEqual(SAMPLE_ROWS));

		// Item 4 is the player's row; item 3, one of the four rivals above, shows as selected,
		// while item 5 below shows as them.
		Assert.Equal("leaderboard_plaque_you", Sprite("Leaderboard Item 4/Button"));
		Assert.Equal("00:52.50", Text("Leaderboard Item 4/Time"));
		Assert.Equal("leaderboard_plaque_selected", Sprite("Leaderboard Item 3/Button"));
		Assert.Equal("leaderboard_plaque_them", Sprite("Leaderboard Item 5/Button"));
		Assert.Equal(new[] {1, 2, 4, 5}, GhostService.racers);
		Until(() => RidersShown("Notches") == 5);
		// Passing five ids after the first load must leave five riders shown.
		GameObject.Find("Notches").GetComponent<PlayerNotchController>().UpdateNotches(new List<int> {1, 2, 4, 5, 6});
		Assert.Equal(5, RidersShown("Notches"));
	}

	[Fact]
	public void J2_FetchFailureForcesTheOfflineTabWithMedalMarkers()
	{
		Board(false);
		Until(() => Rows().SequenceEqual(MARKER_ROWS));

		// With the fetch failed, Offline is forced on and the Global tab's button is disabled.
		Assert.Equal("toggle_on", Sprite("Tabs/Offline"));
		Assert.Equal("toggle_off", Sprite("Tabs/Global"));
		Assert.False(GameObject.Find("Tabs/Global").GetComponent<ClickButton>().isEnabled);
		Assert.Equal("medal_Gold", Sprite("Leaderboard Item 0/Medal"));
		Assert.Equal(4, RidersShown("Notches"));
		Assert.Empty(GhostService.racers);

		// Friends can still be tapped, and doing so takes the view out of offline mode.
		Tap("Tabs/Friends");
		Assert.False(GameObject.Find("Tabs").GetComponent<RankSwitchController>().IsOffline);
	}

	[Fact]
	public void J3_RowSwitchPicksAFifthRivalInPlaceOfTheOldestAndUnpicks()
	{
		Board(true);
		Until(() => Rows().SequenceEqual(SAMPLE_ROWS));

		// Picking a fifth rival drops the first one picked, id 1, and appends the new id 7, so {1,
		// 2, 4, 5} becomes {2, 4, 5, 7}.
		Tap("Leaderboard Item 6/Switch");
		Assert.Equal(new[] {2, 4, 5, 7}, GhostService.racers);
		Assert.Equal("toggle_off", Sprite("Leaderboard Item 0/Switch"));
		Assert.Equal("leaderboard_plaque_them", Sprite("Leaderboard Item 0/Button"));
		Assert.Equal("leaderboard_plaque_selected", Sprite("Leaderboard Item 6/Button"));

		// Tapping the same switch again removes 7 without bringing 1 back, and one rider leaves
		// the notches.
		Tap("Leaderboard Item 6/Switch");
		Assert.Equal(new[] {2, 4, 5}, GhostService.racers);
		Assert.Equal("leaderboard_plaque_them", Sprite("Leaderboard Item 6/Button"));
		Assert.Equal(4, RidersShown("Notches"));

		// Switching to Offline clears every pick.
		Tap("Tabs/Offline");
		Until(() => Rows().SequenceEqual(MARKER_ROWS));
		Assert.Empty(GhostService.racers);
	}

	[Fact]
	public void J4_TappingARowShowsTheRiderUntilClosedButNotForMarkers()
	{
		Board(true);
		Until(() => Rows().SequenceEqual(SAMPLE_ROWS));
		var scroller = GameObject.Find("List").GetComponent<ScrollerController>();

		Tap("Leaderboard Item 5/Name");
		// Row 5 is the first of the two tied at 6, and the popup shows that shared rank as # 6.
		Assert.Equal(new[] {"Nima", "Yangzi", "United Kingdom", "# 6"}, new[] {Text("Popup/RiderName"), Text("Popup/YakName"), Text("Popup/Country"), Text("Popup/Ranking")});
		Assert.Equal("GB", Sprite("Popup/Flag"));
		Assert.True(GameObject.Find("Popup/RiderName").GetComponent<Renderer>().enabled);
		// The scroller stays disabled while the popup is open and is enabled again on Close.
		Assert.False(scroller.IsEnabled);

		Tap("Popup/Close");
		Assert.False(GameObject.Find("Popup/RiderName").GetComponent<Renderer>().enabled);
		Assert.True(scroller.IsEnabled);

		// Rows found before the tab switch are compared with those after it, so the offline list
		// must reuse the same LeaderboardItemView objects.
		var rows = UnityEngine.Object.FindObjectsOfType<LeaderboardItemView>();
		Tap("Tabs/Offline");
		Until(() => Rows().SequenceEqual(MARKER_ROWS));
		Assert.Contains(GameObject.Find("Leaderboard Item 3").GetComponent<LeaderboardItemView>(), rows);
		// Row 0 is the gold marker, which opens no popup.
		Tap("Leaderboard Item 0/Name");
		Assert.False(GameObject.Find("Popup").GetComponent<LeaderboardModalController>().IsEnabled);
	}

	[Fact]
	public void J5_RaceAndBackChangeTheScene()
	{
		Board(false);

		Tap("Race");
		Assert.Equal("PreRace", Application.loadedLevelName);
		Tap("Back");
		Assert.Equal("MountainSelect", Application.loadedLevelName);
		// Back goes to MountainSelect and records PreRace as the scene left.
		Assert.Equal("PreRace", SceneManager.PreviousScene);
	}

	[Fact]
	public void J6_DraggingScrollsTheListButNotWhileThePopupShows()
	{
		Board(true);
		Until(() => Rows().SequenceEqual(SAMPLE_ROWS));
		var content = GameObject.Find("List/Content").transform;
		float y = content.localPosition.y;

		Scene.Press("Leaderboard Item 6/Name");
		Scene.Move(0, -40);
		Scene.Move(0, -60);
		Scene.Release();
		// Moves of 40 and 60 down shift the content by 100, to two decimals, and the press that
		// became a drag opens no popup.
		Assert.Equal(y - 100, content.localPosition.y, 2);
		Assert.False(GameObject.Find("Popup").GetComponent<LeaderboardModalController>().IsEnabled);

		// While the popup opened by this tap is showing, a 50 px drag must not move the content.
		Tap("Leaderboard Item 6/Name");
		Scene.Press("Leaderboard Item 3/Name");
		Scene.Move(0, -50);
		Scene.Release();
		Assert.Equal(y - 100, content.localPosition.y, 2);
	}

	[Fact]
	public void AddFlagBearersPlacesThePlayerByMedalTimeWithTiesToThePlayerAndNoTimeLast()
	{
		var board = Board(false);
		// Keys are the player's time and values the expected ids in order, with the player as 3
		// and the markers as -1, -2 and -3. For example, 47 puts the player second, after -1, and
		// a time of 0 counts as none and goes last.
		var orders = new Dictionary<float, int[]> {
			{45, new[] {3, -1, -2, -3}}, {47, new[] {-1, 3, -2, -3}}, {55, new[] {-1, -2, 3, -3}}, {60, new[] {-1, -2, -3, 3}}, {0, new[] {-1, -2, -3, 3}}};

		foreach(var order in orders)
		{
			var records = new List<Record>();
			Call(board, "AddFlagBearers", records, order.Key);
			Assert.Equal(order.Value, records.Select(r => r.id));
			// Ranks are 1 to 4 whatever the order, since the three markers and the player each
			// take one place.
			Assert.Equal(new[] {1, 2, 3, 4}, records.Select(r => r.rank));
		}
	}

	[Fact]
	public void PlayerSlowerThanEveryListedTimeGoesLastWithTheNextRank()
	{
		var board = Board(true);
		Until(() => Rows().SequenceEqual(SAMPLE_ROWS));
		// PlayerRank is overwritten by name so the reply below places the player at rank 3, behind
		// two faster records with nobody below.
		Scene.Set(board, "PlayerRank", 3);

		Call(board, "OnRecordsFetched", new JSONObject("{\"above\": [{\"id\": \"1\", \"time\": \"41.2\"}, {\"id\": \"2\", \"time\": \"44.8\"}], \"below\": []}", false));

		// The player's 52.50 is slower than both 41.2 and 44.8, so the player's row comes last
		// with the next rank.
		Assert.Equal(new[] {"1. Pemba + Dolma", "2. Mingma + Tashi", "3. Ang + Chomo"}, Rows());
	}

	[Fact]
	public void RepliesArrivingWhileOfflineAreDropped()
	{
		Board(false);
		Until(() => Rows().SequenceEqual(MARKER_ROWS));

		// A records reply dispatched while offline must leave the marker rows untouched.
		LeaderboardService.ON_RECORDS_FETCHED.Dispatch(new JSONObject("{\"above\": [], \"below\": [{\"id\": \"1\", \"time\": \"41.2\"}]}", false));
		Assert.Equal(MARKER_ROWS, Rows());

		// The cancelled call has no server and fails at once; the call after it waits for one.
		var replies = Listen(LeaderboardService.ON_RANK_FETCHED, LeaderboardService.ON_RANK_FETCH_FAIL);
		// GAME_SERVER_ROOT still points at the closed port when this first call is made.
		LeaderboardService.GetRank(52.5f, Mountain.Tutorial, 3);
		LeaderboardService.CancelCalls();
		StartServer();
		LeaderboardService.GetRank(52.5f, Mountain.Tutorial, 3);
		Until(() => replies.got.Count > 0);
		// Only one reply arrives, so the cancelled call's failure is never dispatched; rank 5 is
		// the sample player's place.
		Assert.Equal(5, Assert.IsType<Rank>(Assert.Single(replies.got)).rank);
	}
}
