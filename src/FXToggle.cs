/*
 * Binds a ToggleButton to the sound-effects setting: Awake shows the current Sound.FXEnabled
 * state, and each toggle plays a click and then stores the new value.
 */
using UnityEngine;

[RequireComponent(typeof(ToggleButton))]
public class FXToggle : MonoBehaviour {
    ToggleButton _button;

    private void Awake()
    {
        _button = gameObject.GetComponent<ToggleButton>();
        _button.ON_TOGGLED.Add(gameObject, "OnToggled");
        _button.SetStatus(Sound.FXEnabled);
    }

    private void OnToggled(bool value)
    {
        Sound.PlayFX(FX.Button_3, 1f, true);
        Sound.FXEnabled = value;
    }
}
