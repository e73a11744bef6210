/*
 * Runs a dismissible ad warning. Close only hides it. OK also stores SeenAdWarning = 1 in
 * PlayerPrefs and dispatches the static ON_WARNING_CONFIRMED signal.
 */
using UnityEngine;

public class AdWarningController : MonoBehaviour {

	public static Signal ON_WARNING_CONFIRMED = new Signal();
	[SerializeField] private ClickButton CloseButton;
	[SerializeField] private ClickButton OKButton;

	void Start ()
	{
		CloseButton.ON_CLICK.Add(gameObject, "OnClose");
		OKButton.ON_CLICK.Add(gameObject, "OnOK");
	
	}

	private void OnClose()
	{
		gameObject.SetActive(false);
	}

	private void OnOK()
	{
		gameObject.SetActive(false);
		// The ad button's Update reads this value and stops its pulse on the next frame.
		PlayerPrefs.SetInt("SeenAdWarning", 1);
		ON_WARNING_CONFIRMED.Dispatch();
	}
}
