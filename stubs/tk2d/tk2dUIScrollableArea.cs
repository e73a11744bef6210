// Stand-in for 2D Toolkit's scrollable area, vertical: Value 0 shows the top of the content and 1
// its bottom.
using System;
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float ContentLength;
	public float VisibleAreaLength;
	private float _value;

	public float Value
	{
		get { return _value; }
		set { SetScrollPercentWithoutEvent(value); }
	}

	/// <summary>
	/// Moves the content up by the share of its hidden length.
	/// </summary>
	public void SetScrollPercentWithoutEvent(float percent)
	{
		_value = Math.Clamp(percent, 0f, 1f);
		var p = contentContainer.transform.localPosition;
		contentContainer.transform.localPosition = new Vector3(p.x, _value * Math.Max(0, ContentLength - VisibleAreaLength), p.z);
	}

	/// <summary>
	/// From the top of the content to the bottom of its lowest visible renderer.
	/// </summary>
	public float MeasureContentLength()
	{
		float length = 0;
		foreach(var r in contentContainer.GetComponentsInChildren<Renderer>())
		{
			length = Math.Max(length, contentContainer.transform.position.y - r.bounds.center.y + r.bounds.size.y / 2);
		}
		return length;
	}
}
