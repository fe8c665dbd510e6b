using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

/// <summary>
/// Pause menu that lives in its own additively loaded "Pause" scene; while it exists it holds the
/// game frozen and keeps the gamePaused flag set until it is destroyed.
/// </summary>
public class Pause : MonoBehaviour
{
	public static Pause pause = null;

	public static bool inPause;
	public bool OnClickedLevelHome = false;
	bool OnClickedGarageBtn = false;
	public Sprite audioMuteButton;
	public Sprite audioOnButton;
	[Header("Gameobjects")]
	public GameObject reallyWantToQuitPanel;
	public GameObject reallyWantToRestartPanel;
	public GameObject pausePanel;
	public GameObject lhcSelectBtn;
	public GameObject lhcSelectedBtn;
	public GameObject rhcSelectBtn;
	public GameObject rhcSelectedBtn;
	public GameObject carUnlockBlip;
	public GameObject freeDrivePanel;
	public GameObject levelsPanel;
	[Header("UI")]
	public Text areYouSureQuitText;
	public Slider sfxSlider;
	public Slider musicSlider;
	public Text sfxValueText;
	public Text musicValueText;
	public Slider sensitivitySlider;
	public Button musicButton;
	public Button sfxButton;
	public Image carOnGarageBtn;
	[Header ("Alternate Pause Menu ------------" )]
	public Toggle flipControlsToggle;
	public Button steeringControlButton;
	public Button buttonControlButton;
	public Sprite leftHandSteering;
	public Sprite rightHandSteering;
	public Sprite leftHandControlSelect;
	public Sprite rightHandControlSelect;
	public GameObject gameManagerObject;
	public Slider steeringSensitivitySlider;
	public Image buttonControlsImage;
	public Image steeringCongrolImage;
	public Image tiltCongrolImage;

	public Sprite leftButton;
	public Sprite rightButton;
	public Sprite leftSteering;
	public Sprite rightSteering;

	public string[] quitTextOptions = new string[] { string.Empty, string.Empty };

	void Awake()
	{
		// Static handle to the current menu; each new load of the Pause scene overwrites it.
		pause = this;
		steeringSensitivitySlider.value = RALVENIXGameConstants.steeringSensitivity;
		if(RALVENIXGameConstants.GameMode == "FreeDrive")
		{
			freeDrivePanel.SetActive(true);
			levelsPanel.SetActive(false);
		}
		else
		{
			freeDrivePanel.SetActive(false);
			levelsPanel.SetActive(true);
		}

		// Cleared again only in OnDestroy, so the flag stays true for as long as this scene is
		// loaded.
		RALVENIXGameConstants.gamePaused = true;
		sfxSlider.value = RALVENIXGameConstants.sfx;
		musicSlider.value = RALVENIXGameConstants.music;

		// With no saved MUSIC_STATE both buttons show the "on" sprite, and SFX_STATE is not read
		// at all, so it only takes effect once a music state has been saved.
		if(!PlayerPrefs.HasKey("MUSIC_STATE"))
		{
			musicButton.image.sprite = audioOnButton;
			sfxButton.image.sprite = audioOnButton;		
		}
		else
		{
			if(PlayerPrefs.GetInt("MUSIC_STATE") == 0)
			{
				musicButton.image.sprite = audioMuteButton;
			}
			else
			{
				musicButton.image.sprite = audioOnButton;
			}
			
			
			if(PlayerPrefs.GetInt("SFX_STATE") == 0)
			{
				sfxButton.image.sprite =  audioMuteButton;
			}
			else
			{
				sfxButton.image.sprite =  audioOnButton;
			}
		}






		// The game manager's own audio source is switched off here, and none of the methods below
		// turn it back on.
		GameManager.gameManager.GetComponent<AudioSource>().enabled = false;
		inPause = true;
		pausePanel.SetActive(true);
		// Tilt sensitivity is stored per car under "sensitivity" plus the current car name,
		// defaulting to 3; the cast drops any fraction, so 3.7 becomes 3.
		RALVENIXGameConstants.tiltSensitivity = (int)PlayerPrefs.GetFloat ("sensitivity" + PlayerPrefs.GetString("CurrentCar"), 3f);
		sensitivitySlider.GetComponent<Slider>().value = RALVENIXGameConstants.tiltSensitivity;
		
		
		if (FindObjectOfType< Cars >() != null && FindObjectOfType< Cars >().PoliceSiren != null) {
			FindObjectOfType< Cars >().PoliceSiren.Stop();
		}
		if(RALVENIXGameConstants.isRightHandDrivingSelected){
			flipControlsToggle.isOn = true;	
		} else{
			flipControlsToggle.isOn = false;
		}
		
		
		// CurrentControl 0 means steering and 1 means buttons; for any other value both buttons
		// keep their scene state.
		if (RALVENIXGameConstants.CurrentControl == 0) {
			steeringControlButton.interactable = false;
			steeringControlButton.GetComponentInChildren<Text>().text = "SELECTED";
			buttonControlButton.interactable = true;
			buttonControlButton.GetComponentInChildren<Text>().text = "SELECT";
		} else if (RALVENIXGameConstants.CurrentControl == 1) {
			steeringControlButton.interactable = true;	
			steeringControlButton.GetComponentInChildren<Text>().text = "SELECT";
			buttonControlButton.interactable = false;
			buttonControlButton.GetComponentInChildren<Text>().text = "SELECTED";
		}
		// Range with int arguments excludes the upper bound, so this picks resource "1", "2" or
		// "3".
		carOnGarageBtn.sprite = GetSpriteFromResources (UnityEngine.Random.Range (1, 4).ToString());
	}
	
