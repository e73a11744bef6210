using System.Collections.Generic;

/// <summary>
/// The rivals picked for the next race, raced as ghosts.
/// </summary>
public class GhostService
{
	public static List<int> racers = new List<int>();

	public static void ClearRacers()
	{
		racers.Clear();
	}

	public static void AddPlayersToRace(List<int> ids)
	{
		racers = new List<int>(ids);
	}
}
