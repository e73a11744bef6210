using UnityEngine;

// This class allows an object to be clicked on with the mouse or touched with
// a finger. The scripting code can then respond to the being-clicked event to
// take some action.
//
// You just attach this script to the object which you want to react to being
// clicked on.
//
// The script must be attached to an object that has a BoxCollider2D component.
//
// When the script detects that the button has been clicked then it calls ON_CLICK.Dispatch() and if
// any other object has registered to notice it then they will be told too.
//
// When the object with this script on it is being pushed, the object shrinks a bit. You can control
// how much it shrinks using the ClickScale value in the inspector. eg. ClickScale=0.1 means that
// 0.1 is subtracted from every dimension of the object's scale. If you don't want the
// scaling effect then you can turn it off with the ClickEffects checkbox.

[RequireComponent(typeof(BoxCollider2D))]
public class ClickButton : MonoBehaviour {
	public Signal ON_CLICK = new Signal();
	
	private RaycastHit2D hitInfo;
	private bool _isEnabled = true;
	private bool _isTouching;
	
	// The options that effect what happens on screen when the button is pressed or used.
	
	[SerializeField]
	private bool DisableOnDrag = true;
	/// <summary>
	/// Subtracted from each axis, not multiplied: scale (2, 2, 1) with 0.1 pressed becomes (1.9,
	/// 1.9, 0.9).
	/// </summary>
	[SerializeField][Range(0,1)]
	private float ClickScale = 0.1f;	// 0.1, ie. 10% scaling down. 1 makes the object disappear when pressed.
	[SerializeField]
	private bool ClickEffects = true;

	/// <summary>
	/// Update tells these states apart by the blue channel only: 0.7 when touching, 1 otherwise.
	/// </summary>
	private static Color TOUCHING_COLOR = new Color (0.7f, 0.7f, 0.7f);
	private static Color NON_TOUCHING_COLOR = new Color (1f,1f,1f,1f);
	private static Color DISABLED_COLOR = new Color (1f,1f,1f,0.6f);
	
	private static FX[] ClickFX = new []{FX.Button_1, FX.Button_2, FX.Button_3};

	public bool isEnabled {
		get {return _isEnabled;}
		set {
			_isEnabled = value;
			if(!_isEnabled)
			{
				UpdateColor(DISABLED_COLOR);
			} else {
				UpdateColor (NON_TOUCHING_COLOR);
			}
		}
	}

	/// <summary>
	/// Unlike isEnabled, this changes the flag without recolouring.
	/// </summary>
	public bool isClickable {
		set {
			_isEnabled = value;
		}
	}

	
	private void UpdateColor(Color col)
	{		
		if (!ClickEffects) {
			return;
		}
		
		// Recolours every tk2d text and sprite in the children, including this object.
		tk2dTextMesh[] texts = gameObject.transform.GetComponentsInChildren<tk2dTextMesh>();
		foreach (tk2dTextMesh text in texts) {
			text.color = col;
		}
		
		tk2dSprite[] sprites = gameObject.transform.GetComponentsInChildren<tk2dSprite>();
		foreach (tk2dSprite sprite in sprites) {
			sprite.color = col;
		}
		
		if(ButtonSprite != null)
		{
			ButtonSprite.color = col;
		}

	}
	private tk2dBaseSprite ButtonSprite;
	private BoxCollider2D ButtonCollider;
	private Vector3 OriginalScale, ClickedScale;
	
	// ClickedScale is a copy of the original scale of the object, but made smaller on
	// every axis by the ClickScale value; this is the size the button will become when it
	// is being pressed.
	
	void Awake ()
	{	
		// Registered once in Awake and never removed by OnDisable.
		ScrollerController.ON_SCROLLING.Add (gameObject, "OnScrolling");

		OriginalScale = gameObject.transform.localScale;
		ClickedScale = new Vector3 (OriginalScale.x-ClickScale, OriginalScale.y-ClickScale, OriginalScale.z-ClickScale);
		
		ButtonSprite =  gameObject.GetComponent<tk2dBaseSprite>();
		ButtonCollider = GetComponent<BoxCollider2D>();
		if (!ClickEffects) {
			ClickedScale = OriginalScale;
		}
	}

