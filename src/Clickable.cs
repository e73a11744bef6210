/*
 * Turns InputManager touch events into this object's own ON_PRESS and ON_RELEASE signals, which
 * are protected so subclasses can use them. Each handler gets an instance ID and acts only when it
 * equals this GameObject's, so touches on other objects are ignored. OnEnable removes the
 * listeners before adding them again, and OnDisable removes them.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider2D))]
public class Clickable : MonoBehaviour {

	protected Signal ON_PRESS = new Signal ();
	protected Signal ON_RELEASE = new Signal();

	void Awake ()
	{
		AddInputListeners ();
	}

	void OnEnable () {
		RemoveInputListeners();
		AddInputListeners();
	}

	void OnDisable() {
		RemoveInputListeners();
	}

	private void AddInputListeners()
	{
		InputManager.ON_OBJECT_TOUCH_START.Add (gameObject, "OnPress");
		InputManager.ON_OBJECT_TOUCH_END.Add (gameObject, "OnRelease");
		InputManager.ON_TOUCH_END.Add (gameObject, "OnTouchEnd");
	}

	private void RemoveInputListeners()
	{
		InputManager.ON_OBJECT_TOUCH_START.Remove (gameObject, "OnPress");
		InputManager.ON_OBJECT_TOUCH_END.Remove (gameObject, "OnRelease");
		InputManager.ON_TOUCH_END.Remove (gameObject, "OnTouchEnd");
	}

	private void OnRelease (int instanceID)
	{
		if (instanceID == gameObject.GetInstanceID()) {
			ON_RELEASE.Dispatch ();
		}
	}

	private void OnPress(int instanceID)
	{
		if (instanceID == gameObject.GetInstanceID()) {
			ON_PRESS.Dispatch ();
		}
	}

	private void OnTouchEnd()
	{

	}
}
