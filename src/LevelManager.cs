/*
 * Runs one mission scene. Start puts the player's car at startPos and freezes its X and Z movement
 * for three seconds. It also resets the shared broken-object counters and sets how many
 * checkpoints the chosen challenge needs. Each Update advances curTime from -4, drives the primary
 * and secondary UI readouts, and checks for time-out in COLLECTOR, TIME_TRIAL and BREAK_OBJECTS.
 * Entering this object's trigger settles the other challenges, either at once or two seconds later
 * through Invoke or the WinLevel coroutine. Each result shows a UIManager screen, sets
 * GameManager's state and unloads the scene; OnDisable then tells PortalManager when this level's
 * portal may reappear.
 */
using System;
using System.Collections;
using Prime31;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public enum BreakableTags
	{
		LampPost,
		Fence,
		Crate,
		Barrel
	}

	public enum AllChallenges
	{
		STUNT,
		TIME_TRIAL,
		BREAK_OBJECTS,
		SPEED_CAPTURE,
		COLLECTOR
	}

	public enum Difficulty
	{
		Difficulty_1,
		Difficulty_2,
		Difficulty_3,
		Difficulty_4,
		Difficulty_5
	}

	/// <summary>
	/// One-based level index: OnDisable writes portalShowtimer[thisLevelNumber - 1], so level 1
	/// uses slot 0, and WinLevel keys achievements to levels 1, 3 and 11.
	/// </summary>
	public int thisLevelNumber;

	public GameObject playerCar;

	public Transform startPos;

	public AllChallenges curChallenge;

	public GameObject[] AllCheckpoints;

	/// <summary>
	/// Reset to 0 in Start; this class only reads it, comparing it with requiredCheckCounter to
	/// gate the clock, the finish line and the results.
	/// </summary>
	public int checkCounter;

	private int requiredCheckCounter;

	/// <summary>
	/// Seconds allowed. Readouts show levelTimer - curTime, and the mission times out once curTime
	/// is greater than this value.
	/// </summary>
	public int levelTimer;

	/// <summary>
	/// Starts at -4, so the allowance effectively begins four seconds after the clock starts. For
	/// TIME_TRIAL it only advances between collecting every checkpoint and crossing the finish.
	/// </summary>
	private float curTime;

	public int brokenObjectsNum;

	public BreakableTags curTag;

	/// <summary>
	/// While this is set, Update returns early and neither the countdown nor curTime moves. A
	/// destroyed LoadingTips compares equal to null in Unity, which releases Update.
	/// </summary>
	private LoadingTips loading;

	/// <summary>
	/// Makes StartCountDown run only once, either in Start or on the first Update after loading
	/// clears.
	/// </summary>
	private bool countDownStarted;

	/// <summary>
	/// Set when the player enters the finish trigger; it stops the TIME_TRIAL clock so the delayed
	/// result uses the crossing time.
	/// </summary>
	private bool timeTrialEnded;

	private bool timedOut;

	/// <summary>
	/// Name of curTag. It is compared with the literal strings "Fence", "LampPost", "Crate" and
	/// "Barrel", which must match the enum names.
	/// </summary>
	private string breakableObjTag = string.Empty;

	/// <summary>
	/// The win test uses &gt;=, so overshooting the target still counts.
	/// </summary>
	public int numOfObjectsToBreak = 10;

	/// <summary>
	/// Also stops the secondary timer readout from updating once the target is met.
	/// </summary>
	private bool winBreakObjectsBool;

	/// <summary>
	/// Records whether the car's speed on entry reached the target; DecideSpeedCapture reads it two
	/// seconds later.
	/// </summary>
	private bool speedCaptureWon;

	/// <summary>
	/// Compared with GameManager's car speed using &gt;=, and shown as the speed readout's value.
	/// </summary>
	public int speedTarget = 150;

	private void OnEnable()
	{
		// While this flag is true, PortalManager skips its portal updates.
		RALVENIXGameConstants.isPlayingMission = true;
		if (UIManager.ui != null)
		{
			UIManager.ui.ShowTimer(false);
		}
		RALVENIXGameConstants.levelStartTime = DateTime.Now;
	}

	private void OnDisable()
	{
		RALVENIXGameConstants.isPlayingMission = false;
		MonoBehaviour.print("portal active timer : " + RALVENIXGameConstants.PortalActiveTimer);
		// Hides this level's portal until PortalActiveTimer seconds from now; for example,
		// disabling at Time.time 100 with a timer of 30 gives 130. thisLevelNumber must be 1 to 50
		// to fit the array.
		PortalManager.instance.portalShowtimer[thisLevelNumber - 1] = Time.time + RALVENIXGameConstants.PortalActiveTimer;
	}

	private void OnDestroy()
	{
		UIManager.ui.SecondarTimerShow(false);
	}

	private void Start()
	{
		if (thisLevelNumber == 1)
		{
			GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Confident_Newbie);
		}
		MonoBehaviour.print("new level loaded");
		winBreakObjectsBool = false;
		RALVENIXGameConstants.levelWon = false;
		// Uses GameManager's car, overwriting any value set in the inspector.
		playerCar = GameManager.gameManager.myCar.gameObject;
		RALVENIXGameConstants.startLevelNo = thisLevelNumber;
		playerCar.transform.position = startPos.position;
		playerCar.transform.rotation = startPos.rotation;
		// Zeroes the velocities so the car carries no motion into the new start position.
		playerCar.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
		playerCar.transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		if (UnityEngine.Object.FindObjectOfType<RCC_Camera>())
		{
			UnityEngine.Object.FindObjectOfType<RCC_Camera>().SetPlayerCar(playerCar);
		}
		// The car can still fall on Y but cannot move sideways until EnablePlayer clears the
		// constraints after three seconds.
		GameManager.gameManager.myCarRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		// These counters are static and shared, so they are cleared here to keep counts from an
		// earlier mission.
		RALVENIXGameConstants.numOfFencesBroken = 0;
		RALVENIXGameConstants.numOfLampPostsBroken = 0;
		RALVENIXGameConstants.numOfCratesBroken = 0;
		RALVENIXGameConstants.numOfBarrelsBroken = 0;
		UIManager.ui.DismissStartMission();
		// No earlier mission's failure reason is left for this one's failed screen.
		UIManager.ui.reasonToLose = string.Empty;
		// BREAK_OBJECTS keeps requiredCheckCounter at 0, so the checkpoint conditions count as
		// met from the start.
		if (curChallenge == AllChallenges.TIME_TRIAL || curChallenge == AllChallenges.SPEED_CAPTURE || curChallenge == AllChallenges.COLLECTOR || curChallenge == AllChallenges.STUNT)
		{
			requiredCheckCounter = AllCheckpoints.Length;
		}
		if (curChallenge == AllChallenges.TIME_TRIAL || curChallenge == AllChallenges.SPEED_CAPTURE || curChallenge == AllChallenges.COLLECTOR || curChallenge == AllChallenges.BREAK_OBJECTS)
		{
			UIManager.ui.shouldShowTimer = true;
		}
		if (curChallenge == AllChallenges.BREAK_OBJECTS)
		{
			// Puts every ActiveRigidbody prop back through ResetTransform so the breakable objects
			// can be broken again.
			ActiveRigidbody[] props = UnityEngine.Object.FindObjectsOfType<ActiveRigidbody>();
			for (int i = 0; i < props.Length; i++)
			{
				props[i].ResetTransform();
			}
		}
		UIManager.ui.ShowRestartButton(true);
		breakableObjTag = curTag.ToString();
		if (curChallenge == AllChallenges.TIME_TRIAL || curChallenge == AllChallenges.STUNT)
		{
			if (AllCheckpoints.Length > 0)
			{
				// Starts at index 1, so AllCheckpoints[0] keeps whatever state the scene gives it.
				for (int j = 1; j < AllCheckpoints.Length; j++)
				{
					AllCheckpoints[j].SetActive(true);
					AllCheckpoints[j].GetComponent<CheckTriggers>().SetTranslucentMaterial(true);
				}
			}
		}
		if (AllCheckpoints.Length > 0)
		{
			// The finish shows, but its collider stays off until EnableFinishLine sees every
			// checkpoint counted.
			GetComponent<Renderer>().enabled = true;
			GetComponent<BoxCollider>().enabled = false;
		}
		// With a loading screen present, the countdown is left to Update once loading clears;
		// otherwise it starts now.
		if (UnityEngine.Object.FindObjectOfType<LoadingTips>() != null)
		{
			loading = UnityEngine.Object.FindObjectOfType<LoadingTips>();
		}
		else if (!countDownStarted)
		{
			UIManager.ui.StartCountDown();
			countDownStarted = true;
		}
		checkCounter = 0;
		curTime = -4f;
		GetComponent<MeshRenderer>().enabled = true;
		// Invoked by name, so EnablePlayer must keep that name.
		Invoke("EnablePlayer", 3f);
		if (RALVENIXGameConstants.GameMode != "FreeDrive")
		{
			GAHelper.LogEventST("Start Level Missions-" + RALVENIXGameConstants.startLevelNo, "opening coin balance", ScoreManager.GetCoinBalance().ToString(), 1L);
		}
		else
		{
			GAHelper.LogEventST("Stunt city - Start Level Missions-" + RALVENIXGameConstants.startLevelNo, "opening coin balance", ScoreManager.GetCoinBalance().ToString(), 1L);
		}
	}

	private void EnablePlayer()
	{
		GameManager.gameManager.myCarRigidbody.constraints = RigidbodyConstraints.None;
	}

	private void Update()
	{
		// The secondary timer shows only while UIManager's timer runs and the challenge is
		// COLLECTOR or BREAK_OBJECTS.
		if (UIManager.ui.timerStarted)
		{
			if (curChallenge == AllChallenges.COLLECTOR || curChallenge == AllChallenges.BREAK_OBJECTS)
			{
				UIManager.ui.SecondarTimerShow(true);
			}
			else
			{
				UIManager.ui.SecondarTimerShow(false);
			}
		}
		else
		{
			UIManager.ui.SecondarTimerShow(false);
		}
		if (curChallenge == AllChallenges.STUNT)
		{
			UIManager.ui.ShowTimer(false);
		}
		if (loading != null)
		{
			return;
		}
		if (!countDownStarted)
		{
			UIManager.ui.StartCountDown();
			countDownStarted = true;
		}
		// For example, if the last checkpoint is collected when curTime is -4 and the finish is
		// crossed 30 s of frames later, curTime is 26 there. Every other challenge advances every
		// frame.
		if (curChallenge == AllChallenges.TIME_TRIAL && checkCounter == requiredCheckCounter && !timeTrialEnded)
		{
			curTime += Time.deltaTime;
		}
		else if (curChallenge != AllChallenges.TIME_TRIAL)
		{
			curTime += Time.deltaTime;
		}
		if ((curChallenge == AllChallenges.COLLECTOR || curChallenge == AllChallenges.BREAK_OBJECTS) && !winBreakObjectsBool)
		{
			// For example, levelTimer 60 and curTime 15.5 show 44.5.
			UIManager.ui.UpdateSecondaryTimer(levelTimer - curTime);
		}
		if ((curChallenge == AllChallenges.TIME_TRIAL && checkCounter == requiredCheckCounter) || curChallenge == AllChallenges.COLLECTOR)
		{
			UIManager.ui.UpdateTimer(levelTimer - curTime, "Time");
			// The time-out fails the mission once (timedOut) while the unload runs.
			if (levelTimer < curTime && !timedOut)
			{
				timedOut = true;
				UIManager.ui.ShowTimer(false);
				UIManager.ui.ShowRestartButton(false);
				UIManager.ui.reasonToLose = "Time out";
				UIManager.ui.ShowMissionFailedScreen();
				// Unloading this scene destroys the object, so OnDisable and OnDestroy run for it.
				UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
				LogLoseGAEvents("Time out");
			}
		}
		if (curChallenge == AllChallenges.SPEED_CAPTURE && checkCounter == requiredCheckCounter)
		{
			// Shows the target speed, not the car's current speed.
			UIManager.ui.UpdateTimer(speedTarget, "Speed");
		}
		if (curChallenge == AllChallenges.COLLECTOR)
		{
			UIManager.ui.UpdateTimer(checkCounter, "Collector : " + requiredCheckCounter);
		}
		UIManager.ui.gameOverObjectsBroken.SetActive(false);
		if (curChallenge == AllChallenges.BREAK_OBJECTS)
		{
			MonoBehaviour.print(breakableObjTag);
			// breakableObjTag comes from the enum, so exactly one of these four branches matches.
			if (breakableObjTag == "Fence")
			{
				UIManager.ui.UpdateTimer(RALVENIXGameConstants.numOfFencesBroken, "Break Fences : " + numOfObjectsToBreak);
			}
			else if (breakableObjTag == "LampPost")
			{
				UIManager.ui.UpdateTimer(RALVENIXGameConstants.numOfLampPostsBroken, "Break Lamps : " + numOfObjectsToBreak);
			}
			else if (breakableObjTag == "Crate")
			{
				UIManager.ui.UpdateTimer(RALVENIXGameConstants.numOfCratesBroken, "Break Crates : " + numOfObjectsToBreak);
			}
			else if (breakableObjTag == "Barrel")
			{
				UIManager.ui.UpdateTimer(RALVENIXGameConstants.numOfBarrelsBroken, "Break Barrels : " + numOfObjectsToBreak);
			}
			UpdateBrokenObjectOnGameOver();
			// Time out is tested before the counts, so reaching the target on the frame time runs
			// out still loses. Once winBreakObjectsBool is set, the time-out branch and the win
			// scheduling are skipped. The time-out fails the mission once (timedOut) and keeps the
			// wins shut until Restart unloads it.
			if (levelTimer < curTime && !winBreakObjectsBool)
			{
				if (!timedOut)
				{
					timedOut = true;
					UIManager.ui.ShowTimer(false);
					UIManager.ui.ShowRestartButton(false);
					UpdateBrokenObjectOnGameOver();
					UIManager.ui.ShowMissionFailedScreen();
					UIManager.ui.reasonToLose = "Time out";
					UIManager.ui.SecondarTimerShow(false);
					Invoke("Restart", 2f);
					LogLoseGAEvents("Time out");
					GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
				}
			}
			else if (RALVENIXGameConstants.numOfFencesBroken >= numOfObjectsToBreak && breakableObjTag == "Fence")
			{
				// Each branch schedules three calls two seconds out: WinBreakObjectWin hides the
				// timers and sets GAMEWIN, WinBreakObjects shows the reward screen, and Restart
				// unloads the scene.
				winBreakObjectsBool = true;
				Invoke("WinBreakObjectWin", 2f);
				UIManager.ui.ShowRestartButton(false);
				Invoke("WinBreakObjects", 2f);
				Invoke("Restart", 2f);
			}
			else if (RALVENIXGameConstants.numOfLampPostsBroken >= numOfObjectsToBreak && breakableObjTag == "LampPost")
			{
				winBreakObjectsBool = true;
				Invoke("WinBreakObjectWin", 2f);
				UIManager.ui.ShowRestartButton(false);
				Invoke("WinBreakObjects", 2f);
				Invoke("Restart", 2f);
			}
			else if (RALVENIXGameConstants.numOfCratesBroken >= numOfObjectsToBreak && breakableObjTag == "Crate")
			{
				winBreakObjectsBool = true;
				Invoke("WinBreakObjectWin", 2f);
				UIManager.ui.ShowRestartButton(false);
				Invoke("WinBreakObjects", 2f);
				Invoke("Restart", 2f);
			}
			else if (RALVENIXGameConstants.numOfBarrelsBroken >= numOfObjectsToBreak && breakableObjTag == "Barrel")
			{
				winBreakObjectsBool = true;
				MonoBehaviour.print("Complete barrel");
				Invoke("WinBreakObjectWin", 2f);
				UIManager.ui.ShowRestartButton(false);
				Invoke("WinBreakObjects", 2f);
				Invoke("Restart", 2f);
			}
		}
		// While the clock is still negative before the start, both readouts are written as 0 after
		// the other updates of this frame.
		if (curTime < 0f && curChallenge != AllChallenges.TIME_TRIAL)
		{
			UIManager.ui.UpdateTimer(0f, "Time");
			UIManager.ui.UpdateSecondaryTimer(0f);
		}
	}

	private void WinBreakObjectWin()
	{
		UIManager.ui.SecondarTimerShow(false);
		UIManager.ui.ShowTimer(false);
		GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMEWIN;
	}

	/// <summary>
	/// Passes the tag, that kind's broken count and the target to the game-over panel. It runs
	/// every BREAK_OBJECTS frame and again at time-out.
	/// </summary>
	public void UpdateBrokenObjectOnGameOver()
	{
		if (breakableObjTag == "Fence")
		{
			UIManager.ui.UpdateGameOverBrokenObjects(breakableObjTag, RALVENIXGameConstants.numOfFencesBroken, numOfObjectsToBreak);
		}
		else if (breakableObjTag == "LampPost")
		{
			UIManager.ui.UpdateGameOverBrokenObjects(breakableObjTag, RALVENIXGameConstants.numOfLampPostsBroken, numOfObjectsToBreak);
		}
		else if (breakableObjTag == "Crate")
		{
			UIManager.ui.UpdateGameOverBrokenObjects(breakableObjTag, RALVENIXGameConstants.numOfCratesBroken, numOfObjectsToBreak);
		}
		else if (breakableObjTag == "Barrel")
		{
			UIManager.ui.UpdateGameOverBrokenObjects(breakableObjTag, RALVENIXGameConstants.numOfBarrelsBroken, numOfObjectsToBreak);
		}
	}

	private void WinBreakObjects()
	{
		UIManager.ui.ShowRewardScreen();
	}

	/// <summary>
	/// Does nothing until checkCounter equals requiredCheckCounter. For BREAK_OBJECTS that count
	/// is 0, so the first call enables the finish.
	/// </summary>
	public void EnableFinishLine()
	{
		if (checkCounter == requiredCheckCounter)
		{
			GetComponent<BoxCollider>().enabled = true;
			GetComponent<MeshRenderer>().enabled = true;
		}
	}

	/// <summary>
	/// Unloads the scene this object belongs to; it is called by name through Invoke.
	/// </summary>
	public void Restart()
	{
		UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
	}

	private void OnTriggerEnter(Collider col)
	{
		// For every challenge but SPEED_CAPTURE, this block deactivates all EndLevel objects so
		// none can interfere during WinLevel's two-second wait. It also hides and disables the
		// finish and starts the coroutine by name. A COLLECTOR entry runs both this block and the
		// one at the end.
		if (col.tag == "Player" && curChallenge != AllChallenges.SPEED_CAPTURE)
		{
			RALVENIXGameConstants.levelWon = true;
			EndLevel[] failZones = UnityEngine.Object.FindObjectsOfType<EndLevel>();
			for (int i = 0; i < failZones.Length; i++)
			{
				failZones[i].gameObject.SetActive(false);
			}
			GetComponent<MeshRenderer>().enabled = false;
			GetComponent<BoxCollider>().enabled = false;
			StartCoroutine("WinLevel", col);
			timeTrialEnded = true;
		}
		if (curChallenge == AllChallenges.SPEED_CAPTURE && col.gameObject.tag == "Player")
		{
			UIManager.ui.ShowTimer(false);
			UIManager.ui.ShowRestartButton(false);
			// Speed is sampled on entry. Both outcomes defer the result by two seconds through
			// DecideSpeedCapture.
			if (GameManager.gameManager.myCar.speed >= speedTarget)
			{
				Invoke("DecideSpeedCapture", 2f);
				speedCaptureWon = true;
				RALVENIXGameConstants.levelWon = true;
				EndLevel[] failZones = UnityEngine.Object.FindObjectsOfType<EndLevel>();
				for (int j = 0; j < failZones.Length; j++)
				{
					failZones[j].gameObject.SetActive(false);
				}
				GetComponent<MeshRenderer>().enabled = false;
				GetComponent<BoxCollider>().enabled = false;
				timeTrialEnded = true;
			}
			else
			{
				Invoke("DecideSpeedCapture", 2f);
				speedCaptureWon = false;
			}
		}
		if (curChallenge == AllChallenges.COLLECTOR && col.gameObject.tag == "Player" && checkCounter == requiredCheckCounter)
		{
			UIManager.ui.ShowTimer(false);
			UIManager.ui.ShowRestartButton(false);
			UIManager.ui.SecondarTimerShow(false);
			// The comparison is >=, so arriving exactly when curTime equals levelTimer still wins.
			if (levelTimer >= curTime)
			{
				UIManager.ui.ShowRewardScreen();
				UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
				LogWinGAEvent();
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMEWIN;
			}
			else
			{
				UIManager.ui.ShowMissionFailedScreen();
				UIManager.ui.reasonToLose = "Time out";
				UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
				LogLoseGAEvents("Time out");
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
			}
		}
	}

	public void DecideSpeedCapture()
	{
		if (speedCaptureWon)
		{
			UIManager.ui.ShowRewardScreen();
			UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
			LogWinGAEvent();
			GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMEWIN;
		}
		else
		{
			UIManager.ui.reasonToLose = "Less speed";
			UIManager.ui.ShowMissionFailedScreen();
			UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
			LogLoseGAEvents("Speed capture");
			GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
		}
	}

	private IEnumerator WinLevel(Collider col)
	{
		// Achievements for levels 1, 3 and 11 unlock after this wait, before the challenge result
		// is checked.
		yield return new WaitForSeconds(2f);
		if (thisLevelNumber == 1)
		{
			GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Skilled_Novice);
		}
		if (thisLevelNumber == 3)
		{
			GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Ramp_Lover);
		}
		if (thisLevelNumber == 11)
		{
			MonoBehaviour.print("ach mission 11");
			GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Speed_Hero);
		}
		if (curChallenge == AllChallenges.STUNT && col.gameObject.tag == "Player")
		{
			UIManager.ui.ShowRestartButton(false);
			GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMEWIN;
			UIManager.ui.ShowRewardScreen();
			UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
			LogWinGAEvent();
		}
		if (curChallenge == AllChallenges.TIME_TRIAL && col.gameObject.tag == "Player" && checkCounter == requiredCheckCounter)
		{
			UIManager.ui.ShowTimer(false);
			UIManager.ui.ShowRestartButton(false);
			// curTime stopped when timeTrialEnded was set, so this judges the crossing time. For
			// example, levelTimer 45 and a crossing at 44.8 win despite the wait.
			if (levelTimer >= curTime)
			{
				UIManager.ui.ShowRewardScreen();
				UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
				LogWinGAEvent();
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMEWIN;
			}
			else
			{
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
				UIManager.ui.reasonToLose = "Time out";
				UIManager.ui.ShowMissionFailedScreen();
				UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
				LogLoseGAEvents("Time out");
			}
		}
		if (curChallenge == AllChallenges.SPEED_CAPTURE && col.gameObject.tag == "Player")
		{
			UIManager.ui.ShowTimer(false);
			UIManager.ui.ShowRestartButton(false);
			if (GameManager.gameManager.myCar.speed >= speedTarget)
			{
				UIManager.ui.ShowRewardScreen();
				UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
				LogWinGAEvent();
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMEWIN;
			}
			else
			{
				UIManager.ui.reasonToLose = "Less speed";
				UIManager.ui.ShowMissionFailedScreen();
				UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(base.gameObject.scene);
				LogLoseGAEvents("Speed capture");
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
			}
		}
	}

	private void LogWinGAEvent()
	{
	}

	/// <summary>
	/// Sends three events under the category "Lose level mission" plus the level number: the
	/// restart count, the CurrentCar preference and the reason.
	/// </summary>
	private void LogLoseGAEvents(string reason)
	{
		GAHelper.LogEventST("Lose level mission" + RALVENIXGameConstants.startLevelNo, "attempt", RALVENIXGameConstants.numberOfRestarts.ToString(), 1L);
		GAHelper.LogEventST("Lose level mission" + RALVENIXGameConstants.startLevelNo, "car used", PlayerPrefs.GetString("CurrentCar"), 1L);
		GAHelper.LogEventST("Lose level mission" + RALVENIXGameConstants.startLevelNo, "reason to lose", reason, 1L);
	}
}
