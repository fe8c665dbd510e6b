using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The level's on-screen UI: mission timers and countdown, the mission prompt and end screens,
/// parking notices, damage, the driving controls layout, ad panels and pause.
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager ui;

	// Set while a screen opened by the back key (pause, level end) is up; the back key then closes
	// it instead of pausing again.
	public static bool IsEscapePause;

	[Header("Mission timers")]
	public GameObject timerPanel;
	public Text timerLabel;
	public Text timerText;
	public GameObject secondaryTimerPanel;
	public Text secondaryTimerText;
	public Text countDownText;
	public bool shouldShowTimer;
	public bool timerStarted;

	[Header("Mission prompt and end screens")]
	public GameObject startMissionPanel;
	public Text startMissionTitle;
	public Text startMissionNumber;
	public GameObject restartButton;
	public GameObject missionFailedScreen;
	public Text reasonToLoseText;
	public GameObject rewardScreen;
	public Text rewardTextMissionComplete;
	public GameObject gameOverObjectsBroken;
	public Text brokenObjectsText;
	public GameObject crashedObj;
	public bool bGameWon;

	[Header("Parking and driving")]
	public Text goodText;
	public Image instructorFace;
	public Sprite happyFace;
	public Button camButton2;
	public GameObject rccCanvas;
	public GameObject onScreenUIPanel;
	public GameObject blinkersNotification;
	public Text damageText;
	public GameObject steeringControls;
	public GameObject buttonControls;
	public GameObject steeringControlsFlipped;
	public GameObject buttonControlsFlipped;
	public bool engineStarted;

	[Header("Ads")]
	public GameObject rewardedAdPanel;
	public GameObject adTimer;
	public Button[] adButtons;

	string reason;

	// Shown on the mission failed screen; callers may set it just after showing the screen.
	public string reasonToLose
	{
		get { return reason; }
		set
		{
			reason = value;
			reasonToLoseText.text = value;
		}
	}

	void Awake()
	{
		ui = this;
		IsEscapePause = false;
	}

	void OnEnable()
	{
		HUDManager.hudElementsShowEvent += StartEngine;
	}

	void OnDisable()
	{
		HUDManager.hudElementsShowEvent -= StartEngine;
	}

	// The engine runs once the intro camera hands the car to the player.
	void StartEngine()
	{
		engineStarted = true;
	}

	public void ShowTimer(bool show)
	{
		timerPanel.SetActive(show);
	}

	public void SecondarTimerShow(bool show)
	{
		secondaryTimerPanel.SetActive(show);
	}

	/// <summary>
	/// Shows a value under its label: seconds left, a speed or a count.
	/// </summary>
	public void UpdateTimer(float value, string label)
	{
		timerLabel.text = label;
		timerText.text = ((int)value).ToString();
	}

	public void UpdateSecondaryTimer(float value)
	{
		secondaryTimerText.text = ((int)value).ToString();
	}

	/// <summary>
	/// Counts 3-2-1, one second each, then starts the timer, shown when the mission asked for it.
	/// </summary>
	public void StartCountDown()
	{
		StopCoroutine("CountDown");
		StartCoroutine("CountDown");
	}

	IEnumerator CountDown()
	{
		timerStarted = false;
		countDownText.gameObject.SetActive(true);
		for (int i = 3; i > 0; i--)
		{
			countDownText.text = i.ToString();
			yield return new WaitForSeconds(1f);
		}
		countDownText.gameObject.SetActive(false);
		timerStarted = true;
		ShowTimer(shouldShowTimer);
	}

	public void ShowStartMission(string title, int levelNum)
	{
		startMissionTitle.text = title;
		startMissionNumber.text = levelNum.ToString();
		startMissionPanel.SetActive(true);
	}

	public void DismissStartMission()
	{
		startMissionPanel.SetActive(false);
	}

	// The prompt's start button: the portal has set MissionName; the mission's LevelManager then
	// closes the prompt and runs the mission on top of the world.
	public void StartMission()
	{
		SceneManager.LoadScene(RALVENIXGameConstants.MissionName, LoadSceneMode.Additive);
	}

	public void ShowRestartButton(bool show)
	{
		restartButton.SetActive(show);
	}

	public void ShowMissionFailedScreen()
	{
		bGameWon = false;
		EndMissionTimer();
		reasonToLoseText.text = reason;
		missionFailedScreen.SetActive(true);
	}

	public void ShowRewardScreen()
	{
		bGameWon = true;
		EndMissionTimer();
		rewardScreen.SetActive(true);
	}

	// A finished mission leaves no timer for the next countdown.
	void EndMissionTimer()
	{
		shouldShowTimer = false;
		timerStarted = false;
	}

	// The end screens' close buttons: the player drives on in the world.
	public void CloseRewardScreen()
	{
		rewardScreen.SetActive(false);
		GameManager.gameManager.currentGameState = GameManager.AllGameStates.INGAME;
	}

	public void CloseMissionFailedScreen()
	{
		missionFailedScreen.SetActive(false);
		GameManager.gameManager.currentGameState = GameManager.AllGameStates.INGAME;
	}

	/// <summary>
	/// Fills the broken-objects line of the failed screen; LevelManager hides it again every frame
	/// unless the mission is to break objects.
	/// </summary>
	public void UpdateGameOverBrokenObjects(string tag, int broken, int target)
	{
		brokenObjectsText.text = tag + " : " + broken + " / " + target;
		gameOverObjectsBroken.SetActive(true);
	}

	/// <summary>
	/// The camera button: switches between the reverse and the behind view.
	/// </summary>
	public void NormalCam()
	{
		Camera.main.GetComponent<CarCameras>().NormalCam();
	}

	public void HideGoodText()
	{
		goodText.gameObject.SetActive(false);
	}

	public void ShowBlinkersNotification()
	{
		blinkersNotification.SetActive(true);
	}

	public void UpdateDamage()
	{
		damageText.text = GameManager.gameManager.currentDamage.ToString();
	}

	/// <summary>
	/// Shows the chosen driving controls (0 steering wheel, 1 buttons) on the chosen side.
	/// </summary>
	public void UpdateDrive()
	{
		bool steering = RALVENIXGameConstants.CurrentControl == 0;
		bool flipped = RALVENIXGameConstants.ControlsFlipped;
		steeringControls.SetActive(steering && !flipped);
		buttonControls.SetActive(!steering && !flipped);
		steeringControlsFlipped.SetActive(steering && flipped);
		buttonControlsFlipped.SetActive(!steering && flipped);
	}

	public void Accelerator(float value)
	{
		GameManager.gameManager.myCar.gasInput = value;
	}

	public void Brake(float value)
	{
		GameManager.gameManager.myCar.brakeInput = value;
	}

	public void ShowHideRewardedAdPanel(bool show)
	{
		rewardedAdPanel.SetActive(show);
	}

	/// <summary>
	/// The rewarded-ad panel's button: a video for ad-free time (RALVENIXAdHelper's reward).
	/// </summary>
	public void WatchAdFreeVideo()
	{
		RALVENIXGameConstants.isShowingAdForNoAds = true;
		ShowHideRewardedAdPanel(false);
		RALVENIXAdHelper.ShowRewardedVideo();
	}

	/// <summary>
	/// The reward screen's video button: RALVENIXAdHelper's reward adds the second half of the bonus.
	/// </summary>
	public void WatchDoubleCoinsVideo()
	{
		RALVENIXGameConstants.isDoubleCoin = true;
		RALVENIXAdHelper.ShowRewardedVideo();
	}

	public void ShowAdTimer()
	{
		adTimer.SetActive(true);
	}

	public void DisableAdButtons()
	{
		foreach (Button button in adButtons)
		{
			button.interactable = false;
		}
	}

	/// <summary>
	/// Leaves the lost level for the level select of the current mode.
	/// </summary>
	public void LevelLoseLevelSelect()
	{
		Time.timeScale = 1f;
		RALVENIXAdHelper.CheckForInterstitial();
		RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
		string mode = RALVENIXGameConstants.GameMode;
		SceneManager.LoadScene(mode.StartsWith("Chapter") ? "LevelSelect_Chapter_" + mode.Substring(7) : mode == "License" ? "LevelSelectLicenseTest" : mode == "Academy" ? "LevelSelect" : "LevelSelectFreeDrive");
	}

	/// <summary>
	/// Opens the pause menu, the additive "Pause" scene; its Resume brings back the on-screen UI and
	/// the audio listener.
	/// </summary>
	public void _Pause()
	{
		onScreenUIPanel.SetActive(false);
		AudioManager.aud.GetComponent<AudioListener>().enabled = false;
		SceneManager.LoadScene("Pause", LoadSceneMode.Additive);
	}
}
