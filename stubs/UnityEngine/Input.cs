// Stand-in for Unity's Input: the host gives each frame's touches to Engine.Step.
namespace UnityEngine
{
	public class Input
	{
		internal static Touch[] touches = new Touch[0];

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}
}
