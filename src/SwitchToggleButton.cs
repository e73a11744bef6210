using UnityEngine;

/// <summary>
/// A row's switch: a click toggles it and dispatches ON_SWITCHED; SwitchOn and SwitchOff only set it.
/// </summary>
public class SwitchToggleButton : ToggleButton
{
	public Signal ON_SWITCHED
	{
		get { return ON_TOGGLED; }
	}

	public bool isEnabled
	{
		set { GetComponent<ClickButton>().isEnabled = value; }
	}

	public void SwitchOn()
	{
		SetStatus(true);
	}

	public void SwitchOff()
	{
		SetStatus(false);
	}
}
