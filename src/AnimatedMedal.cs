using UnityEngine;

/// <summary>
/// Shows the medal of its type.
/// </summary>
[RequireComponent(typeof(tk2dSprite))]
public class AnimatedMedal : MonoBehaviour
{
	public Medal MedalType
	{
		set { GetComponent<tk2dSprite>().SetSprite("medal_" + value); }
	}
}
