using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The medal markers: ids -1, -2 and -3 are gold, silver and bronze.
/// </summary>
public class FlagBearerModel
{
	/// <summary>
	/// Seconds for gold, silver and bronze, one row a mountain.
	/// </summary>
	private static readonly float[,] TIMES = {{45, 50, 55}, {70, 80, 90}, {100, 110, 120}, {130, 145, 160}};
	private static readonly Color[] COLORS = {new Color(1, 0.84f, 0), new Color(0.75f, 0.75f, 0.75f), new Color(0.8f, 0.5f, 0.2f)};

	public static float GetFlagBearerTime(Mountain m, Medal medal)
	{
		return TIMES[(int)m, (int)medal];
	}

	/// <summary>
	/// A rider dressed all in the medal's colour.
	/// </summary>
	public static PlayerObj GetSkin(int id, int world)
	{
		var c = COLORS[-id - 1];
		return new PlayerObj(id, "", "", Country.NP, new List<YakSkinItem>(), new List<YakSkinItem>(), c, c, c, c);
	}
}
