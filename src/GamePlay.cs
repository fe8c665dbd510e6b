/*
 * Escape toggles between play and pause, showing or hiding the pause panel and updating the shared
 * game state. The other methods set that state before loading the scene they lead to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePlay : MonoBehaviour 
{
	public GameObject pauseScreenPanel;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape pauses only from GAME_PLAY and resumes only from GAME_PAUSE. In any other
			// state it does nothing.
			if (RALVENIXGameConstants.gameState == GameStates.GAME_PLAY)
			{
				PauseGame();
			}
			else if (RALVENIXGameConstants.gameState == GameStates.GAME_PAUSE)
			{
				ResumeGame();
			}
		}
	}

	public void PauseGame()
	{
		pauseScreenPanel.SetActive(true);
		RALVENIXGameConstants.gameState = GameStates.GAME_PAUSE;
	}

	public void ResumeGame()
	{
		pauseScreenPanel.SetActive(false);
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
	}

	public void GameOverWin()
	{
		RALVENIXGameConstants.gameState = GameStates.GAME_WIN;
		// Win and lose load the same "GameOver" scene. The state set just before is what tells
		// them apart.
		SceneManager.LoadScene("GameOver");
	}

	public void GameOverLose()
	{
		RALVENIXGameConstants.gameState = GameStates.GAME_LOSE;
		SceneManager.LoadScene("GameOver");
	}

	public void OpenLevelSelect()
	{
		RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		RALVENIXAdHelper.CheckForInterstitial();
		SceneManager.LoadScene("LevelSelect");
	}

	public void Retry()
	{
		// The state is reset to GAME_PLAY before "GamePlay" is reloaded, so Escape can pause again
		// in the new run.
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		RALVENIXAdHelper.CheckForInterstitial();
		SceneManager.LoadScene("GamePlay");
	}
}
