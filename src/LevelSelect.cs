/*
 * Drives the level select screen. Every frame it refreshes the coin and credit balances and the
 * car-unlock marker. It also shows a random car image and the current chapter's completion and
 * average score. StartLevel splits the level name, then by GameMode applies the offline grace
 * limit, fuel and the level-start prompt, and logs analytics. It then adds the Loading scene and
 * starts a coroutine that, after 0.1 s, replaces everything with a base city scene and adds the
 * level scene on top. Shared state goes through RALVENIXGameConstants (startLevelNo, MissionName,
 * DirectLevel_FromCarUnlock, gameState), which LevelCarUnlockedPanelPopup reuses to restart the
 * last level.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour
{

	public Text coinBalance,creditBalance;
	public GameObject CarUnlockBlip;
	public Image CarOnGarageBtn;
	public GameObject levelCarUnlockedPanel;
	public Image unlockedCarImage;
	public Sprite[] carImages;
	public GameObject noInternetPopup;
	public Text noInternetText;
	public RectTransform levelSelectContainer;

	/// <summary>
	/// Assigned in Awake; null before any LevelSelect has woken, and the most recently woken one
	/// wins.
	/// </summary>
	public static LevelSelect instance;


	public Text completedLevelsText, chapterScoreText;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		coinBalance.text = ScoreManager.GetCoinBalance ().ToString();

		// The integer Random.Range excludes its maximum, so the resource name is "1" through "14".
		CarOnGarageBtn.sprite =GetSpriteFromResources(UnityEngine.Random.Range(1,15).ToString());
		noInternetText.text = RALVENIXGameConstants.Grace_plays_message;

		// A Pause scene left over from gameplay is unloaded. Time scale is then reset to 1 whether
		// or not Pause was loaded.
		if(GetLoadedSceneByName("Pause")){SceneManager.UnloadScene("Pause");Time.timeScale = 1;}
		Time.timeScale = 1;

		UpdateChapterInfo ();
	}

	public bool GetLoadedSceneByName(string name)
	{
		// Scans only the currently loaded scenes and returns true on the first name match.
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			if (SceneManager.GetSceneAt(i).name == name)
			{
				return true;
			}
		}
		return false;
	}

	Sprite GetSpriteFromResources(string name)
	{
		Texture2D texture = (Resources.Load (name) as Texture2D);
		// Builds a sprite covering the whole texture at 100 pixels per unit.
		Sprite sprite = Sprite.Create (texture, new Rect (0.0f, 0.0f, texture.width, texture.height), new Vector2 (texture.width / 2, texture.height / 2), 100.0f);

		return sprite;
	}

	void Update ()
	{
		coinBalance.text = ScoreManager.GetCoinBalance().ToString ();

		// A negative credit balance is clamped to 0 in storage, every frame, before it is shown.
		if (ScoreManager.CreditBalance < 0) {
			ScoreManager.CreditBalance = 0;
		}
		creditBalance.text =ScoreManager.CreditBalance.ToString();
		if (RALVENIXGameConstants.CarUnlockBlip) {
			CarUnlockBlip.SetActive (true);
		} else {
			CarUnlockBlip.SetActive (false);
		}
	}

	public void CheckIfCarHasEnergy()
	{
	}



	public void StartLevel(string levelName)
	{
		if (!PlayerPrefs.HasKey ("missionlogged")) {
			

			GAHelper.LogEventST ("FTUE", "tap", "mission level 1",1L);

			PlayerPrefs.SetInt ("missionlogged", 1);
		}
		// All four groups are optional: letters or underscores, digits, letters or underscores,
		// digits. For "Level_1_3" the groups are "Level_", "1", "_" and "3", so startLevelNo
		// becomes 3. A name without a second number leaves Numeric_2 empty, and Convert.ToInt32
		// throws a FormatException on an empty string.
		Regex regex = new Regex("(?<Alpha_1>[a-zA-Z_]*)(?<Numeric_1>[0-9]*)(?<Alpha_2>[a-zA-Z_]*)(?<Numeric_2>[0-9]*)");
		Match m = regex.Match(levelName);
		string secondNumeric = m.Groups["Numeric_2"].Value;
		if (RALVENIXGameConstants.GameMode == "License") {
			RALVENIXGameConstants.startLevelNo = Convert.ToInt32 (secondNumeric);
			// Levels up to Grace_plays are allowed offline; higher ones are blocked only when
			// there is no network. With Grace_plays 3, level 4 offline shows the popup and level 3
			// starts.
			if (RALVENIXGameConstants.startLevelNo > RALVENIXGameConstants.Grace_plays && Application.internetReachability == NetworkReachability.NotReachable) {
				GAHelper.LogEventST("Grace Play - Popup Shown", "Tapped"); 
				RALVENIXGameConstants.gracePlayPopUpShown = true;
				noInternetPopup.SetActive (true);
				GAHelper.LogEventST("no internet popup", "Tapped"); 
			} else {
				GAHelper.LogEvent ("Start Level License Test " + secondNumeric, "Source", "Level Select", 1);
				GAHelper.LogEvent ("Start Level License Test " + secondNumeric, "Opening Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
				GAHelper.LogEvent ("Start Level License Test " + secondNumeric, "Opening Credit Balance", ScoreManager.CreditBalance.ToString (), 1);
				// Loading is added on top first, then the coroutine swaps in the level.
				// DirectLevel_FromCarUnlock keeps the name so LevelCarUnlockedPanelPopup can start
				// it again.
				SceneManager.LoadScene ("Loading", LoadSceneMode.Additive);
				RALVENIXGameConstants.DirectLevel_FromCarUnlock = levelName;
				RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
				StartCoroutine ("StartSceneCo", levelName);
			}
		} 
		else if (RALVENIXGameConstants.GameMode == "Academy") {
			RALVENIXGameConstants.startLevelNo = Convert.ToInt32 (secondNumeric);
			if (RALVENIXGameConstants.startLevelNo > RALVENIXGameConstants.Grace_plays && Application.internetReachability == NetworkReachability.NotReachable) {
				GAHelper.LogEventST("no internet popup", "Tapped");  
				noInternetPopup.SetActive (true);
				GAHelper.LogEventST("Grace Play - Popup Shown", "Tapped");  
				RALVENIXGameConstants.gracePlayPopUpShown = true;
			} else {
				GAHelper.LogEvent ("Start Level Academy " + secondNumeric, "Source", "Level Select", 1);
				GAHelper.LogEvent ("Start Level Academy " + secondNumeric, "Opening Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
				GAHelper.LogEvent ("Start Level Academy " + secondNumeric, "Opening Credit Balance", ScoreManager.CreditBalance.ToString (), 1);
				SceneManager.LoadScene ("Loading", LoadSceneMode.Additive);
				RALVENIXGameConstants.DirectLevel_FromCarUnlock = levelName;
				RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
				StartCoroutine ("StartSceneCo", levelName);
			}
		} 
		else if (RALVENIXGameConstants.GameMode == "Chapter1") {
			RALVENIXGameConstants.startLevelNo = Convert.ToInt32(secondNumeric);
			// Only Chapter1 copies the level number into levelNumMission.
			RALVENIXGameConstants.levelNumMission = RALVENIXGameConstants.startLevelNo;
			if (RALVENIXGameConstants.startLevelNo>RALVENIXGameConstants.Grace_plays && Application.internetReachability == NetworkReachability.NotReachable) 
			{
				GAHelper.LogEventST("no internet popup", "Tapped");  
				noInternetPopup.SetActive(true);
				GAHelper.LogEventST("Grace Play - Popup Shown", "Tapped");  
				RALVENIXGameConstants.gracePlayPopUpShown = true;
			}
			else 
			{
				// This call passes false and only gates the start. The call with true follows only
				// once the start goes ahead (to the level or its prompt), so a refused start never makes it.
				if (DateMaster.instance.GetFuelByName(PlayerPrefs.GetString("CurrentCar"), false) <= 0)
				{
					print ("not enough fuel!!!!");
					SceneManager.LoadScene ("NotEnoughFuel",LoadSceneMode.Additive);
					return;
				}

				DateMaster.instance.GetFuelByName(PlayerPrefs.GetString("CurrentCar"), true);

				// The level-start prompt opens instead of the level when it has something to offer;
				// its own start loads MissionName. The fuel is spent first, as in chapters 2 to 10.
				if (LevelRequirements._inst.CheckIfPopUpToShow ()) {
					RALVENIXGameConstants.MissionName = levelName;
					SceneManager.LoadScene ("QuickUpgradeGlobal", LoadSceneMode.Additive);
					return;
				}
				// levelStartSource and the analytics below are reached only when no prompt opened,
				// so a start through the prompt skips them here.
				RALVENIXGameConstants.levelStartSource = "Level select";
				GAHelper.LogEvent ("Start Level " + RALVENIXGameConstants.GameMode + " " + secondNumeric, "Source", "Level Select",1);
				GAHelper.LogEvent ("Start Level " + RALVENIXGameConstants.GameMode + " " + secondNumeric, "Opening Coin Balance", ScoreManager.GetCoinBalance ().ToString (),1);
				GAHelper.LogEvent ("Start Level " + RALVENIXGameConstants.GameMode + " " + secondNumeric, "Opening Credit Balance", ScoreManager.CreditBalance.ToString (),1);
				SceneManager.LoadScene ("Loading", LoadSceneMode.Additive);
				RALVENIXGameConstants.DirectLevel_FromCarUnlock = levelName;
				RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;

				RALVENIXGameConstants.MissionName = levelName;

				GAHelper.LogEventST("Start Level Missions-"+RALVENIXGameConstants.startLevelNo,"source","Level_Select",1);
				// Chapter1 levels load through the island scenes in LoadFreeDriveScenesMissions
				// rather than StartSceneCo.
				StartCoroutine ("LoadFreeDriveScenesMissions", levelName);
			}
		} 
		else if (RALVENIXGameConstants.GameMode == "Chapter2" || RALVENIXGameConstants.GameMode == "Chapter3" || RALVENIXGameConstants.GameMode == "Chapter4" || RALVENIXGameConstants.GameMode == "Chapter5" || RALVENIXGameConstants.GameMode == "Chapter6" || RALVENIXGameConstants.GameMode == "Chapter7" || RALVENIXGameConstants.GameMode == "Chapter8" || RALVENIXGameConstants.GameMode == "Chapter9" || RALVENIXGameConstants.GameMode == "Chapter10") {
			RALVENIXGameConstants.startLevelNo = Convert.ToInt32(secondNumeric);
			// Chapters 2 to 10 have no grace allowance: any level needs a network.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				GAHelper.LogEventST("no internet popup", "Tapped");  
				noInternetPopup.SetActive(true);
				GAHelper.LogEventST("Grace Play - Popup Shown", "Tapped"); 
				RALVENIXGameConstants.gracePlayPopUpShown = true;
			} else {
				if (DateMaster.instance.GetFuelByName(PlayerPrefs.GetString("CurrentCar"), false) <= 0)
				{
					print ("not enough fuel!!!!");
					SceneManager.LoadScene ("NotEnoughFuel",LoadSceneMode.Additive);
					return;
				}

				DateMaster.instance.GetFuelByName(PlayerPrefs.GetString("CurrentCar"), true);

				if (LevelRequirements._inst.CheckIfPopUpToShow ()) {
					RALVENIXGameConstants.MissionName = levelName;
					SceneManager.LoadScene ("QuickUpgradeGlobal", LoadSceneMode.Additive);
					return;
				}
				RALVENIXGameConstants.levelStartSource = "Level select";
				GAHelper.LogEvent ("Start Level " + RALVENIXGameConstants.GameMode + " " + secondNumeric, "Source", "Level Select",1);
				GAHelper.LogEvent ("Start Level " + RALVENIXGameConstants.GameMode + " " + secondNumeric, "Opening Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
				GAHelper.LogEvent ("Start Level " + RALVENIXGameConstants.GameMode + " " + secondNumeric, "Opening Credit Balance", ScoreManager.CreditBalance.ToString (), 1);
				SceneManager.LoadScene ("Loading", LoadSceneMode.Additive);
				RALVENIXGameConstants.DirectLevel_FromCarUnlock = levelName;
				RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
				StartCoroutine ("StartSceneCo", levelName);
			}
		} 
		else if (RALVENIXGameConstants.GameMode == "FreeDrive") {
			// FreeDrive skips the level-number parse, fuel and internet checks; levelName only
			// chooses day or dusk.
			SceneManager.LoadScene ("Loading", LoadSceneMode.Additive);
			RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
			StartCoroutine (LoadFreeDriveScenes (levelName));
		}

	}

	IEnumerator LoadFreeDriveScenes(string levelName)
	{
		
		yield return new WaitForSeconds(0.1f);
		if (levelName == "Day") {
			GAHelper.LogEvent ("Select Free Drive - Day", "Tapped");
			// Each visit alternates the city. A stored 2 loads city 1 and stores 1; any other
			// value loads city 2 and stores 2. So a stored 1 gives City2 now and City1 next time.
			if (RALVENIXGameConstants.FreeDriveCurrentCityDay == 2) {
				RALVENIXGameConstants.FreeDriveCurrentCityDay = 1;
				// The single-mode load replaces every loaded scene, including Loading and this
				// one, so it must come before the additive load that sits on top of it.
				SceneManager.LoadScene ("London_City1_Day");
				SceneManager.LoadScene ("FreeDriveCity1", LoadSceneMode.Additive);
			} else {
				RALVENIXGameConstants.FreeDriveCurrentCityDay = 2;
				SceneManager.LoadScene ("London_City2_Day");
				SceneManager.LoadScene ("FreeDriveCity2", LoadSceneMode.Additive);
			}
		} else {
			GAHelper.LogEvent ("Select Free Drive - Dusk", "Tapped");
			if (RALVENIXGameConstants.FreeDriveCurrentCityDusk == 2) {
				RALVENIXGameConstants.FreeDriveCurrentCityDusk = 1;
				SceneManager.LoadScene ("London_City1_Dusk");
				SceneManager.LoadScene ("FreeDriveCity1", LoadSceneMode.Additive);
			} else {
				RALVENIXGameConstants.FreeDriveCurrentCityDusk = 2;
				SceneManager.LoadScene ("London_City2_Dusk");
				SceneManager.LoadScene ("FreeDriveCity2", LoadSceneMode.Additive);
			}
		}
	}

	public void LoadingScene()
	{
	}

	IEnumerator StartSceneCo(string levelName)
	{
		// The short wait lets the additive Loading scene appear before the single-mode load below
		// replaces everything.
		yield return new WaitForSeconds(0.1f);
		string levelCondition = String.Empty;
		// A license test is laid on its own city; every other mode on the base scene.
		if (RALVENIXGameConstants.GameMode == "License") {
			ChooseLicenseTestCityScene (RALVENIXGameConstants.startLevelNo);
		} else {
			levelCondition = "_Day";
			ChooseAcademyCityScene (RALVENIXGameConstants.startLevelNo, levelCondition);
		}


		// The level is added on top of the base city loaded just above.
		SceneManager.LoadScene (levelName, LoadSceneMode.Additive);


	}

	void ChooseLicenseTestCityScene(int lvlNum)
	{
		// Three fixed lists map test numbers to cities; any number not in the first two lists,
		// such as 7 or 10, goes to the third city.
		if(lvlNum == 1 || lvlNum == 4 || lvlNum == 6 || lvlNum == 16 || lvlNum == 18 || lvlNum == 22 || lvlNum == 23 || lvlNum == 24 || lvlNum == 25 )
		{
			SceneManager.LoadScene ("London_License1");
		}
		else if(lvlNum == 2 || lvlNum == 3 || lvlNum == 5 || lvlNum == 8 || lvlNum == 13 || lvlNum == 19 || lvlNum == 20 || lvlNum == 21)
		{
			SceneManager.LoadScene ("London_License2");
		}
		else
		{
			SceneManager.LoadScene ("London_License3");
		}
	}

	IEnumerator LoadFreeDriveScenesMissions(string levelName)
	{
		yield return new WaitForSeconds(0.1f);
		GAHelper.LogEvent ("Select Free Drive - Day", "Tapped");
		// The island scene replaces everything, then the shared free-drive layer and the mission
		// scene are added in that order.
		SceneManager.LoadScene("Stunt Island Free");
		SceneManager.LoadScene("Level_Free",LoadSceneMode.Additive);
		SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
	}

	void ChooseAcademyCityScene(int lvlNum, string condition)
	{
		// The same base scene is loaded for any level number or condition passed in.
		SceneManager.LoadScene ("Stunt Island Free");
	}

	public void LevelCarUnlockedPanelPopup()
	{
		// Restarts the stored level through StartSceneCo under the current GameMode, without the
		// fuel or internet checks of StartLevel.
		SceneManager.LoadScene ("Loading", LoadSceneMode.Additive);
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		StartCoroutine ("StartSceneCo", RALVENIXGameConstants.DirectLevel_FromCarUnlock);
	}

	public void OpenStore(int num)
	{
		GAHelper.LogEventST ("Open Store","Source","Level Select");
		GAHelper.LogRichEvent ("Open Store");
		RALVENIXGameConstants.gameState = GameStates.STORE;
		// Store reads this static field to choose which panel to open.
		Store.storePanelActiveNum = num;
		SceneManager.LoadScene ("Store", LoadSceneMode.Additive);

	}

	public void BackButton()
	{
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		SceneManager.LoadScene ("ChapterSelect");
	}

	public void GarageBtn()
	{
		print ("OPEN GARAGE************");
		GAHelper.LogEventST("Open Garage","Source","Level Select Screen");
		RALVENIXGameConstants.GarageFromLevelSelect = true;

		// Only the first garage visit shows the Loading scene and waits 0.1 s; the key persists,
		// so later visits load Garage directly.
		if (!PlayerPrefs.HasKey ("FirstTimeGarage")) {
			
			print ("loaded garage");
			PlayerPrefs.SetInt ("FirstTimeGarage", 1);
			SceneManager.LoadScene ("Loading", LoadSceneMode.Additive);
			StartCoroutine (LoadGarage ());
		} else {
			SceneManager.LoadScene ("Garage");
		}

	}

	IEnumerator LoadGarage()
	{
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene ("Garage");
	}

	public void SettingsBtn()
	{
		GAHelper.LogEventST ("open settings","tapped","level select");
		SceneManager.LoadScene ("Settings", LoadSceneMode.Additive);
	}

	// Update Chapter Info

	public static Vector2 LTContainerAnchoredPosition
	{
		get
		{
			// Falls back to (0, 20) when nothing has been stored under this key.
			return PlayerPrefsX.GetVector2 ( "LTContainerAnchoredPosition", new Vector2(0,20));
		}
		set
		{
			// Saved immediately, so the position survives even if no later Save happens.
			PlayerPrefsX.SetVector2 ("LTContainerAnchoredPosition", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Same storage scheme as LTContainerAnchoredPosition under its own key, with the same (0, 20)
	/// default.
	/// </summary>
	public static Vector2 AContainerAnchoredPosition
	{
		get
		{
			return PlayerPrefsX.GetVector2 ( "AContainerAnchoredPosition", new Vector2(0,20));
		}
		set
		{
			PlayerPrefsX.SetVector2 ("AContainerAnchoredPosition", value);
			PlayerPrefs.Save();
		}
	}

	public void UpdateChapterInfo()
	{
		int num = 0;
		print(RALVENIXGameConstants.GameMode + " ?");
		// Matches GameMode against "Chapter0" through "Chapter10" by exact equality, so
		// "Chapter10" gives 10 rather than 1. Any non-chapter mode leaves num at 0.
		for(int m = 0; m < 11; m++)
		{
			if(RALVENIXGameConstants.GameMode == "Chapter"+m)
			{
				num = m;
			}
		}
		print("game mode "+RALVENIXGameConstants.GameMode);
		int completedLevelsNum = 0;
		float score = 0;
		// Only levels 1 to 5 are read. A level counts as completed when its stars key is above 0;
		// for chapter 3, level 2 the key suffix is "Level_3_2".
		for (int i = 1; i < 6; i++) {
			if (PlayerPrefs.GetInt (RALVENIXGameConstants.KEY_LEVELSTARS+"Level_"+num+"_" + i) > 0) {
				completedLevelsNum++;
				score += Prime31.P31Prefs.getFloat(RALVENIXGameConstants.KEY_LEVELAVGSCORE+"Level_"+num+"_" + i, 0);
			}
		}

		print("levels with earned stars " + completedLevelsNum);
		if (completedLevelsNum > 0) {
			// The score is averaged over completed levels only. Two completed levels with 8 and 7
			// give 7.5, shown as "SCORE: 7.5/10", whatever the other three hold.
			score /= completedLevelsNum;
		} else {
			score = 0;
		}
		// Both texts are optional; a screen without them still runs this method.
		if (completedLevelsText != null) {
			completedLevelsText.text = completedLevelsNum + "/5";
		}
		if (chapterScoreText != null) {
			chapterScoreText.text = "SCORE: " + Math.Round (score, 1) + "/10";
		}
	}
}
