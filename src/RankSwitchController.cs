using UnityEngine;

/// <summary>
/// Keeps the global, friends and offline buttons mutually exclusive. Each handler sets the offline
/// flag, dispatches its signal to the leaderboard, then switches the other two buttons off. Start
/// turns Global on, which is what begins the first online fetch.
/// </summary>
public class RankSwitchController : MonoBehaviour 
{
	[SerializeField]private SwitchButton GlobalRankButton;
	[SerializeField]private SwitchButton FriendsRankButton;
	[SerializeField]private SwitchButton OfflineRankButton;
	public Signal ON_GLOBAL_RANK_SWITCH = new Signal();
	public Signal ON_OFFLINE_RANK_SWITCH = new Signal();
	public Signal ON_FRIENDS_RANK_SWITCH = new Signal();
	public string FriendSelectorTitle = string.Empty;
	public string FriendSelectorMessage ="Derp";
	public string FriendSelectorFilters = string.Empty;
	public string FriendSelectorData = "{}";
	public string FriendSelectorExcludeIds = string.Empty;
	public string FriendSelectorMax = string.Empty;
	private bool _isOffline = false;

	private void Awake()
	{
		GlobalRankButton.overrideGlobals = true;
		FriendsRankButton.overrideGlobals = true;
		GlobalRankButton.ON_SWITCHED.Add(gameObject, "OnGlobalSwitched");
		FriendsRankButton.ON_SWITCHED.Add(gameObject, "OnFriendsSwitched");
		OfflineRankButton.ON_SWITCHED.Add(gameObject, "OnOfflineSwitched");
	}

	private void Start()
	{
		Debug.Log("GLOBAL SWITCH ON");
		// Runs in Start, after the Awake handlers are registered, so the switch reaches
		// OnGlobalSwitched.
		GlobalRankButton.SwitchOn();
	}

	private void OnGlobalSwitched()
	{
		_isOffline = false;
		ON_GLOBAL_RANK_SWITCH.Dispatch();
		OfflineRankButton.SwitchOff();
		FriendsRankButton.SwitchOff();
	}

	private void OnOfflineSwitched()
	{
		_isOffline = true;
		ON_OFFLINE_RANK_SWITCH.Dispatch();
		FriendsRankButton.SwitchOff();
		GlobalRankButton.SwitchOff();
	}

	private void OnFriendsSwitched()
	{
		_isOffline = false;
		ON_FRIENDS_RANK_SWITCH.Dispatch();
		OfflineRankButton.SwitchOff();
		GlobalRankButton.SwitchOff();
	}

	/// <summary>
	/// The leaderboard calls this when a fetch fails; it turns Offline on and disables the Global
	/// button.
	/// </summary>
	public void ForceOfflineMode()
	{
		OfflineRankButton.SwitchOn();
		GlobalRankButton.Disable();
	}

	/// <summary>
	/// Read by the leaderboard to decide whether a fetched rank may overwrite the stored one.
	/// </summary>
	public bool IsOffline
	{
		get
		{
			return _isOffline;
		}
	}
}
