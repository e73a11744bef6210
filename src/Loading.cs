using UnityEngine;

/// <summary>
/// The loading overlay. isShowing is true while it is enabled.
/// </summary>
public class Loading : MonoBehaviour
{
	public static bool isShowing;

	private void OnEnable()
	{
		isShowing = true;
	}

	private void OnDisable()
	{
		isShowing = false;
	}
}
