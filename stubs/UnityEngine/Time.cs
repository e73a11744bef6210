// Stand-in for Unity's Time: every frame is one fixed step of 0.02 s.
namespace UnityEngine
{
	public class Time
	{
		public const float deltaTime = 0.02f;
		public const float fixedDeltaTime = 0.02f;
	}
}
