/*
 * Wraps a SkeletonAnimation on the same GameObject and plays named animations on track 0. The
 * state "clear" empties every track, queued states are appended after the current one with an
 * optional delay, and other states replace the current one at once. Awake caches the component and
 * its skeleton, so Awake must run before UpdateState.
 */
using UnityEngine;

public class SpineAnimationController : MonoBehaviour {

	public static Signal OnCurrentFrameUpdate = new Signal(typeof(int));

	private SkeletonAnimation skeletonAnimation;
	private int _frameIndex;
	private Spine.Skeleton skeleton;
	private SpriteCollectionAttachmentLoader spriteLoader;

	void Awake () {
			skeletonAnimation = GetComponent<SkeletonAnimation> ();
			skeleton = skeletonAnimation.skeleton;
	}
	public void UpdateState(string state, bool looped, bool isQueued, float delay = 0)
	 {

		if (state == "clear") {
			skeletonAnimation.state.ClearTracks ();
		} else {
			if (isQueued) {
				skeletonAnimation.state.AddAnimation (0, state, looped, delay);
			} else {
				skeletonAnimation.state.SetAnimation (0, state, looped);
			}
		}


	}

	public string currentAnimation {
		get {
			return skeletonAnimation.AnimationName;
		}
	}

	public float timeScale {
		get {
			return skeletonAnimation.timeScale;
		}
	}
}
