using UnityEngine;

/// <summary>
/// New-car popup of the additive "CarUnlocked" scene, over the game-over screen; the back key
/// clears CarUnlockPopUpActive and unloads the scene.
/// </summary>
public class NewCarUnlocked : MonoBehaviour
{
	public static NewCarUnlocked instance;

	public bool CarUnlockPopUpActive;

	void Awake()
	{
		instance = this;
		CarUnlockPopUpActive = true;
	}
}
