// Stand-in for Unity's Mathf.
namespace UnityEngine
{
	public class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
	}
}
