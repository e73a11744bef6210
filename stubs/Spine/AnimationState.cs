// Stand-in for Spine's AnimationState, track 0 only: the animation playing and those queued behind it.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		internal string current;
		private Queue<string> _queued = new Queue<string>();

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			_queued.Clear();
			current = animationName;
		}

		/// <summary>
		/// Plays at once on an empty track, else waits behind the current one.
		/// </summary>
		public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			if(current == null) current = animationName; else _queued.Enqueue(animationName);
		}

		public void ClearTracks()
		{
			_queued.Clear();
			current = null;
		}
	}
}
