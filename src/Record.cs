/// <summary>
/// One leaderboard row: a player's time and rank. fbid is set only for Facebook friends.
/// </summary>
public class Record
{
	public int id;
	public float time;
	public int rank;
	public string fbid;

	public Record(int id, float time, int rank)
	{
		this.id = id;
		this.time = time;
		this.rank = rank;
	}
}