	public void SetSteeringSensitivity() {
		RALVENIXGameConstants.steeringSensitivity = (int)steeringSensitivitySlider.value;
	}
	/// <summary>
	/// num 1 selects right-hand driving, and any other value selects left-hand; only num 2 also
	/// sets ControlsFlipped, so num 1 sets right-hand without flipping.
	/// </summary>
	public void SelectControl(int num){
		if (num == 1) {
			lhcSelectBtn.SetActive (true);
			lhcSelectedBtn.SetActive (false);
			rhcSelectBtn.SetActive (false);
			rhcSelectedBtn.SetActive (true);
			RALVENIXGameConstants.isRightHandDrivingSelected = true;
		} else {
			lhcSelectBtn.SetActive (false);
			lhcSelectedBtn.SetActive (true);
			rhcSelectBtn.SetActive (true);
			rhcSelectedBtn.SetActive (false);
			RALVENIXGameConstants.isRightHandDrivingSelected = false;
		}

		if (num == 2)
		{
			RALVENIXGameConstants.ControlsFlipped = true;
		}
		else
		{
			RALVENIXGameConstants.ControlsFlipped = false;
		}	

		if (UIManager.ui != null)
			UIManager.ui.UpdateDrive();
	}
	
	
	public void ChangeSensitivity()
	{
        RALVENIXGameConstants.tiltSensitivity = (int)sensitivitySlider.GetComponent<Slider>().value;
        // Saved under the same per-car key that Awake reads, so each car remembers its own value.
        PlayerPrefs.SetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), RALVENIXGameConstants.tiltSensitivity);
        PlayerPrefs.Save();
        GAHelper.LogEvent("Steering Sensitivity","Pause Screen");
		
	}
	
	void OnDestroy()
	{
		RALVENIXGameConstants.gamePaused = false;
	}
	
	/// <summary>
	/// Undoes the freeze by restoring timeScale, then unloads this scene; OnDestroy then clears
	/// gamePaused.
	/// </summary>
	public void Resume()
	{
		AudioManager.aud.GetComponent<AudioListener>().enabled = true;
		GAHelper.LogEventST("pause_screen","tapped", "resume", 1);
		// This must happen before the unload, because Update forces timeScale to 0 every frame
		// while the scene is alive.
		Time.timeScale = 1.0f;
		UIManager.ui.onScreenUIPanel.SetActive(true);
		inPause = false;
		if (FindObjectOfType< Cars >() != null && FindObjectOfType< Cars >().PoliceSiren != null) {
			FindObjectOfType< Cars >().PoliceSiren.Play();
		}
        // A banner is shown again only when IsInGameBannerOn is exactly 1, with a different unit
        // ID for phones and tablets.
        if (RALVENIXGameConstants.IsInGameBannerOn == 1)
        {
            if (DeviceSize.isPhone())
            {
                MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubBannerPhoneID, true);
            }
            else
            {
                MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubBannerTabID, true);
            }

        }

		print("unloading pause");

		
		SceneManager.UnloadScene("Pause");

		if(UIManager.IsEscapePause)
			UIManager.IsEscapePause = false;

	}

	/// <summary>
	/// Unlike LevelSelect, the pause panel stays visible behind the confirmation panel.
	/// </summary>
	public void Home()
	{
		reallyWantToQuitPanel.SetActive(true);
		print("here");
		OnClickedLevelHome = true;
	}
	
	public void LevelSelect()
	{
		pausePanel.SetActive(false);
		reallyWantToQuitPanel.SetActive(true);
	}
	
	/// <summary>
	/// Shared confirm handler for the quit panel. Home takes priority over Garage, and if neither
	/// flag is set it falls through to level select for the current mode.
	/// </summary>
	public void Yes()
	{
		AudioManager.aud.GetComponent<AudioListener>().enabled = true;
		// Time is restored before loading a scene, so the next scene does not start frozen.
		Time.timeScale = 1.0f;
		RALVENIXAdHelper.CheckForInterstitial();
		if(OnClickedLevelHome)
		{

			OnClickedLevelHome = false;
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
			GAHelper.LogEventST("pause_screen","tapped", "home", 1);

		}	
		else if(OnClickedGarageBtn)
		{
			OnClickedGarageBtn = false;
			RALVENIXGameConstants.GarageFromPauseScreen = true;
			GAHelper.LogEventST("pause_screen","tapped", "garage", 1);
			SceneManager.LoadScene("Garage");
		}			
		else
		{		
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			GAHelper.LogEvent("Level Select","Tapped");
			GAHelper.LogEventST("pause_screen","tapped", "level select", 1);
			// Only modes "Chapter1" to "Chapter10" map to a chapter level-select scene; any other
			// unmatched mode goes to ChapterSelect.
			for (int i = 1; i < 11; i++)
			{
				if(RALVENIXGameConstants.GameMode == "Chapter" + i)
				{
					SceneManager.LoadScene("LevelSelect_Chapter_" + i);
					return;
				}
			}
	        if (RALVENIXGameConstants.GameMode == "License")
	        {
	            SceneManager.LoadScene("LevelSelectLicenseTest");
	        }
			else if (RALVENIXGameConstants.GameMode == "Academy")
			{
				
					SceneManager.LoadScene("LevelSelect");	
			}
				else
				{
					SceneManager.LoadScene("ChapterSelect");
				}
			
		}

	}
	
	IEnumerator LoadGarage () 
	{
		yield return new WaitForSeconds (0.1f);
		SceneManager.LoadScene("Garage");
	}

	public void No()
	{
		pausePanel.SetActive(true);
		reallyWantToQuitPanel.SetActive(false);
		OnClickedLevelHome = false;
		OnClickedGarageBtn = false;
		if(GameManager.gameManager.isFreeMode)
		{
			pausePanel.SetActive(true);
		}
		else
		{
			pausePanel.SetActive(true);
		}
	}
	
	public void Restart()
	{
		pausePanel.SetActive(false);
		reallyWantToRestartPanel.SetActive(true);
	}
	
	public void RestartYes()
	{
		AudioManager.aud.GetComponent<AudioListener>().enabled = true;
		GAHelper.LogEventST("pause_screen","tapped", "replay", 1);
		GAHelper.LogEventST("Replay level mission-" + RALVENIXGameConstants.startLevelNo, "replay Source", "Pause", 1);
		if (RALVENIXGameConstants.GameMode == "FreeDrive"){
			GAHelper.LogEventST("Replay level mission-" + RALVENIXGameConstants.startLevelNo, "Source", "Stunt city", 1);
		GAHelper.LogEventST("stunt city replay" + RALVENIXGameConstants.startLevelNo, "Source", "pause", 1);
		}else{
		GAHelper.LogEventST("Replay level mission-" + RALVENIXGameConstants.startLevelNo, "Source", "Missions", 1);
		}
		// A car with zero or less fuel never restarts; the fuel scene is layered on top and the
		// pause stays in place.
		if (DateMaster.instance.GetFuelByName (PlayerPrefs.GetString ("CurrentCar")) <= 0) {
			print ("not enough fuel!!!!");
			GAHelper.LogEventST("Out of fuel ", "Current level played", RALVENIXGameConstants.startLevelNo.ToString(), 1);
			SceneManager.LoadScene ("NotEnoughFuel", LoadSceneMode.Additive);
			return;
		}
		// The extra true argument is used here only after the check has passed, so it runs at most
		// once per successful restart.
		DateMaster.instance.GetFuelByName (PlayerPrefs.GetString ("CurrentCar"), true);
		GAHelper.LogEventST("Start Level Missions-" + RALVENIXGameConstants.startLevelNo, "source", "replay_pause", 1);

		RALVENIXGameConstants.levelStartSource = "Pause";
			
		if(RALVENIXGameConstants.GameMode != "FreeDrive")
		{
			RestartLevel(GameManager.gameManager.thisLevelNumber);
		GAHelper.LogTiming("Free Drive End Level", RALVENIXGameConstants.GetLevelDuration(), "Time", "1");
			GAHelper.LogEventST("pause_screen", "Goto", "replay", 1);
		}
		else
		{	
			GAHelper.LogEventST("Free Drive End","source", "pause", 1);
			SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
			LevelDataManager.instance.RestartFreeDrive();
			Resume();
		}
	}
	
	/// <summary>
	/// Reloads the additive mission scene and then resumes, which unloads this pause scene.
	/// </summary>
	public void RestartLevel(int levelNum)
	{
		RALVENIXAdHelper.CheckForInterstitial();
		RALVENIXGameConstants.numberOfRestarts ++;
		RALVENIXGameConstants.restartedLevel = true;	
		RALVENIXGameConstants.DirectLevel_FromCarUnlock = "Level_" + RALVENIXGameConstants.ChapterName() + "_" + levelNum;
			
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		Time.timeScale = 1.0f;
		GameManager.gameManager.currentGameState = GameManager.AllGameStates.INGAME;
		print("Mission name : " + RALVENIXGameConstants.MissionName);
		if(FindObjectOfType<LevelManager>() != null){
			// The unload is asynchronous, so the additive load just below can run before it
			// finishes.
			SceneManager.UnloadSceneAsync(RALVENIXGameConstants.MissionName);
		
		}
		
		
		SceneManager.LoadScene(RALVENIXGameConstants.MissionName, LoadSceneMode.Additive);
			
		Resume ();
	}

	/// <summary>
	/// Loads the base city scene, then adds "Level_&lt;chapter&gt;_&lt;level&gt;"; for example
	/// "Chapter3" with level 5 gives "Level_3_5". Level 0 adds nothing.
	/// </summary>
	IEnumerator StartSceneCo (int levelNum)
	{
		yield return new WaitForSeconds (0.1f);
		print("restarting");
		SceneManager.LoadScene("London_City1_Day");
		for (int i = 1; i < 11; i++)
		{
			if(RALVENIXGameConstants.GameMode == "Chapter" + i && levelNum != 0)
			{
				SceneManager.LoadScene("Level_" + i + "_" + levelNum, LoadSceneMode.Additive);
			}
		}
	}
	
	public void RestartNo()
	{
		pausePanel.SetActive(true);
		reallyWantToRestartPanel.SetActive(false);
		if(GameManager.gameManager.isFreeMode)
		{
			pausePanel.SetActive(true);
		}
		else
		{
			pausePanel.SetActive(true);
		}
	}
	

	


	public void OpenSettings(){
		GAHelper.LogEventST("pause_screen","tapped", "settings", 1);
		Application.LoadLevelAdditive("Settings");
		UIManager.ui.onScreenUIPanel.SetActive(false);
		// Time is restored only if the Pause scene was actually loaded and is being unloaded.
		if (GetLoadedSceneByName ("Pause")) {
			SceneManager.UnloadScene ("Pause");	
			Time.timeScale = 1.0f;
		}

	}

	/// <summary>
	/// Checks only loaded scenes, by exact name match.
	/// </summary>
	public bool GetLoadedSceneByName(string name)
	{
		for (int i = 0; i<SceneManager.sceneCount; i++) 
		{
			if (SceneManager.GetSceneAt (i).name == name)
				return true;
		}
		return false;
	}
	
	void Update()
	{
		// Runs every frame, so anything that sets timeScale elsewhere is overridden while this
		// menu exists.
		Time.timeScale = 0f;
		if (RALVENIXGameConstants.CarUnlockBlip) {
			carUnlockBlip.SetActive (true);
		} else {
			carUnlockBlip.SetActive (false);
		}

		// Escape first closes an open confirmation; otherwise it resumes, but only for a pause
		// started by Escape and not while the fuel scene is showing.
		if(Input.GetKeyDown(KeyCode.Escape))
		{

			if(reallyWantToQuitPanel.activeSelf || reallyWantToRestartPanel.activeSelf)
			{
				reallyWantToQuitPanel.SetActive(false);
				reallyWantToRestartPanel.SetActive(false);
				if(GameManager.gameManager.isFreeMode)
				{
					pausePanel.SetActive(true);
				}
				else
				{
					pausePanel.SetActive(true);
				}
			}
			else if(UIManager.IsEscapePause && !RALVENIXGameConstants.isNotEnoughFuelShowing)
			{
			    UIManager.IsEscapePause = false;
				Resume();				
			}
		}
		

	}

	public void UpdateSFX()
	{
		RALVENIXGameConstants.sfx = sfxSlider.value;
		ControlSFX[] cs = FindObjectsOfType<ControlSFX>();
		if(cs.Length > 0)
		{
			for(int i = 0; i < cs.Length; i++)
			{
				cs[i].UpdateVolume();
			}
		}
	}
	
	public void UpdateMusic()
	{
		RALVENIXGameConstants.music = musicSlider.value;
		ControlMusic[] cs = FindObjectsOfType<ControlMusic>();
		if(cs.Length > 0)
		{
			for(int i = 0; i < cs.Length; i++)
			{
				cs[i].UpdateVolume();
			}
		}
	}
	
	public void toggleMusic()
	{
		// MUSIC_STATE 0 counts as muted, and a missing key also reads as 0, so the first tap turns
		// music on.
		if(PlayerPrefs.GetInt("MUSIC_STATE") == 0)
		{
			GAHelper.LogEvent("Music - Off","Tapped");
			PlayerPrefs.SetInt("MUSIC_STATE",1);
			PlayerPrefs.Save();
			musicButton.image.sprite = audioOnButton;
		}
		else
		{
			musicButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent("Music - On","Tapped");
			PlayerPrefs.SetInt("MUSIC_STATE",0);
			PlayerPrefs.Save();
		}

		ControlMusic[] cs = FindObjectsOfType<ControlMusic>();
		if(cs.Length > 0)
		{
			for(int i = 0; i < cs.Length; i++)
			{
				cs[i].UpdateVolume();
			}
		}
	}
	
	public void toggleSFX()
	{
		// SFX_STATE works the same way: 0 or a missing key means off.
		if(PlayerPrefs.GetInt("SFX_STATE") == 0)
		{
			GAHelper.LogEvent("SFX - On","Tapped");
			PlayerPrefs.SetInt("SFX_STATE",1);
			PlayerPrefs.Save();
			sfxButton.image.sprite = audioOnButton;
		}
		else
		{
			sfxButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent("SFX - Off","Tapped");
			PlayerPrefs.SetInt("SFX_STATE",0);
			PlayerPrefs.Save();
		}
		
		ControlSFX[] cs = FindObjectsOfType<ControlSFX>();
		if(cs.Length > 0)
		{
			for(int i = 0; i < cs.Length; i++)
			{
				cs[i].UpdateVolume();
			}
		}
	}
	
	public void GarageBtn()
	{
		pausePanel.SetActive(false);
		reallyWantToQuitPanel.SetActive(true);
		OnClickedGarageBtn = true;
		GAHelper.LogEventST("Open Garage","Source","Pause Screen", 1);
	}
	
	/// <summary>
	/// Assumes a Texture2D with this name exists in Resources; otherwise width throws. The pivot is
	/// given in pixels, half the texture size.
	/// </summary>
	Sprite GetSpriteFromResources (string name)
	{
		Texture2D spriteTexture = Resources.Load(name) as Texture2D;
		Sprite sprite = Sprite.Create(spriteTexture, new Rect(0, 0,spriteTexture.width, spriteTexture.height), new Vector2(spriteTexture.width/2,spriteTexture.height/2),100);
		return sprite;
	}
	public void SelectButtonControls ()
	{
		RALVENIXGameConstants.CurrentControl = 1; 
		steeringControlButton.interactable = true;
		steeringControlButton.GetComponentInChildren<Text>().text = "SELECT";
		buttonControlButton.interactable = false;
		buttonControlButton.GetComponentInChildren<Text>().text = "SELECTED";
		GAHelper.LogEventST("pause_screentappedselect touch controls","Tapped");
		if(GameManager.gameManager != null)
		{
			UIManager.ui.UpdateDrive();		
		}
	}
	public void SelectSteeringControls ()
	{
		RALVENIXGameConstants.CurrentControl = 0; 
		steeringControlButton.interactable = false;
		steeringControlButton.GetComponentInChildren<Text>().text = "SELECTED";
		buttonControlButton.interactable = true;
		buttonControlButton.GetComponentInChildren<Text>().text = "SELECT";
		GAHelper.LogEventST("pause_screentappedSelect Steering","Tapped");
		if(GameManager.gameManager != null)
		{
			UIManager.ui.UpdateDrive();		
		}
	}

	/// <summary>
	/// The toggle drives both ControlsFlipped and right-hand driving together, unlike
	/// SelectControl.
	/// </summary>
	public void FlipControls()
	{
		GAHelper.LogEventST("Select Flip Control","Tapped");
		if(flipControlsToggle.isOn)
		{
			buttonControlsImage.sprite = leftButton;
			steeringCongrolImage.sprite = leftSteering;
			RALVENIXGameConstants.ControlsFlipped = true;
			RALVENIXGameConstants.isRightHandDrivingSelected = true;
		}
		else
		{
			buttonControlsImage.sprite = rightButton;
			steeringCongrolImage.sprite = rightSteering;
			RALVENIXGameConstants.ControlsFlipped = false;
			RALVENIXGameConstants.isRightHandDrivingSelected = false;
		}
		if (UIManager.ui != null)
			UIManager.ui.UpdateDrive();
	}
}
