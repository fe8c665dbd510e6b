/*
 * Sets up a mission portal. On start it registers itself in PortalManager's portal list and
 * recolours its two portal renderers and cube by difficulty. While the player stands in its
 * trigger, it publishes the mission to RALVENIXGameConstants and shows or hides the start-mission
 * prompt through UIManager.
 */
using UnityEngine;

public class SelectMission : MonoBehaviour {

	/// <summary>
	/// Counted from 1, because Start stores this portal at index levelNum - 1, so level 1 goes to
	/// slot 0. The same number is also passed to the start-mission prompt.
	/// </summary>
	public int levelNum = 1;

	public string levelToLoad;

	public LevelManager.AllChallenges thisChallenge;

	public LevelManager.Difficulty difficulty;

	public Renderer outPortal;

	public Renderer inPortal;

	public Renderer cube;
	
	// Use this for initialization
	void Start () {
		if (PortalManager.instance != null) {
			PortalManager.instance.allPortals [levelNum - 1] = this;
		}

		// Without a PortalManager, or with a difficulty outside 1–5, the scene's materials stay.
		if (PortalManager.instance == null)
		{
			return;
		}
		if (difficulty == LevelManager.Difficulty.Difficulty_1)
		{
			// Both portal renderers take the same material for a difficulty, and only the cube
			// gets a separate one.
			outPortal.material = PortalManager.instance.difficulty_Portal_1;
			inPortal.material = PortalManager.instance.difficulty_Portal_1;
			cube.material = PortalManager.instance.difficulty_Cube_1;
		}
		else if(difficulty == LevelManager.Difficulty.Difficulty_2)
		{
			outPortal.material = PortalManager.instance.difficulty_Portal_2;
			inPortal.material = PortalManager.instance.difficulty_Portal_2;
			cube.material = PortalManager.instance.difficulty_Cube_2;
		}
		else if(difficulty == LevelManager.Difficulty.Difficulty_3)
		{
			outPortal.material = PortalManager.instance.difficulty_Portal_3;
			inPortal.material = PortalManager.instance.difficulty_Portal_3;
			cube.material = PortalManager.instance.difficulty_Cube_3;
		}
		else if(difficulty == LevelManager.Difficulty.Difficulty_4)
		{
			outPortal.material = PortalManager.instance.difficulty_Portal_4;
			inPortal.material = PortalManager.instance.difficulty_Portal_4;
			cube.material = PortalManager.instance.difficulty_Cube_4;
		}
		else if(difficulty == LevelManager.Difficulty.Difficulty_5)
		{
			outPortal.material = PortalManager.instance.difficulty_Portal_5;
			inPortal.material = PortalManager.instance.difficulty_Portal_5;
			cube.material = PortalManager.instance.difficulty_Cube_5;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") {
			// Entering sets both the mission name and the level number. Exiting only rewrites the
			// name, so levelNumMission keeps the value from the last portal entered.
			RALVENIXGameConstants.MissionName = levelToLoad;
			RALVENIXGameConstants.levelNumMission = levelNum;

			// A challenge type not listed here still sets the constants above but shows no prompt.
			if(thisChallenge == LevelManager.AllChallenges.STUNT)
			{
				UIManager.ui.ShowStartMission ("Stunt Mission", levelNum);
			}
			else if(thisChallenge == LevelManager.AllChallenges.BREAK_OBJECTS)
			{
				UIManager.ui.ShowStartMission ("Break Objects", levelNum);
			}
			else if(thisChallenge == LevelManager.AllChallenges.COLLECTOR)
			{
				UIManager.ui.ShowStartMission ("Collect Objects", levelNum);
			}
			else if(thisChallenge == LevelManager.AllChallenges.SPEED_CAPTURE)
			{
				UIManager.ui.ShowStartMission ("Speed Capture", levelNum);
			}
			else if(thisChallenge == LevelManager.AllChallenges.TIME_TRIAL)
			{
				UIManager.ui.ShowStartMission ("Time Trial", levelNum);
			}
		}
	}

	/// <summary>
	/// Runs when the player leaves the portal trigger and hides the prompt shown on entry.
	/// </summary>
	public void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Player") {
			RALVENIXGameConstants.MissionName = levelToLoad;
			
			if(UIManager.ui != null)
			{
				UIManager.ui.DismissStartMission();
			}
		}
	}
}
