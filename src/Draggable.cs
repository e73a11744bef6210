using UnityEngine;

#pragma warning disable 252

[RequireComponent(typeof (BoxCollider2D))] // There's no point in trying to work without a collider. If there isn't one attached Unity will automatically attach one

public class Draggable : MonoBehaviour {
	
	// Detects a touch that starts on the given layer and is held long enough to count as a drag,
	// and signals the drag state through ON_DRAG.
	
	public static Signal ON_DRAG = new Signal(typeof (bool));
	
	/// <summary>
	/// Seconds of fixed time a press must last. At a 0.02 s fixed step that is about six steps.
	/// </summary>
	private const float DRAG_THRESHOLD = 0.12f;
	
	[SerializeField]
	private LayerMask Layer;
	[SerializeField]
	private Camera cam;
	private bool _isPressing, _isDragging;
	private float _dragCounter;
	/// <summary>
	/// World position of the last touch processed, shared by every instance.
	/// </summary>
	public static Vector2 touch = new Vector2 (0f, 0f);

	void Awake ()
	{
		// ON_DRAG is static, so every Draggable's _isDragging follows dispatches from any
		// instance.
		ON_DRAG.Add (gameObject, "OnDrag");
	}

	private void OnDrag (bool status)
	{
		_isDragging = status;
	}

	private void OnPress ()
	{
		_dragCounter = 0f;
		_isPressing = true;
		ON_DRAG.Dispatch (false);
	}

	private void OnRelease()
	{
		_dragCounter = 0f;
		_isPressing = false;
		ON_DRAG.Dispatch (false);
	}
	void FixedUpdate () {
		if (_isPressing) {
			_dragCounter += Time.fixedDeltaTime;
		}

		// Dispatches true on every fixed step after the threshold while the press lasts.
		if (_dragCounter >= DRAG_THRESHOLD&&_isPressing) {
			ON_DRAG.Dispatch (true);
		}

	}

	void Update ()
	{
		RaycastHit2D hitInfo;

		for (int i = 0; i < Input.touchCount; i++) {
			touch = cam.ScreenToWorldPoint (Input.GetTouch (i).position);

			switch (Input.GetTouch (i).phase) {
			case TouchPhase.Began:
				// A zero direction makes this a point test at the touch position.
				hitInfo = Physics2D.Raycast (touch, Vector2.zero, Mathf.Infinity, Layer);
				// Presses are ignored while Loading is showing.
				if (hitInfo.collider != null && !Loading.isShowing) {
					OnPress ();
				}
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				// Any touch ending releases, whichever touch began the press.
				if (_isPressing) {
					OnRelease ();
				}
				break;
			}
		}
	}
}
