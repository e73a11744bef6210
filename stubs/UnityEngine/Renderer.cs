// Stand-in for Unity's Renderer: draws nothing; its bounds are a unit box scaled by localScale.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.localScale); }
		}
	}
}
