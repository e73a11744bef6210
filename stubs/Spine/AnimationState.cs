// Stand-in for Spine's AnimationState, track 0 only. Nothing ends an animation here, so one queued
// behind another never starts.
namespace Spine
{
	public class AnimationState
	{
		internal string current;

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			current = animationName;
		}

		/// <summary>
		/// Plays at once on an empty track, else waits behind the current one.
		/// </summary>
		public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			if(current == null) current = animationName;
		}

		public void ClearTracks()
		{
			current = null;
		}
	}
}
