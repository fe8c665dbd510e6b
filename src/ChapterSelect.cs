using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Chapter select screen, where the player picks a mode: the only place GameMode is set. Its
/// popups are closed one at a time by the back key (RALVENIXBackButtonHelper).
/// </summary>
public class ChapterSelect : MonoBehaviour
{
	public static ChapterSelect _inst;

	public GameObject notEnoughCoinsPopUp, chapterLockedPopup, chapterUnlockedPopup, updatePopup;

	void Awake()
	{
		_inst = this;
	}

	/// <summary>
	/// mode is "Chapter1".."Chapter10", "License", "Academy" or "FreeDrive". It loads the mode's
	/// level select, the scene the back buttons of LevelSelect, BaseGarage and Pause return to. A
	/// mode whose card is locked (its ChapterStatus flag not 1) stays here and shows the card's toast.
	/// </summary>
	public void SelectMode(string mode)
	{
		ChapterStatus card = System.Array.Find(FindObjectsOfType<ChapterStatus>(), c => c.playerprefs_name == (mode == "FreeDrive" ? "unlockFree" : "unlock" + mode));
		if (card != null && PlayerPrefs.GetInt(card.playerprefs_name) != 1) { card.toastedMsg(); return; }
		RALVENIXGameConstants.GameMode = mode;
		RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		SceneManager.LoadScene(mode.StartsWith("Chapter") ? "LevelSelect_Chapter_" + mode.Substring(7) : mode == "License" ? "LevelSelectLicenseTest" : mode == "Academy" ? "LevelSelect" : "LevelSelectFreeDrive");
	}
}