	private float _scrollTimeLeft;
	void OnScrolling()
	{
		// Seconds remaining. Update counts it down.
		_scrollTimeLeft = 0.2f;
	}
	/// <summary>
	/// Removing before adding keeps a re-enabled button from registering twice.
	/// </summary>
	void OnEnable  () {
		RemoveInputListeners();
		AddInputListeners();
	}
	void OnDisable() {
		RemoveInputListeners();
	}

	/// <summary>
	/// Switches only the collider. isEnabled and the colours stay as they are.
	/// </summary>
	public bool ClickEnabled {
		set {
			ButtonCollider.enabled = value;
		}
	}

	private void AddInputListeners()
	{
		InputManager.ON_OBJECT_TOUCH_START.Add (gameObject, "OnPress");
		InputManager.ON_TOUCH_END.Add (gameObject, "OnTouchEnd");
		InputManager.ON_DRAG_STARTED.Add (gameObject, "OnDragStarted");
		InputManager.ON_OBJECT_TOUCH_END.Add (gameObject, "OnRelease");
		if (!DisableOnDrag) {
			InputManager.ON_OBJECT_TOUCH_END_DRAGGING.Add (gameObject, "OnReleaseDragging");
		}
	}

	private void RemoveInputListeners()
	{
		InputManager.ON_OBJECT_TOUCH_START.Remove (gameObject, "OnPress");
		// The ON_OBJECT_TOUCH_END_DRAGGING removal depends on DisableOnDrag, so it must not change
		// while the button is enabled.
		InputManager.ON_OBJECT_TOUCH_END.Remove (gameObject, "OnRelease");
		
		InputManager.ON_TOUCH_END.Remove (gameObject, "OnTouchEnd");
		InputManager.ON_DRAG_STARTED.Remove (gameObject, "OnDragStarted");
		if (!DisableOnDrag) {
			InputManager.ON_OBJECT_TOUCH_END_DRAGGING.Remove (gameObject, "OnReleaseDragging");
		}
	}

	/// <summary>
	/// Any touch ending anywhere cancels the press, so a later release cannot click.
	/// </summary>
	void OnTouchEnd () {
		_isTouching = false;
	}

	/// <summary>
	/// With DisableOnDrag, starting a drag cancels the press, so the release does not click.
	/// </summary>
	void OnDragStarted()
	{
		if (DisableOnDrag) {
			_isTouching = false;
		}
	}
	
	void OnReleaseDragging(int instanceID)
    {
        // Send this to the onRelease, it's the same thing
        OnRelease(instanceID);
    }
	
	void OnRelease (int instanceID)
	{
		// Put the button back to normal size when the touch is released, and
		// dispatch the click if this object was the one being pressed.
		
		gameObject.transform.localScale = OriginalScale;
		// The scale is restored even while disabled.
		if (!_isEnabled) {
			return;
		}
		
		// A click needs the press and the release both on this object.
		if (instanceID == gameObject.GetInstanceID() && _isTouching) {
			
			_isTouching = false;
			ON_CLICK.Dispatch();
			Sound.PlayFX(FX.Button_1);
			
		}
		_isTouching = false;
	}
		
	void OnPress (int instanceID)
	{
		// Mark the object as being pressed; Update() shrinks it while the press lasts.
		
		if (!_isEnabled) {
			return;
		}
		
		if (instanceID == gameObject.GetInstanceID()) {
			_isTouching = true;
		}
	}
	
	void Update ()
	{
		
		// If the object is in its pressed state then ensure that it is shown at the reduced size. This Update()
		// gets called for each frame of the game so the reduced size will be reinforced even if someone
		// tries to make it a different size.
		if (_isEnabled) {
				if (_isTouching) {
					// ButtonSprite is read without a null check here, so the object needs a
					// tk2dBaseSprite.
					if(ButtonSprite.color.b != TOUCHING_COLOR.b)
					{
						UpdateColor(TOUCHING_COLOR);
					}
					gameObject.transform.localScale = ClickedScale;
				} else {
					if(ButtonSprite.color.b != NON_TOUCHING_COLOR.b)
					{
						UpdateColor(NON_TOUCHING_COLOR);
					}
					gameObject.transform.localScale = OriginalScale;
				}
		}
		
		if (_scrollTimeLeft > 0) {
			_scrollTimeLeft -= Time.deltaTime;
		}
	}
}
