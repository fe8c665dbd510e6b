using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level's manager, on the "Game Manager" object (which also carries the level's AudioSource):
/// the player's car, the level being played, its state and its parking steps. A win or loss set
/// by a caller that shows no screen of its own ends on the level-end scene, "GameOver".
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum AllGameStates
	{
		INGAME,
		GAMEWIN,
		GAMELOSE
	}

	public static GameManager gameManager;

	// Set once the level is over and the level-end scene is on its way.
	public static bool levelEnd;

	public RCC_CarControllerV3 myCar;
	public Rigidbody myCarRigidbody;
	public int thisLevelNumber;
	public int nextLevelNumber;
	public int totalCoinsEarned;
	// Hits the car can still take; 3 is undamaged (as Caltime scores it) and 0 loses the level.
	public int currentDamage = 3;
	// Seconds the next notification stays on screen.
	public int notificationTime = 5;
	public string carNameNeeded;
	public bool isFreeMode;
	public bool camStart;

	AllGameStates gameState = AllGameStates.INGAME;
	int lastParkedNumber;

	/// <summary>
	/// Setting GAMEWIN or GAMELOSE ends the level on the level-end scene, unless the caller has
	/// shown a mission reward or failed screen by the end of the frame (missions do) or has already
	/// ended the level itself (MainParker.SingleColliderPark does). A win pays its bonus here.
	/// </summary>
	public AllGameStates currentGameState
	{
		get { return gameState; }
		set
		{
			if (value == AllGameStates.GAMEWIN && !levelEnd)
			{
				PayWin();
			}
			gameState = value;
			if (value != AllGameStates.INGAME && !levelEnd)
			{
				StartCoroutine(EndUnlessShown());
			}
		}
	}

	void Awake()
	{
		gameManager = this;
		levelEnd = false;
		// Every level start (level select, restarts, missions) sets startLevelNo first.
		thisLevelNumber = RALVENIXGameConstants.startLevelNo;
		nextLevelNumber = thisLevelNumber + 1;
		isFreeMode = RALVENIXGameConstants.GameMode == "FreeDrive";
		if (myCar == null)
		{
			myCar = FindObjectOfType<RCC_CarControllerV3>();
		}
		if (myCarRigidbody == null && myCar != null)
		{
			myCarRigidbody = myCar.GetComponent<Rigidbody>();
		}
	}

	// Whether parkingNumber is the next spot to take: no spot between the last one parked and it.
	public bool IsNextSpot(int parkingNumber)
	{
		foreach (MainParker spot in FindObjectsOfType<MainParker>())
		{
			if (spot.myParkingNumber > lastParkedNumber && spot.myParkingNumber < parkingNumber)
			{
				return false;
			}
		}
		return parkingNumber > lastParkedNumber;
	}

	/// <summary>
	/// Records a completed parking step and shows its notification for notificationTime seconds.
	/// Only the next spot in myParkingNumber order counts; another spot is ignored.
	/// The last spot (no spot in the level has a higher number) wins the level as
	/// MainParker.SingleColliderPark does. isCheckpoint tells drive-through checkpoints from
	/// parking bays; both count as steps. Nothing happens once the level has ended.
	/// </summary>
	public void Parked(int parkingNumber, string notificationText, bool isCheckpoint)
	{
		if (levelEnd || !IsNextSpot(parkingNumber))
		{
			return;
		}
		lastParkedNumber = parkingNumber;
		foreach (MainParker spot in FindObjectsOfType<MainParker>())
		{
			if (spot.myParkingNumber > lastParkedNumber)
			{
				UIManager.ui.goodText.text = notificationText;
				UIManager.ui.goodText.gameObject.SetActive(true);
				UIManager.ui.CancelInvoke("HideGoodText");
				UIManager.ui.Invoke("HideGoodText", notificationTime);
				return;
			}
		}
		UIManager.ui.HideGoodText();
		currentGameState = AllGameStates.GAMEWIN;
		EndLevel(true);
	}

	IEnumerator EndUnlessShown()
	{
		yield return new WaitForEndOfFrame();
		if (!levelEnd && gameState != AllGameStates.INGAME && !UIManager.ui.rewardScreen.activeSelf && !UIManager.ui.missionFailedScreen.activeSelf)
		{
			EndLevel(gameState == AllGameStates.GAMEWIN);
		}
	}

	/// <summary>
	/// Credits the level's bonus from LoadDynamicData's "level_chapter_c_bonus" (free drive's
	/// missions are chapter 1's levels) for the double-coins video, and in a chapter keeps the
	/// best stars, the hits the car has left, with their score out of ten for level select.
	/// </summary>
	void PayWin()
	{
		// A free-drive mission's number is the one its LevelManager put in startLevelNo.
		int level = isFreeMode ? RALVENIXGameConstants.startLevelNo : thisLevelNumber;
		string chapter = isFreeMode ? "1" : RALVENIXGameConstants.ChapterName();
		int[] bonuses = PlayerPrefsX.GetIntArray("level_chapter_" + chapter + "_bonus");
		int bonus = level >= 1 && level <= bonuses.Length ? bonuses[level - 1] : 0;
		Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + bonus);
		totalCoinsEarned = bonus;
		RALVENIXGameConstants.coinsToDouble = bonus;
		UIManager.ui.rewardTextMissionComplete.text = bonus.ToString();
		string key = "Level_" + chapter + "_" + level;
		int stars = currentDamage > 1 ? currentDamage : 1;
		if (RALVENIXGameConstants.GameMode.StartsWith("Chapter") && stars > PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_LEVELSTARS + key))
		{
			PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_LEVELSTARS + key, stars);
			PlayerPrefs.SetFloat(RALVENIXGameConstants.KEY_LEVELAVGSCORE + key, currentDamage * 10 / 3);
		}
	}

	void EndLevel(bool won)
	{
		levelEnd = true;
		gameState = won ? AllGameStates.GAMEWIN : AllGameStates.GAMELOSE;
		GameData.levelWon = won;
		UIManager.ui.bGameWon = won;
		RALVENIXGameConstants.gameState = won ? GameStates.GAME_WIN : GameStates.GAME_LOSE;
		SceneManager.LoadScene("GameOver");
	}
}
