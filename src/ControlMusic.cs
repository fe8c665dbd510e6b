using UnityEngine;

/// <summary>
/// Plays its AudioSource at the music volume of the settings.
/// </summary>
public class ControlMusic : MonoBehaviour
{
	void Start()
	{
		UpdateVolume();
	}

	/// <summary>
	/// MUSIC_STATE 0 mutes; with no saved state the music is on, as the pause menu shows it.
	/// </summary>
	public void UpdateVolume()
	{
		GetComponent<AudioSource>().volume = PlayerPrefs.GetInt("MUSIC_STATE", 1) == 0 ? 0f : RALVENIXGameConstants.music;
	}
}
