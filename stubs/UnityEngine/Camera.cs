// Stand-in for Unity's Camera: screen units are world units.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}
}
