public class Rank
{
	public int rank;

	public Rank(int rank)
	{
		this.rank = rank;
	}
}
