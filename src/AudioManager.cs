using UnityEngine;

/// <summary>
/// The level's shared sounds, on the object that carries the AudioListener (the pause menu turns
/// that listener off and on).
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager aud;

	public AudioClip honkAudio;
	public AudioClip blipAudio;

	void Awake()
	{
		aud = this;
	}
}
