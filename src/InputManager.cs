using UnityEngine;

/// <summary>
/// Turns touches into signals carrying the instance id of the object under the touch. A touch that
/// ends dispatches the object's touch end first (the _DRAGGING one after a drag), then ON_TOUCH_END.
/// </summary>
[RequireComponent(typeof(Camera))]
public class InputManager : MonoBehaviour
{
	public static Signal ON_OBJECT_TOUCH_START = new Signal(typeof(int));
	public static Signal ON_DRAG_STARTED = new Signal();
	public static Signal ON_OBJECT_TOUCH_END = new Signal(typeof(int));
	public static Signal ON_OBJECT_TOUCH_END_DRAGGING = new Signal(typeof(int));
	public static Signal ON_TOUCH_END = new Signal();

	/// <summary>
	/// How far a touch moves, in world units, before it counts as a drag.
	/// </summary>
	private const float DRAG_THRESHOLD = 10f;

	private Camera _camera;
	private Vector2 _start;
	private bool _isDragging;

	private void Awake()
	{
		_camera = GetComponent<Camera>();
	}

	private void Update()
	{
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Vector2 point = _camera.ScreenToWorldPoint(touch.position);
			RaycastHit2D hit;

			switch(touch.phase)
			{
			case TouchPhase.Began:
				_start = point;
				_isDragging = false;
				hit = Physics2D.Raycast(point, Vector2.zero);
				if(hit.collider != null)
				{
					ON_OBJECT_TOUCH_START.Dispatch(hit.collider.gameObject.GetInstanceID());
				}
				break;
			case TouchPhase.Moved:
				if(!_isDragging && (point - _start).magnitude > DRAG_THRESHOLD)
				{
					_isDragging = true;
					ON_DRAG_STARTED.Dispatch();
				}
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				hit = Physics2D.Raycast(point, Vector2.zero);
				if(hit.collider != null)
				{
					Signal end = _isDragging ? ON_OBJECT_TOUCH_END_DRAGGING : ON_OBJECT_TOUCH_END;
					end.Dispatch(hit.collider.gameObject.GetInstanceID());
				}
				ON_TOUCH_END.Dispatch();
				break;
			}
		}
	}
}
