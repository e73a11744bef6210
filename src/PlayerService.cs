/*
 * Keeps player profiles in three places: a JSON value saved in PlayerPrefs, an in-memory cache of
 * decoded PlayerObj values keyed by id, and the game server, which WWW coroutines reach by posting
 * or reading compressed JSON. Constructing the class loads the saved JSON and fills the cache from
 * it. Static methods that read that JSON need this to have happened first. The create, assign and
 * fetch paths write their results into the saved JSON and the cache, then report through the
 * static signals. GetPlayers tracks a batch of ids and signals once each one has been fetched or
 * has failed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerService
{
	#region Events
	public static Signal ON_PLAYER_UPDATE_START = new Signal ();
	public static Signal ON_PLAYER_UPDATED = new Signal(typeof(bool));
	public static Signal ON_PLAYER_CREATED_START = new Signal ();
	public static Signal ON_PLAYER_CREATED = new Signal(typeof(PlayerObj));
	public static Signal ON_PLAYER_ID_ASSIGNED = new Signal(typeof(int));
	public static Signal ON_PLAYER_FETCHED = new Signal(typeof(PlayerObj));
	public static Signal ON_ALL_PLAYERS_LOADED = new Signal();
	public static Signal ON_PLAYER_REQUEST_QUEUE_STARTED = new Signal();
	public static Signal ON_PLAYER_REQUEST_QUEUE_COMPLETED = new Signal();
	#endregion
	

	private static readonly string GET_PLAYER = "getplayertph.php";
	private static readonly string CREATE_PLAYER = "createplayertph.php";
	private static readonly string UPDATE_PLAYER= "updateplayer.php";
	private static readonly string GET_ALL_PLAYERS = "getallplayers.php";
	private static readonly string SET_FB_ID = "savefacebookid.php";
	
	/// <summary>
	/// Seconds of summed frame time the request loops wait before treating a request as failed. At
	/// 60 frames per second that is about 600 frames. The request itself is not cancelled.
	/// </summary>
	private static readonly float TIMEOUT_LIMIT = 10f;
	
	/// <summary>
	/// Saved players and the last selection are read only under these two keys, so changing either
	/// key hides the data saved under the old one.
	/// </summary>
	private static readonly string LOCAL_PLAYERS_KEY = "players6";
	private static readonly string LAST_PLAYER_KEY = "lastplayer6";
	
	/// <summary>
	/// Decoded players by id. An entry is added only for an id not yet present and none is removed
	/// here, so the first decode of an id is the one kept.
	/// </summary>
	private static Dictionary <int, PlayerObj> CachedPlayers = new Dictionary<int, PlayerObj>();
	/// <summary>
	/// Ids still awaited from the latest GetPlayers call. Each id is removed when it is fetched or
	/// when its download errors.
	/// </summary>
	private static List<int> _requestQueue = new List<int>();
	
	/// <summary>
	/// Saved players as one JSON value whose fields are keyed by id text. Init loads it, and
	/// SaveLocalData writes it back after each change.
	/// </summary>
	private static JSONObject players;
	
	/// <summary>
	/// Each construction reruns Init. Init parses the saved text only while players is still null,
	/// but it refills the cache every time.
	/// </summary>
	public PlayerService ()
	{
		Init ();
	}
	
	private static void Init()
	{
		var s = PlayerPrefs.GetString (LOCAL_PLAYERS_KEY);
		
		// Because && binds tighter than ||, a null string always starts an empty list. An empty
		// string does so only if nothing is loaded yet. Saved text is parsed only when players is
		// null.
		if(s == null || s.Length == 0 && players == null) {
			players = new JSONObject (JSONObject.Type.ARRAY);
		} else if (players == null) {
			players = new JSONObject (s, false);
		}

	
		GetLocalPlayerObjects();
	}
	
	/// <summary>
	/// Remembers the id for the next session, clears progress and builds the player model from the
	/// cached object. The id must already be cached, or the dictionary lookup throws
	/// KeyNotFoundException.
	/// </summary>
	public static void SelectPlayer (int id)
	{
		PlayerPrefs.SetInt (LAST_PLAYER_KEY, id);
		ProgressModel.Clear();
		new PlayerModel (CachedPlayers[id]);
	}
	
	public static int LastSelectedPlayer {
		// PlayerPrefs.GetInt returns 0 when nothing has been selected yet.
		get { return PlayerPrefs.GetInt(LAST_PLAYER_KEY); }
	}
	
	private static void RemoveLocalPlayer (int id)
	{
		
	}
	
	/// <summary>
	/// Writes one player into the saved JSON under its id as text and saves at once; for example,
	/// id 42 gives the key "42". With overwrite, the old entry for that key is removed first. An
	/// oldID other than -1 also moves the PlayerPrefs string kept under the old id to the new id,
	/// then drops the old entry and its pref.
	/// </summary>
	private static void AddLocalPlayer (JSONObject data, bool overwrite = false, int oldID = -1)
	{ 
		string ID = data.GetField ("id").f.ToString ();
		
		if (overwrite) {
			if(oldID != -1) {
				Debug.Log ("Updating Temp ID from: " + oldID + " to " + ID);
				var currentPlayer = PlayerPrefs.GetString(oldID.ToString());
				PlayerPrefs.SetString (ID, currentPlayer);
				players.RemoveField (oldID.ToString());
				PlayerPrefs.DeleteKey (oldID.ToString());
			}
			players.RemoveField (ID);
			players.AddField (ID, data);
		} else {
			players.AddField (ID, data);
		}
		
		SaveLocalData ();
	}
	
	private static int GetTemporaryID()
	{
		bool idSet = false;
		// Unity's integer Random.Range excludes its upper bound, so ids run from -999999 to -2 and
		// can never equal the -1 that AddLocalPlayer treats as "no old id".
		int temporaryID = Random.Range (-999999, -1);
		
		// Draws again until no saved player has the id. Only the saved JSON is checked, not the
		// cache.
		while (!idSet) {
			bool unique = true;
			foreach(JSONObject p in players.list) {
				if((int) p.GetField ("id").f == temporaryID) {
					unique = false;
				}
			}
			
			if(unique) {
				idSet = true;
			} else {
				temporaryID = Random.Range (-999999, -1);
			}	
		}
		
		return temporaryID;
	}
	
	private static void SaveLocalData()
	{
		// Stores the compact JSON text, then flushes PlayerPrefs to disk.
		PlayerPrefs.SetString (LOCAL_PLAYERS_KEY, players.print(false));
		PlayerPrefs.Save ();
	}

	

	/// <summary>
	/// Sends the current local player to the server to get a real id. On success, the entry saved
	/// under PlayerModel.id is moved to the new id and that id is dispatched. On an error or
	/// timeout, 0 is dispatched and nothing local changes. The inventory is encoded from the same
	/// Skin list.
	/// </summary>
	public static IEnumerator AssignLocalPlayerID(string RiderName, string YakName, Country Nationality, List <YakSkinItem> Skin, Dictionary <YakSkinItemClass, Color> Colors)
	{
		JSONObject data = EncodePlayerJSON (RiderName, YakName, Nationality, Skin, Skin, Colors);
		string URL = ServiceConstants.ROOT + CREATE_PLAYER;
		WWWForm form = new WWWForm ();
		// The JSON text is compressed and sent as a binary form field named data.
		form.AddBinaryData ("data", Helpers.CompressString (data.print (false)), "tmp_name", "text/plain");
		
		WWW hs_post = new WWW (URL, form);
		
		float timeoutCounter = 0f;
		
		// Polls once per frame until the request is done, reports an error, or TIMEOUT_LIMIT
		// seconds of frame time have passed.
		while (!hs_post.isDone && hs_post.error == null && timeoutCounter < TIMEOUT_LIMIT) {
			timeoutCounter += Time.deltaTime;
			yield return 0;
		}
		
		if (hs_post.error != null || timeoutCounter >= TIMEOUT_LIMIT) {
			ON_PLAYER_ID_ASSIGNED.Dispatch (0);
		} else {
			// The response body is the new id. Text that is not an integer makes int.Parse throw,
			// which ends the coroutine with no signal.
			yield return hs_post;
			int id = int.Parse (hs_post.text);
			data.SetField ("id", id);
			AddLocalPlayer (data, true, PlayerModel.id);
			AddToCache (id, data);
			ON_PLAYER_ID_ASSIGNED.Dispatch (id);
		}
		
	}
	
	/// <summary>
	/// Works like AssignLocalPlayerID, except that a failure or timeout still creates the player,
	/// saved locally under a negative temporary id. ON_PLAYER_CREATED fires on both paths.
	/// </summary>
	public static IEnumerator CreatePlayer(string RiderName, string YakName, Country Nationality, List <YakSkinItem> Skin, Dictionary <YakSkinItemClass, Color> Colors)
	{
		ON_PLAYER_CREATED_START.Dispatch ();
		
		JSONObject data = EncodePlayerJSON (RiderName, YakName, Nationality, Skin, Skin, Colors);
		string URL = ServiceConstants.ROOT + CREATE_PLAYER;
		
		WWWForm form = new WWWForm ();
		form.AddBinaryData ("data", Helpers.CompressString (data.print (false)), "tmp_name", "text/plain");
		
		WWW hs_post = new WWW (URL, form);
		
		float timeoutCounter = 0f;
		
		while (!hs_post.isDone && hs_post.error == null && timeoutCounter < TIMEOUT_LIMIT) {
			timeoutCounter += Time.deltaTime;
			yield return 0;
		}
		
		if (hs_post.error != null || timeoutCounter >= TIMEOUT_LIMIT) {
			int tempid = GetTemporaryID ();
			data.SetField ("id", tempid);
			AddLocalPlayer (data);
			PlayerObj p = AddToCache (tempid, data);
			Debug.Log ("Could not contact server, saving locally with temporary id: "+tempid);
			ON_PLAYER_CREATED.Dispatch (p);
		} else {
			yield return hs_post;
			Debug.Log ("ID: " + hs_post.text);
			int id = int.Parse (hs_post.text);
			// Stores the creation time under DOB-<id>, as the tick count cast to int.
			PlayerPrefs.SetInt ("DOB-"+id, (int) System.DateTime.Now.Ticks);
			Debug.Log ("DOB: " + PlayerPrefs.GetInt ("DOB-"+id));
			data.SetField ("id", id);
			AddLocalPlayer (data);
			PlayerObj p = AddToCache (id, data);
			ON_PLAYER_CREATED.Dispatch (p);
		}
	}
	
	/// <summary>
	/// Uploads a player's JSON with its id and reports only success or failure, through
	/// ON_PLAYER_UPDATED. The saved JSON and the cache are left unchanged.
	/// </summary>
	public static IEnumerator UpdatePlayer(int id, JSONObject data)
	{
		ON_PLAYER_UPDATE_START.Dispatch ();
		
		string URL = ServiceConstants.ROOT + UPDATE_PLAYER;
		
		WWWForm form = new WWWForm ();
		
		form.AddBinaryData ("data", Helpers.CompressString (data.print (false)), "tmp_name", "text/plain");
		form.AddField ("id", id.ToString ());
		
		WWW hs_post = new WWW (URL, form);
		
		float timeoutCounter = 0f;
		
		while (!hs_post.isDone && hs_post.error == null && timeoutCounter < TIMEOUT_LIMIT) {
			timeoutCounter += Time.deltaTime;
			yield return 0;
		}
		
		if (hs_post.error != null || timeoutCounter >= TIMEOUT_LIMIT) {
			ON_PLAYER_UPDATED.Dispatch (false);
		} else {
			yield return hs_post;
			ON_PLAYER_UPDATED.Dispatch (true);
		}
	}
	
	public static void AssignID(PlayerObj obj)
	{
	
	}
	
	/// <summary>
	/// AddToCache returns a fresh decode even for an id already cached, so this list holds new
	/// objects while the cache keeps the ones stored first.
	/// </summary>
	public static List<PlayerObj> GetLocalPlayerObjects ()
	{
		List<PlayerObj> playerObjects = new List<PlayerObj>();
		
		foreach(JSONObject data in players.list) {
			PlayerObj p = AddToCache ((int) data.GetField ("id").f, data);
			playerObjects.Add(p);
		}
		
		return playerObjects;
	}
	
	public static void SetFBID(int id, string fbid)
	{
		Coroutiner.StartCoroutine (SaveFBIDToServer(id, fbid));
	}
	
	/// <summary>
	/// A cached id is reported synchronously inside this call; otherwise the report comes after the
	/// download finishes.
	/// </summary>
	public static void GetPlayer (int id)
	{
		if (!isCached (id)) {
			Coroutiner.StartCoroutine (GetRemotePlayer (id));
		} else {
			OnPlayerFetched(id);
		}

	}
	
	/// <summary>
	/// Completion is dispatched only when this removal empties the queue. A lone GetPlayer call for
	/// an id that is not queued fires just ON_PLAYER_FETCHED.
	/// </summary>
	private static void OnPlayerFetched(int id)
	{
		ON_PLAYER_FETCHED.Dispatch (CachedPlayers[id]);
		
		if(_requestQueue.Contains (id))
		{
			_requestQueue.Remove (id);
			if(_requestQueue.Count == 0)
			{
				ON_PLAYER_REQUEST_QUEUE_COMPLETED.Dispatch ();
			}			
		}
	}
	
	/// <summary>
	/// For example, with ids [3, 7] and only 3 cached, 3 is reported at once, leaving [7], and
	/// completion follows 7's download. An empty list dispatches the start signal but never the
	/// completion signal.
	/// </summary>
	public static void GetPlayers (List<int> ids)
	{
		ON_PLAYER_REQUEST_QUEUE_STARTED.Dispatch ();
		_requestQueue.Clear ();
		// Every id is queued before any fetch, since a cached player is fetched at once and would
		// otherwise empty the queue early.
		_requestQueue.AddRange (ids);
		
		foreach(var id in ids)
		{
			GetPlayer (id);
		}
	}
	
	public static IEnumerator SaveFBIDToServer (int id, string fbid)
	{
		// The id and fbid go both in the query string and as form fields. The result is only
		// logged.
		string URL = ServiceConstants.ROOT + SET_FB_ID + "?id=" + id + "&fbid=" + fbid;
		WWWForm form = new WWWForm ();
		form.AddField ("id", id.ToString ());
		form.AddField ("fbid", fbid);

		WWW hs_post = new WWW (URL, form);
	
		yield return hs_post;
		if (hs_post.error != null) {
			Debug.LogError ("Set FB ID Error! " + hs_post.error);
		} else {
			Debug.Log ("Facebook ID saved to server! " + hs_post.text);
		}
	}

	
	/// <summary>
	/// The response body is compressed JSON. An error is logged and takes the id off the request
	/// queue, so the queue still completes, but no ON_PLAYER_FETCHED follows.
	/// </summary>
	private static IEnumerator GetRemotePlayer(int id)
	{
		string URL = ServiceConstants.ROOT + GET_PLAYER + "?id=" + id;
		WWW hs_post = new WWW (URL);
		yield return hs_post;
		if (hs_post.error != null) { 
			Debug.Log ("Get PlayerObj Error! " + hs_post.error);
			if (_requestQueue.Remove (id) && _requestQueue.Count == 0) {
				ON_PLAYER_REQUEST_QUEUE_COMPLETED.Dispatch ();
			}
		} else if(hs_post.bytes != null) {
			JSONObject data = new JSONObject (Helpers.DecompressString (hs_post.bytes), false);
			
			AddToCache (id, data);
			OnPlayerFetched(id);
		} else {
			// This path neither dispatches ON_PLAYER_FETCHED nor takes the id off the request
			// queue.
			Debug.Log ("Player Does not exist!" + id);
		}
	}
	
	public static void GetAllPlayers ()
	{
		Coroutiner.StartCoroutine (GetAllRemotePlayers());
	}
	
	/// <summary>
	/// Fills only the cache. The local players variable hides the static saved JSON, so nothing is
	/// written to PlayerPrefs. The response is plain JSON whose entries carry the id as text and
	/// the player data as compressed text.
	/// </summary>
	public static IEnumerator GetAllRemotePlayers()
	{
		string URL = ServiceConstants.ROOT + GET_PLAYER + "?id=-1";
		WWW hs_post = new WWW (URL);
		yield return hs_post;
		if (hs_post.error != null) { 
			Debug.LogError ("Get All Players Error! " + hs_post.error);
		} else {
			JSONObject players = new JSONObject (hs_post.text, false);
			if(players.list != null) {
				foreach(var obj in players.list)
				{					
					int id = int.Parse(obj.GetField ("id").str);
					string s = Helpers.DecompressString (obj.GetField ("data").str);
					JSONObject data = new JSONObject (s, false);
					AddToCache (id, data);
				}
			}
			
			AddFlagBearers ();
			
			ON_ALL_PLAYERS_LOADED.Dispatch ();
		}
	}
	
	private static void AddFlagBearers()
	{
	}
	
	/// <summary>
	/// Decodes every time, so bad data throws even for an id already cached, but only ids not yet
	/// cached are added.
	/// </summary>
	private static PlayerObj AddToCache(int id, JSONObject data)
	{
		var p = DecodePlayerJSON (id, data);
		if(!isCached(id)) {
			CachedPlayers.Add (id, p);
		}
		return p;
	}
	
	public static bool isCached(int id)
	{
		if(CachedPlayers.ContainsKey (id)) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for an id that is not cached. Each getter below goes through
	/// this method.
	/// </summary>
	private static PlayerObj GetPlayerObject(int id)
	{
		return CachedPlayers[id];
	}
	
	public static string GetRiderName (int id)
	{
		return GetPlayerObject (id).ridername;
	}
	
	public static string GetYakName (int id)
	{
		return GetPlayerObject (id).yakname;
	}
	
	public static Color GetSkinColor (int id)
	{
		return GetPlayerObject (id).skincolor;
	}
	
	public static Color GetHairColor (int id)
	{
		return GetPlayerObject (id).haircolor;
	}
	
	public static Color GetFurColor (int id)
	{
		return GetPlayerObject (id).furcolor;
	}
	
	public static Color GetBoneColor (int id)
	{
		return GetPlayerObject (id).bonecolor;
	}
	

	
	public static Country GetNationality (int id)
	{
		return GetPlayerObject (id).nationality;
	}
	
	public static List<YakSkinItem> GetSkin (int id)
	{
		return GetPlayerObject (id).skin;
	}
	
	public static List<YakSkinItem> GetInventory (int id)
	{
		return GetPlayerObject (id).inventory;
	}
	
	// ENCODE/DECODE USER
	
	public static Color GetColorFromField(JSONObject obj)
	{
		return new Color (obj.GetField ("r").f, obj.GetField ("g").f, obj.GetField ("b").f);
	}
	
	/// <summary>
	/// Enum values are stored as JSON numbers and cast back through int; for example, nationality
	/// 3.0 becomes (Country)3. The skin and inventory lists and all four color objects are read.
	/// </summary>
	private static PlayerObj DecodePlayerJSON (int id, JSONObject data)
	{
		string _riderName = data.GetField ("ridername").str;
		string _yakName = data.GetField ("yakname").str;
		Country _countryCode = (Country)(int) data.GetField ("nationality").f;
		List<YakSkinItem> _skin = new List<YakSkinItem> ();
		foreach(var s in data.GetField ("skin").list) {
			_skin.Add ((YakSkinItem)(int) s.f);
		}
		
		List<YakSkinItem> _inventory = new List<YakSkinItem> ();
		foreach(var s in data.GetField ("inventory").list) {
			_inventory.Add ((YakSkinItem)(int) s.f);
		}
		
		Color _skinColor = GetColorFromField (data.GetField ("skin-color"));
		Color _hairColor = GetColorFromField (data.GetField ("hair-color"));
		Color _furColor = GetColorFromField (data.GetField ("fur-color"));
		Color _boneColor = GetColorFromField (data.GetField ("bone-color"));
		
		
		
		
		return new PlayerObj (
			id,
			_riderName, _yakName, 
			_countryCode, 
			_skin, 
			_inventory, 
			_skinColor,
			_hairColor,
			_furColor,
			_boneColor

			);
	}
	
	/// <summary>
	/// Re-encodes the cached object and always replaces its saved entry. With upload set, it also
	/// sends the data to the server in a coroutine.
	/// </summary>
	public static void SavePlayerData(int id, bool upload = false)
	{
		PlayerObj p = GetPlayerObject (id);
		JSONObject data = EncodePlayerJSON (p.ridername, p.yakname, p.nationality, p.skin, p.inventory, p.colors);
		data.SetField ("id", id);
		
		if (upload) {
			Coroutiner.StartCoroutine (UpdatePlayer (id, data));
		}
		
		AddLocalPlayer (data, true);
	}
	
	/// <summary>
	/// Colors must hold entries for PlayerHair, PlayerSkin, YakBones and YakFur, or the dictionary
	/// lookup throws KeyNotFoundException. Enums are written as floats, which DecodePlayerJSON
	/// reads back.
	/// </summary>
	private static JSONObject EncodePlayerJSON(string RiderName, string YakName, Country Nationality, List<YakSkinItem> Skin, List<YakSkinItem> Inventory,  Dictionary <YakSkinItemClass, Color> Colors)
	{
		JSONObject data = new JSONObject (JSONObject.Type.OBJECT);
		
		data.AddField ("latest", false);
		data.AddField ("ridername", RiderName);
		data.AddField ("yakname", YakName);
		data.AddField ("nationality", (float)(int)Nationality);
		
		
		JSONObject inventoryData = new JSONObject (JSONObject.Type.ARRAY);
		JSONObject skinData = new JSONObject (JSONObject.Type.ARRAY);
		foreach(var s in Skin) {
			skinData.AddField ("item", (float)(int)s);
		}
		
		foreach(var i in Inventory) {
			inventoryData.AddField ("item", (float)(int)i);
		}
		
		data.AddField ("inventory", inventoryData);
		data.AddField ("skin", skinData);
		
		// Clothing Colors
		JSONObject hairColor = new JSONObject (JSONObject.Type.OBJECT);
		hairColor.AddField ("r", Colors[YakSkinItemClass.PlayerHair].r);
		hairColor.AddField ("g", Colors[YakSkinItemClass.PlayerHair].g);
		hairColor.AddField ("b", Colors[YakSkinItemClass.PlayerHair].b);
		data.AddField ("hair-color", hairColor);

		JSONObject skinColor = new JSONObject (JSONObject.Type.OBJECT);
		skinColor.AddField ("r", Colors[YakSkinItemClass.PlayerSkin].r);
		skinColor.AddField ("g", Colors[YakSkinItemClass.PlayerSkin].g);
		skinColor.AddField ("b", Colors[YakSkinItemClass.PlayerSkin].b);
		data.AddField ("skin-color", skinColor);
			
		JSONObject boneColor = new JSONObject (JSONObject.Type.OBJECT);
		boneColor.AddField ("r", Colors[YakSkinItemClass.YakBones].r);
		boneColor.AddField ("g", Colors[YakSkinItemClass.YakBones].g);
		boneColor.AddField ("b", Colors[YakSkinItemClass.YakBones].b);
		data.AddField ("bone-color", boneColor);
			
		JSONObject furColor = new JSONObject (JSONObject.Type.OBJECT);
		furColor.AddField ("r", Colors[YakSkinItemClass.YakFur].r);
		furColor.AddField ("g", Colors[YakSkinItemClass.YakFur].g);
		furColor.AddField ("b", Colors[YakSkinItemClass.YakFur].b);
		data.AddField ("fur-color", furColor);
			
		return data;
	
	}
}
