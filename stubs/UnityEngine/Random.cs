// Stand-in for Unity's Random.
namespace UnityEngine
{
	public class Random
	{
		private static System.Random _random = new System.Random();

		/// <summary>
		/// max is exclusive.
		/// </summary>
		public static int Range(int min, int max)
		{
			return _random.Next(min, max);
		}
	}
}
