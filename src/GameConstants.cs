using UnityEngine;

/// <summary>
/// The older shared settings still used by the level-end, camera and pedestrian scripts: the
/// current mode and scene, the saved camera view, and a few flags.
/// </summary>
public class GameConstants
{
	public enum Modes { City_test, Snow, Rain, Parking_garage, Stunt1, Free }

	public enum Scenes { MODE_SELECT }

	public static GameConstants constants = new GameConstants();

	public Modes currentMode;
	public Scenes currentScene;

	public static string fromScreen = string.Empty;
	public static bool ShowNewChapterBlip;
	public static bool ShowNewxCarBlip;
	public static bool homeFromLevelEnd;
	public static bool dynamic_rateus;
	public static bool isReviveOn;
	public static int signaldemage;

	// The combo pack is the one RALVENIXGameConstants saves; with it, hits cost no damage.
	public static bool ComboPurchased
	{
		get { return RALVENIXGameConstants.ComboPurchased; }
	}

	// The camera view (0..4) the player last chose, kept for the next level.
	public static int camCounter
	{
		get { return PlayerPrefs.GetInt("camCounter", 0); }
		set { PlayerPrefs.SetInt("camCounter", value); PlayerPrefs.Save(); }
	}
}
