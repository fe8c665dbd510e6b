using UnityEngine;

/// <summary>
/// Plays its AudioSource at the sound-effects volume of the settings.
/// </summary>
public class ControlSFX : MonoBehaviour
{
	void Start()
	{
		UpdateVolume();
	}

	/// <summary>
	/// SFX_STATE 0 mutes; with no saved state the effects are on, as the pause menu shows them.
	/// </summary>
	public void UpdateVolume()
	{
		GetComponent<AudioSource>().volume = PlayerPrefs.GetInt("SFX_STATE", 1) == 0 ? 0f : RALVENIXGameConstants.sfx;
	}
}
