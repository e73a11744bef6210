// Stand-in for Unity's Physics2D: the raycast is a point test against boxes.
using System;

namespace UnityEngine
{
	public class Physics2D
	{
		/// <summary>
		/// The enabled BoxCollider2D of an active object on a layer in the mask whose box holds the
		/// point; the nearest (lowest z) wins, ties going to the latest created.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1)
		{
			var hit = new RaycastHit2D();
			float nearest = float.PositiveInfinity;
			for(int i = Engine.objects.Count - 1; i >= 0; i--)
			{
				var o = Engine.objects[i];
				var box = o.GetComponent<BoxCollider2D>();
				if(box == null || !box.enabled || !o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0) continue;
				Vector3 p = o.transform.position, s = o.transform.localScale;
				if(Math.Abs(origin.x - p.x) <= box.size.x * s.x / 2 && Math.Abs(origin.y - p.y) <= box.size.y * s.y / 2 && p.z < nearest)
				{
					nearest = p.z;
					hit.collider = box;
				}
			}
			return hit;
		}
	}
}
