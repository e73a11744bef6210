// Stand-in for Unity's BoxCollider2D: a box of size (times the scale) around the position.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}
}
