// Stand-in for Unity's Touch.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}
}
