using UnityEngine;

/// <summary>
/// While enabled, a moving touch scrolls the list by the distance it moved.
/// </summary>
[RequireComponent(typeof(tk2dUIScrollableArea))]
public class ScrollerController : MonoBehaviour
{
	public static Signal ON_SCROLLING = new Signal();

	public bool IsEnabled = true;
	private tk2dUIScrollableArea _area;

	private void Awake()
	{
		_area = GetComponent<tk2dUIScrollableArea>();
	}

	private void Update()
	{
		var hidden = _area.ContentLength - _area.VisibleAreaLength;

		for(int i = 0; i < Input.touchCount; i++)
		{
			if(IsEnabled && hidden > 0 && Input.GetTouch(i).phase == TouchPhase.Moved)
			{
				_area.Value += Input.GetTouch(i).deltaPosition.y / hidden;
				ON_SCROLLING.Dispatch();
			}
		}
	}
}
