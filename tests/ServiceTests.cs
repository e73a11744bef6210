using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// PlayerService and ProductService against the server stand-in, or with no server.
/// </summary>
public class ServiceTests : Harness
{
	/// <summary>
	/// Used as the skin of every created player; saved players are expected to return it as both
	/// skin and inventory.
	/// </summary>
	private static readonly List<YakSkinItem> SKIN = new List<YakSkinItem> {YakSkinItem.Beanie, YakSkinItem.Scarf};

	/// <summary>
	/// Each class gets a distinct red channel, from 0.1 to 0.4, so reading .r shows which colour
	/// was stored where.
	/// </summary>
	private static Dictionary<YakSkinItemClass, Color> Colors()
	{
		return new Dictionary<YakSkinItemClass, Color> {
			{YakSkinItemClass.PlayerHair, new Color(0.1f, 0, 0)}, {YakSkinItemClass.PlayerSkin, new Color(0.2f, 0, 0)},
			{YakSkinItemClass.YakBones, new Color(0.3f, 0, 0)}, {YakSkinItemClass.YakFur, new Color(0.4f, 0, 0)}};
	}

	private static PlayerObj Create(Probe created, string rider)
	{
		// The probe may already hold earlier players, so the wait is for one dispatch more than it
		// had, and the newest is returned.
		int count = created.got.Count;
		Coroutiner.StartCoroutine(PlayerService.CreatePlayer(rider, "Yak", Country.BT, SKIN, Colors()));
		Until(() => created.got.Count > count);
		return (PlayerObj)created.got.Last();
	}

	[Fact]
	public void J7_PlayersAreCreatedOnlineOrOfflineGivenAnIdLaterSavedAndKeptAcrossRestarts()
	{
		StartServer();
		string root = Environment.GetEnvironmentVariable("GAME_SERVER_ROOT");
		new PlayerService();
		var created = Listen(PlayerService.ON_PLAYER_CREATED);

		// 9 is the first id the sample server hands out, and the server's record for it holds the
		// rider name.
		Assert.Equal(9, Create(created, "Tenzing").id);
		Assert.Contains("Tenzing", server.players[9]);

		Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", NO_SERVER);
		var offline = Create(created, "Ama");
		// Without a server, the player gets a negative local id within this range.
		Assert.InRange(offline.id, -999999, -2);
		PlayerService.SelectPlayer(offline.id);
		Assert.Equal(offline.id, PlayerModel.id);

		Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", root);
		var assigned = Listen(PlayerService.ON_PLAYER_ID_ASSIGNED);
		// With the server back, the local player is registered and given id 10.
		Coroutiner.StartCoroutine(PlayerService.AssignLocalPlayerID("Ama", "Yak", Country.BT, SKIN, Colors()));
		Until(() => assigned.got.Count == 1);
		Assert.Equal(10, assigned.got[0]);

		var fetched = Listen(PlayerService.ON_PLAYER_FETCHED);
		// fetched.got[0] is read with no wait, so the player must be dispatched during GetPlayer
		// itself; renaming that object is what the save below sends.
		PlayerService.GetPlayer(10);
		((PlayerObj)fetched.got[0]).ridername = "Amala";
		PlayerService.SavePlayerData(10, true);
		Until(() => server.players[10].Contains("Amala"));

		// After the relaunch only 9 and 10 are local, and the offline player's id is still the
		// last selected.
		Restart();
		new PlayerService();
		Assert.Equal(new[] {"9 Tenzing", "10 Amala"}, PlayerService.GetLocalPlayerObjects().Select(p => p.id + " " + p.ridername));
		Assert.Equal(offline.id, PlayerService.LastSelectedPlayer);
	}

	[Fact]
	public void J8_PlayersAreFetchedFromTheServerOrCacheAllAtOnceAndGetAFacebookId()
	{
		StartServer();
		new PlayerService();
		var fetched = Listen(PlayerService.ON_PLAYER_FETCHED);
		var done = Listen(PlayerService.ON_PLAYER_REQUEST_QUEUE_COMPLETED);

		PlayerService.GetPlayers(new List<int> {1, 2});
		Until(() => done.got.Count == 1);
		// Fetches can finish in any order, so ids are sorted before comparing.
		Assert.Equal(new[] {1, 2}, fetched.got.Select(p => ((PlayerObj)p).id).OrderBy(id => id));
		PlayerService.GetPlayer(1);
		// Player 1 is cached by now, so this fetch is dispatched before GetPlayer returns.
		Assert.Equal(3, fetched.got.Count);
		// An id the server does not hold must still let the queue complete.
		PlayerService.GetPlayers(new List<int> {99});
		Until(() => done.got.Count == 2);

		// The entry for player 1 must carry the sample server's names, country, colours and skin
		// for that player.
		var entry = new LeaderboardEntry(1, Mountain.Tutorial);
		Assert.Equal(new object[] {"Pemba", "Dolma", Country.NP, 0.2f, 0.9f, 0.4f, 0.95f}, new object[] {entry.riderName, entry.yakName, entry.nationality, entry.haircolor.r, entry.skincolor.r, entry.furcolor.r, entry.bonecolor.r});
		Assert.Equal(new[] {YakSkinItem.Beanie, YakSkinItem.Scarf}, entry.skin);

		var all = Listen(PlayerService.ON_ALL_PLAYERS_LOADED);
		PlayerService.GetAllPlayers();
		Until(() => all.got.Count == 1);
		Assert.Equal("Karma", PlayerService.GetRiderName(8));

		// The Facebook id is sent to the server, which records it under player 4.
		PlayerService.SetFBID(4, "fb-4");
		Until(() => server.fbids.ContainsKey(4));
		Assert.Equal("fb-4", server.fbids[4]);
	}

