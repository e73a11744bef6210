using UnityEngine;

/// <summary>
/// Flips between on and off when its ClickButton is clicked, and dispatches the new state. Its
/// sprite shows the state.
/// </summary>
[RequireComponent(typeof(tk2dSprite), typeof(ClickButton))]
public class ToggleButton : MonoBehaviour
{
	public Signal ON_TOGGLED = new Signal(typeof(bool));
	protected bool _isOn;

	private void Awake()
	{
		GetComponent<ClickButton>().ON_CLICK.Add(gameObject, "OnClicked");
	}

	protected virtual void OnClicked()
	{
		SetStatus(!_isOn);
		ON_TOGGLED.Dispatch(_isOn);
	}

	/// <summary>
	/// Sets the state without dispatching.
	/// </summary>
	public void SetStatus(bool isOn)
	{
		_isOn = isOn;
		GetComponent<tk2dSprite>().SetSprite(isOn ? "toggle_on" : "toggle_off");
	}
}
