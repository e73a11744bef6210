using UnityEngine;

/// <summary>
/// A tab. A click turns it on, and turning it on dispatches ON_SWITCHED; switching it off is silent.
/// </summary>
public class SwitchButton : ToggleButton
{
	public Signal ON_SWITCHED = new Signal();
	public bool overrideGlobals;

	protected override void OnClicked()
	{
		if(!_isOn) SwitchOn();
	}

	public void SwitchOn()
	{
		SetStatus(true);
		ON_SWITCHED.Dispatch();
	}

	public void SwitchOff()
	{
		SetStatus(false);
	}

	/// <summary>
	/// The tab can no longer be clicked.
	/// </summary>
	public void Disable()
	{
		GetComponent<ClickButton>().isEnabled = false;
	}
}
