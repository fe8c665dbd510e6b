using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Settings screen, loaded additively as "Settings" from level select, the store and the pause
/// menu. SettingsOpen is true while it is loaded, for the back key.
/// </summary>
public class Settings : MonoBehaviour
{
	public static Settings settings;

	void Awake()
	{
		settings = this;
		RALVENIXGameConstants.SettingsOpen = true;
	}

	void OnDestroy()
	{
		RALVENIXGameConstants.SettingsOpen = false;
	}

	/// <summary>
	/// Pause.OpenSettings hid the level's UI and unloaded the pause menu, so in a level going back
	/// pauses again.
	/// </summary>
	public void GoBack()
	{
		SceneManager.UnloadSceneAsync("Settings");
		if (UIManager.ui != null)
		{
			UIManager.ui._Pause();
		}
	}
}
