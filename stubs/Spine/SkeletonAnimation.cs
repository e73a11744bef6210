// Stand-in for Spine's SkeletonAnimation: holds the skeleton and animation state; draws nothing.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SkeletonAnimation : MonoBehaviour
{
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public Spine.AnimationState state = new Spine.AnimationState();
	public float timeScale = 1;

	public string AnimationName
	{
		get { return state.current; }
	}
}
