using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Asks the server for the player's rank on a mountain and for the records around the player's time.
/// </summary>
public class LeaderboardService
{
	public static Signal ON_RANK_FETCHED = new Signal(typeof(Rank));
	public static Signal ON_RANK_FETCH_FAIL = new Signal();
	public static Signal ON_RECORDS_FETCHED = new Signal(typeof(JSONObject));
	public static Signal ON_RECORDS_FETCH_FAIL = new Signal();

	private static readonly string GET_RANK = "getrank.php";
	private static readonly string GET_RECORDS = "getrecords.php";

	/// <summary>
	/// Bumped by CancelCalls. A reply is dropped when it changed since its call was made.
	/// </summary>
	private static int _calls;

	public static void GetRank(float record, Mountain mountain, int id)
	{
		Coroutiner.StartCoroutine(Fetch(GET_RANK, mountain, record, id, ON_RANK_FETCHED, ON_RANK_FETCH_FAIL));
	}

	public static void GetRecords(Mountain mountain, float record, int id)
	{
		Coroutiner.StartCoroutine(Fetch(GET_RECORDS, mountain, record, id, ON_RECORDS_FETCHED, ON_RECORDS_FETCH_FAIL));
	}

	public static void CancelCalls()
	{
		_calls++;
	}

	private static IEnumerator Fetch(string page, Mountain mountain, float record, int id, Signal fetched, Signal failed)
	{
		int call = _calls;
		string URL = ServiceConstants.ROOT + page + "?mountain=" + (int)mountain + "&time=" + record.ToString(CultureInfo.InvariantCulture) + "&id=" + id;
		WWW hs_get = new WWW(URL);
		yield return hs_get;

		if(call != _calls) yield break;

		if(hs_get.error != null)
		{
			Debug.Log("Leaderboard error: " + hs_get.error);
			failed.Dispatch();
		}
		else if(fetched == ON_RANK_FETCHED)
		{
			fetched.Dispatch(new Rank(int.Parse(hs_get.text)));
		}
		else
		{
			fetched.Dispatch(new JSONObject(hs_get.text, false));
		}
	}
}