	[Fact]
	public void J9_ProductsStartFromTheBundledListAndTheServersListReplacesIt()
	{
		StartServer();
		var fetched = Listen(ProductService.ON_PRODUCTS_FETCHED);

		new GameObject("Products").AddComponent<ProductService>();
		// Adding the component loads the bundled list straight away, before any reply.
		Assert.Equal(new[] {"Beanie", "Goggles", "Scarf"}, MarketConstants.products.Select(p => p.label));

		Until(() => fetched.got.Count == 1);
		// The server's list replaces it, adds a fourth product, and is stored under products in
		// PlayerPrefs.
		Assert.Equal(new[] {"Beanie", "Goggles", "Scarf", "Bell"}, MarketConstants.products.Select(p => p.label));
		Assert.Equal(90, MarketConstants.products[0].price);
		Assert.Equal(YakSkinItemClass.YakNeck, MarketConstants.products[2].itemClass);
		Assert.Contains("Bell", PlayerPrefs.GetString("products"));
	}

	[Fact]
	public void ProductsStoredAreKeptWhenTheServerAnswersZeroOrBadJson()
	{
		StartServer();
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try
		{
			// A bare zero, cut-off JSON and an entry with only a label must each be refused.
			foreach(var answer in new[] {"0", "{\"class\": ", "[{\"label\": \"Scarf\"}]"})
			{
				PlayerPrefs.SetString("products", "[{\"class\": \"7\", \"item\": \"4\", \"label\": \"Bell\", \"price\": \"60\"}]");
				server.products = answer;
				// Split gives one more piece than there are messages, so a higher count after the
				// new component means another fallback was logged.
				int kept = log.ToString().Split("Using Locally Loaded Products").Length;
				new GameObject("Products").AddComponent<ProductService>();
				Until(() => log.ToString().Split("Using Locally Loaded Products").Length > kept);
				Assert.Equal(new[] {"Bell"}, MarketConstants.products.Select(p => p.label));
				// The stored Bell list is kept both in use and in PlayerPrefs.
				Assert.Contains("Bell", PlayerPrefs.GetString("products"));
			}
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	[Fact]
	public void PlayerJsonKeepsListsColoursAndTheIdAsItsKeyThroughSaveAndReload()
	{
		// No server is started, so this player is created offline.
		new PlayerService();
		var player = Create(Listen(PlayerService.ON_PLAYER_CREATED), "Ama");
		PlayerService.SavePlayerData(player.id);

		Restart();
		new PlayerService();
		var p = PlayerService.GetLocalPlayerObjects().Single();
		Assert.Equal(new object[] {player.id, "Ama", Country.BT}, new object[] {p.id, p.ridername, p.nationality});
		Assert.Equal(SKIN, p.skin);
		Assert.Equal(SKIN, p.inventory);
		Assert.Equal(new[] {0.1f, 0.2f, 0.3f, 0.4f}, new[] {p.haircolor.r, p.skincolor.r, p.bonecolor.r, p.furcolor.r});
		// The players6 entry is an object whose only key is the player's id.
		Assert.Equal(new[] {player.id.ToString()}, new JSONObject(PlayerPrefs.GetString("players6"), false).keys);
	}

	[Fact]
	public void UpdatePlayerReportsWhetherTheServerTookIt()
	{
		var updated = Listen(PlayerService.ON_PLAYER_UPDATED);
		var data = new JSONObject("{\"ridername\": \"Ama\"}", false);

		// The first update runs with no server and must report false; after StartServer the same
		// update must report true.
		Coroutiner.StartCoroutine(PlayerService.UpdatePlayer(3, data));
		Until(() => updated.got.Count == 1);
		StartServer();
		Coroutiner.StartCoroutine(PlayerService.UpdatePlayer(3, data));
		Until(() => updated.got.Count == 2);

		Assert.Equal(new object[] {false, true}, updated.got);
		Assert.Contains("Ama", server.players[3]);
	}

	[Fact]
	public void RequestQueueCompletesOnceWhenAllItsPlayersAreFetched()
	{
		StartServer();
		new PlayerService();
		PlayerService.GetPlayer(1);
		// Player 1 is cached before the probe is attached, so the queue below is served partly
		// from the cache.
		Until(() => PlayerService.isCached(1));
		var done = Listen(PlayerService.ON_PLAYER_REQUEST_QUEUE_COMPLETED);

		PlayerService.GetPlayers(new List<int> {1, 2});
		Until(() => PlayerService.isCached(2));
		// The extra 0.2 s gives a second completion time to appear.
		Scene.Wait(0.2f);

		Assert.Single(done.got);
	}
}
