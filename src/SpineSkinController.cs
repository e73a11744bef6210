using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dresses and colours the skeleton beside it. The head shows the rider's hair and skin; the full
/// figure adds the yak's fur and bones.
/// </summary>
[RequireComponent(typeof(SkeletonAnimation))]
public class SpineSkinController : MonoBehaviour
{
	public enum SkinType {Head, Full}

	private static readonly string[] SLOTS = {"hair", "skin", "fur", "bone"};

	public void RecolorSlots(Color color)
	{
		foreach(string slot in SLOTS)
		{
			Skeleton.slots[slot] = color;
		}
	}

	public void ApplySkin(List<YakSkinItem> items, Color hair, Color skin, Color fur, Color bone, SkinType type)
	{
		Skeleton.slots["hair"] = hair;
		Skeleton.slots["skin"] = skin;

		if(type == SkinType.Full)
		{
			Skeleton.slots["fur"] = fur;
			Skeleton.slots["bone"] = bone;
		}

		Skeleton.attachments = items.ConvertAll(i => i.ToString());
	}

	public void ApplySkin(PlayerObj look, SkinType type)
	{
		ApplySkin(look.skin, look.haircolor, look.skincolor, look.furcolor, look.bonecolor, type);
	}

	private Spine.Skeleton Skeleton
	{
		get { return GetComponent<SkeletonAnimation>().skeleton; }
	}
}
