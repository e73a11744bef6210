using System.Collections.Generic;

/// <summary>
/// Where the current player is: the mountain and world chosen and the last rank seen on each mountain.
/// </summary>
public class ProgressModel
{
	public static Mountain CurrentMountain;
	public static int CurrentWorld;
	private static Dictionary<Mountain, int> _ranks = new Dictionary<Mountain, int>();

	/// <summary>
	/// -1 when no rank is stored.
	/// </summary>
	public static int GetRank(Mountain m)
	{
		int rank;
		return _ranks.TryGetValue(m, out rank) ? rank : -1;
	}

	public static void SetRank(Mountain m, int rank)
	{
		_ranks[m] = rank;
	}

	public static void Clear()
	{
		_ranks.Clear();
	}
}
