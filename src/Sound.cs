using UnityEngine;

/// <summary>
/// Plays the effects in Resources/FX. The effects setting is kept in PlayerPrefs and is on until
/// switched off.
/// </summary>
public class Sound
{
	private const string FX_KEY = "FXEnabled";
	private static AudioSource _source;

	public static bool FXEnabled
	{
		get { return PlayerPrefs.GetInt(FX_KEY, 1) == 1; }
		set
		{
			PlayerPrefs.SetInt(FX_KEY, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// interrupt stops the effect playing now first. Nothing plays while effects are off.
	/// </summary>
	public static void PlayFX(FX fx, float volume = 1f, bool interrupt = false)
	{
		if(!FXEnabled) return;

		if(_source == null)
		{
			_source = new GameObject("Sound").AddComponent<AudioSource>();
		}

		if(interrupt)
		{
			_source.Stop();
		}

		_source.PlayOneShot(Resources.Load("FX/" + fx) as AudioClip, volume);
	}
}
