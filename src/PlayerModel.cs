using UnityEngine;

/// <summary>
/// The player being played. Best times are kept in PlayerPrefs per player and mountain.
/// </summary>
public class PlayerModel
{
	public static int id;

	public PlayerModel(PlayerObj player)
	{
		id = player.id;
	}

	/// <summary>
	/// The best time in seconds, 0 when there is none.
	/// </summary>
	public static float GetRecord(Mountain m)
	{
		return PlayerPrefs.GetFloat("record-" + id + "-" + m);
	}
}
