/*
 * Tests the level select screen, level starts and restarts, the loading screens and a few menu
 * helpers, using scenes that EngineHost builds from delegates registered by name. Each test calls
 * Player.FreshInstall and seeds PlayerPrefs and static game constants. Most then call KeptAlive to
 * create the persistent managers, and open a scene with OpenLevelSelect or EngineHost.Start.
 * Results are read from the comma-joined scene list that Loaded returns, and from prefs, static
 * flags and UI text. EngineHost.Frame and EngineHost.Wait move time forward, and most tests finish
 * by asserting that EngineHost recorded no exceptions.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests
{
	/// <summary>
	/// The car name is both the CurrentCar pref and the prefix of its fuel key, so the fuel pref is
	/// "Mini" followed by "currentFuel".
	/// </summary>
	const string Car = "Mini";

	/// <summary>
	/// Lists every loaded scene by name in SceneManager's index order, for example
	/// "LevelSelect_Chapter_1,Loading" while an additive overlay is up. Assertions compare the
	/// whole string, so both the order and any extra scene count.
	/// </summary>
	static string Loaded() => string.Join(",", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));

	/// <summary>
	/// Creates a GameObject with the given name that holds a new T. With a null parent it is left
	/// at the root of the active scene.
	/// </summary>
	static T Ui<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	// The kept-alive helpers the title scene holds, which level select and the restarts use. The
	// car meets every level's requirement, so level select opens no prompt.
	static void KeptAlive(int fuel)
	{
		PlayerPrefs.SetString("CurrentCar", Car);
		// Fuel is keyed by car name, and Fuel() later reads it back through
		// DateMaster.GetFuelByName.
		PlayerPrefs.SetInt(Car + "currentFuel", fuel);
		// The car prefab gets its Cars and CarUpgrades components here, before the managers are
		// built.
		GameObject prefab = Resources.Load<GameObject>("CarsPrefab/" + Car);
		prefab.AddComponent<Cars>().carName = Car;
		prefab.AddComponent<CarUpgrades>();
		// The managers created in this delegate are the ones that LevelSelect, the restarts and
		// Fuel() later reach through their static instances.
		EngineHost.Build(() =>
		{
			new GameObject("DateMaster").AddComponent<DateMaster>();
			new GameObject("LevelDataManager").AddComponent<LevelDataManager>();
			// Ten requirements, one per level index, all naming Car. Setting requirements[3] to
			// another car makes level 4 of each chapter open the prompt instead of starting.
			new GameObject("LevelRequirements").AddComponent<LevelRequirements>().requirements =
				Enumerable.Range(0, 10).Select(i => new Requirement { carName = Car }).ToArray();
		});
	}

	// The mode's level select scene, as ChapterSelect opens it, with its texts and panels.
	static LevelSelect OpenLevelSelect(string mode, string scene = "LevelSelect_Chapter_1")
	{
		// GameMode decides which kind of level StartLevel builds. These tests use Chapter1,
		// Chapter2, License and FreeDrive.
		RALVENIXGameConstants.GameMode = mode;
		// The builder is registered again on every call, so each opening gets a fresh LevelSelect
		// with fresh UI objects when the scene loads.
		EngineHost.Scenes[scene] = () =>
		{
			LevelSelect ls = new GameObject("LevelSelect").AddComponent<LevelSelect>();
			ls.coinBalance = Ui<Text>("Coins");
			ls.creditBalance = Ui<Text>("Credits");
			ls.CarUnlockBlip = new GameObject("CarUnlockBlip");
			ls.CarOnGarageBtn = Ui<Image>("GarageButton");
			ls.noInternetPopup = new GameObject("NoInternetPopup");
			ls.noInternetText = Ui<Text>("NoInternetText", ls.noInternetPopup.transform);
			ls.noInternetPopup.SetActive(false);
			ls.completedLevelsText = Ui<Text>("CompletedLevels");
			ls.chapterScoreText = Ui<Text>("ChapterScore");
		};
		// This is a single-mode load, so levels, overlays and prompts from earlier steps are
		// unloaded and Loaded() starts again from this scene.
		SceneManager.LoadScene(scene);
		// Two frames let LevelSelect initialise and fill its texts before its static instance is
		// returned.
		EngineHost.Frame(2);
		return LevelSelect.instance;
	}

	static int Fuel() => DateMaster.instance.GetFuelByName(Car);

	[Fact]
	public void LevelSelectShowsBalancesBlipAndChapterProgress()
	{
		Player.FreshInstall();
		KeptAlive(10);
		PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 750);
		// A negative credit balance is expected to show as 0 and to be written back as 0 to the
		// CreditBalance pref.
		ScoreManager.CreditBalance = -3;
		RALVENIXGameConstants.CarUnlockBlip = true;
		// Chapter 2 levels 1 to 3 get stars 3, 0 and 1 and average scores 8, 9 and 6, stored under
		// the constant prefixes followed by Level_2_n.
		foreach (var (level, stars, score) in new[] { (1, 3, 8f), (2, 0, 9f), (3, 1, 6f) })
		{
			PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_LEVELSTARS + "Level_2_" + level, stars);
			PlayerPrefs.SetFloat(RALVENIXGameConstants.KEY_LEVELAVGSCORE + "Level_2_" + level, score);
		}
		LevelSelect ls = OpenLevelSelect("Chapter2", "LevelSelect_Chapter_2");
		Assert.Equal("750", ls.coinBalance.text);
		Assert.Equal("0", ls.creditBalance.text);
		Assert.Equal(0, PlayerPrefs.GetInt("CreditBalance", -1));
		Assert.True(ls.CarUnlockBlip.activeSelf);
		// Two of the three seeded levels have stars, and the chapter is counted out of five
		// levels.
		Assert.Equal("2/5", ls.completedLevelsText.text);
		Assert.Equal("SCORE: 7/10", ls.chapterScoreText.text);
		// The no-internet text is already filled while its popup is hidden, before any offline
		// start.
		Assert.Equal(RALVENIXGameConstants.Grace_plays_message, ls.noInternetText.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void StartingAChapterOneLevelSpendsFuelAndLoadsItsScenes()
	{
		Player.FreshInstall();
		KeptAlive(1);
		// KeptAlive(1) left exactly one unit of fuel, and this start spends it.
		OpenLevelSelect("Chapter1").StartLevel("Level_1_3");
		EngineHost.Frame();
		// One frame in, the Loading overlay sits over level select and the fuel is already gone.
		Assert.Equal("LevelSelect_Chapter_1,Loading", Loaded());
		Assert.Equal(0, Fuel());
		EngineHost.Wait(0.15f);
		// After 0.15 s a chapter 1 level is three scenes: the island, the shared Level_Free layer
		// and the level itself.
		Assert.Equal("Stunt Island Free,Level_Free,Level_1_3", Loaded());
		Assert.Equal("Level_1_3", RALVENIXGameConstants.MissionName);
		// The level number is the last part of the name, so Level_1_3 gives 3.
		Assert.Equal(3, RALVENIXGameConstants.levelNumMission);
		Assert.Equal(GameStates.GAME_PLAY, RALVENIXGameConstants.gameState);

		// With the tank empty the start stops at the NotEnoughFuel overlay.
		OpenLevelSelect("Chapter1").StartLevel("Level_1_3");
		EngineHost.Wait(0.15f);
		Assert.Equal("LevelSelect_Chapter_1,NotEnoughFuel", Loaded());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void OtherChaptersAndFreeDriveLoadTheirScenes()
	{
		Player.FreshInstall();
		KeptAlive(10);
		OpenLevelSelect("Chapter2").StartLevel("Level_2_4");
		EngineHost.Wait(0.15f);
		// A chapter 2 level loads without the Level_Free layer, and fuel drops from 10 to 9.
		Assert.Equal("Stunt Island Free,Level_2_4", Loaded());
		Assert.Equal(9, Fuel());
		// A license test is laid on its own city.
		OpenLevelSelect("License", "LevelSelectLicenseTest").StartLevel("License_1_4");
		EngineHost.Wait(0.15f);
		Assert.Equal("London_License1,License_1_4", Loaded());
		// Free drive alternates between the two cities of the time of day.
		foreach (string city in new[] { "2", "1" })
		{
			OpenLevelSelect("FreeDrive", "LevelSelectFreeDrive").StartLevel("Dusk");
			EngineHost.Wait(0.15f);
			// The first pass expects City2 and the second City1, so each free-drive start switches
			// to the other city.
			Assert.Equal("London_City" + city + "_Dusk,FreeDriveCity" + city, Loaded());
		}
		// A level whose car the player lacks opens the prompt over level select instead.
		LevelRequirements._inst.requirements[3].carName = "Truck";
		foreach (string n in new[] { "1", "2" })
		{
			OpenLevelSelect("Chapter" + n, "LevelSelect_Chapter_" + n).StartLevel("Level_" + n + "_4");
			EngineHost.Wait(0.15f);
			// Even when the prompt opens, MissionName still holds the requested level.
			Assert.Equal(("LevelSelect_Chapter_" + n + ",QuickUpgradeGlobal", "Level_" + n + "_4"), (Loaded(), RALVENIXGameConstants.MissionName));
		}
		Assert.Equal(7, Fuel());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void OfflinePastTheGracePlaysShowsThePopup()
	{
		Player.FreshInstall();
		KeptAlive(10);
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		LevelSelect ls = OpenLevelSelect("Chapter1");
		// Grace_plays + 1 is the first level number past the offline allowance.
		ls.StartLevel("Level_1_" + (RALVENIXGameConstants.Grace_plays + 1));
		EngineHost.Wait(0.15f);
		Assert.True(ls.noInternetPopup.activeSelf);
		Assert.True(RALVENIXGameConstants.gracePlayPopUpShown);
		Assert.Equal("LevelSelect_Chapter_1", Loaded());
		// The refused start spends no fuel.
		Assert.Equal(10, Fuel());
		// Free drive has no level number: it starts offline after that tap too.
		OpenLevelSelect("FreeDrive", "LevelSelectFreeDrive").StartLevel("Day");
		EngineHost.Wait(0.15f);
		Assert.Equal("London_City2_Day,FreeDriveCity2", Loaded());
		// The last grace play still starts offline.
		OpenLevelSelect("Chapter1").StartLevel("Level_1_" + RALVENIXGameConstants.Grace_plays);
		EngineHost.Wait(0.15f);
		// With Grace_plays itself as the level number, the start goes ahead into the three-scene
		// chapter 1 layout.
		Assert.Equal("Stunt Island Free,Level_Free,Level_1_3", Loaded());
	}

	[Fact]
	public void CarUnlockedPanelStartsTheLevelLastStarted()
	{
		Player.FreshInstall();
		KeptAlive(10);
		OpenLevelSelect("Chapter2", "LevelSelect_Chapter_2").StartLevel("Level_2_4");
		EngineHost.Wait(0.15f);
		// A restart writes the level in the same form as level select.
		LevelDataManager.instance.RestartLevel(4);
		// The car-unlocked panel starts the stored level, so the expected result is Level_2_4 and
		// not a level of its own.
		OpenLevelSelect("Chapter2", "LevelSelect_Chapter_2").LevelCarUnlockedPanelPopup();
		EngineHost.Frame();
		Assert.Equal("LevelSelect_Chapter_2,Loading", Loaded());
		EngineHost.Wait(0.15f);
		Assert.Equal("Stunt Island Free,Level_2_4", Loaded());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LevelSelectOpensStoreSettingsGarageAndGoesBack()
	{
		Player.FreshInstall();
		KeptAlive(10);
		LevelSelect ls = OpenLevelSelect("Chapter1");
		// The store and the settings load on top of level select and do not replace it, and the
		// store keeps panel number 3.
		ls.OpenStore(3);
		ls.SettingsBtn();
		EngineHost.Frame();
		Assert.Equal("LevelSelect_Chapter_1,Store,Settings", Loaded());
		Assert.Equal(3, Store.storePanelActiveNum);
		Assert.Equal(GameStates.STORE, RALVENIXGameConstants.gameState);
		// The first garage visit goes through Loading; later ones go straight there.
		ls.GarageBtn();
		EngineHost.Frame();
		Assert.Contains("Loading", Loaded());
		EngineHost.Wait(0.15f);
		Assert.Equal("Garage", Loaded());
		// The flag records that the garage was opened from level select.
		Assert.True(RALVENIXGameConstants.GarageFromLevelSelect);
		OpenLevelSelect("Chapter1").GarageBtn();
		EngineHost.Frame();
		Assert.Equal("Garage", Loaded());
		OpenLevelSelect("Chapter1").BackButton();
		EngineHost.Frame();
		Assert.Equal("ChapterSelect", Loaded());
		Assert.Equal(GameStates.CHAPTER_SELECT, RALVENIXGameConstants.gameState);
	}

	[Fact]
	public void RestartLevelCountsChecksAdsAndFuelThenReloads()
	{
		Player.FreshInstall();
		KeptAlive(1);
		RALVENIXGameConstants.GameMode = "Chapter1";
		// GameMode Chapter1 with startLevelNo 2 describes the level being restarted, Level_1_2.
		RALVENIXGameConstants.startLevelNo = 2;
		EngineHost.Start("Level_1_2");
		LevelDataManager.instance.RestartLevel(2);
		EngineHost.Frame();
		Assert.Equal("Level_1_2,Loading", Loaded());
		Assert.Equal(1, RALVENIXGameConstants.numberOfRestarts);
		Assert.True(RALVENIXGameConstants.restartedLevel);
		Assert.True(RALVENIXGameConstants.isInterstitialRequested);
		Assert.Equal(0, Fuel());
		EngineHost.Wait(0.15f);
		Assert.Equal("Stunt Island Free,Level_Free,Level_1_2", Loaded());
		// Empty tank: RestartLevel stops at NotEnoughFuel; the game-over restart needs no fuel.
		LevelDataManager.instance.RestartLevel(2);
		EngineHost.Frame();
		Assert.EndsWith(",NotEnoughFuel", Loaded());
		LevelDataManager.instance.RestartFromGameOver(2);
		EngineHost.Wait(0.15f);
		Assert.Equal("Stunt Island Free,Level_Free,Level_1_2", Loaded());
		// Three restarts are counted: the first one, the one refused for lack of fuel, and the
		// game-over one. So the refused attempt counts too.
		Assert.Equal(3, RALVENIXGameConstants.numberOfRestarts);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FreeDriveRestartAndNextLevelsLoadTheirScenes()
	{
		Player.FreshInstall();
		KeptAlive(10);
		EngineHost.Start("ChapterSelect");
		RALVENIXGameConstants.startLevelNo = 4;
		LevelDataManager.instance.RestartFreeDrive();
		EngineHost.Wait(0.15f);
		// Free drive's restart reloads the island and Level_Free together with the Missions scene,
		// not a numbered level.
		Assert.Equal("Stunt Island Free,Level_Free,Missions", Loaded());
		Assert.True(RALVENIXGameConstants.restartedLevel);
		// The next level is the one asked for, in the chapter being played.
		RALVENIXGameConstants.GameMode = "Chapter2";
		// The level number passed in is combined with GameMode, which gives Level_2_5 and sets
		// startLevelNo to 5.
		LevelDataManager.instance.LoadNextLevel(5);
		EngineHost.Frame();
		Assert.EndsWith(",Loading", Loaded());
		EngineHost.Wait(0.15f);
		Assert.Equal("Stunt Island Free,Level_Free,Level_2_5", Loaded());
		Assert.Equal(5, RALVENIXGameConstants.startLevelNo);
		// Levels 5 and 10 lead back to the first scene.
		LevelDataManager.instance.StartNextLevel(5);
		EngineHost.Frame();
		Assert.Equal("ChapterSelect", Loaded());
		// Besides loading ChapterSelect, the constants record mode select as the current scene.
		Assert.Equal(GameConstants.Scenes.MODE_SELECT, GameConstants.constants.currentScene);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LoadingOverlayOutlivesTheLoadTurnsTheTutorialPageAndLeaves()
	{
		Player.FreshInstall();
		KeptAlive(10);
		string[] tips = { "Brake early.", "Mind the cones." };
		// The Loading scene puts a LoadingScene and its LoadingTips on one overlay object.
		EngineHost.Scenes["Loading"] = () =>
		{
			// The tips sit on the kept-alive overlay: the level polls them to know loading is over.
			Transform overlay = new GameObject("LoadingScene").AddComponent<LoadingScene>().transform;
			LoadingTips lt = Ui<Text>("Tip", overlay).gameObject.AddComponent<LoadingTips>();
			lt.tips = tips;
			// Ten sprites, one per chapter index. Chapter 1 expects sprite 0 on the sign.
			lt.chapterSprites = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();
			lt.signImage = Ui<Image>("Sign", overlay);
			lt.loadingPercentage = Ui<Text>("Percent", overlay);
		};
		GameObject[] pages = null;
		EngineHost.Scenes["Level_1_3"] = () =>
		{
			InGameHUD hud = Ui<Canvas>("InGameHUD").gameObject.AddComponent<InGameHUD>();
			hud.gameObject.AddComponent<RectTransform>();
			// Three tutorial pages that start inactive. The HUD is expected to show page 1 only
			// after the overlay is gone.
			hud.allPages = pages = Enumerable.Range(0, 3).Select(i => new GameObject("Page" + i)).ToArray();
			foreach (GameObject page in pages) page.SetActive(false);
		};
		OpenLevelSelect("Chapter1").StartLevel("Level_1_3");
		EngineHost.Frame(2);
		LoadingTips tip = UnityEngine.Object.FindObjectOfType<LoadingTips>();
		Assert.Same(tip.chapterSprites[0], tip.signImage.sprite);
		Assert.Contains(tip.GetComponent<Text>().text, tips);
		// Two frames in, the text reads LOADING... followed by a value from 10 to 29 and a percent
		// sign.
		Assert.Matches(@"^LOADING\.\.\.[1-2]\d%$", tip.loadingPercentage.text);
		EngineHost.Wait(2.8f);
		// It climbs each 0.6 s; from 75 on it shows 100.
		int percent = int.Parse(tip.loadingPercentage.text.Substring(10).TrimEnd('%'));
		Assert.True(percent >= 50 && (percent < 75 || percent == 100), tip.loadingPercentage.text);
		Assert.Equal("Stunt Island Free,Level_Free,Level_1_3", Loaded());
		// The level is loaded, but the overlay is still alive and the tutorial page is still
		// hidden.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoadingScene>());
		Assert.False(pages[1].activeSelf);
		EngineHost.Wait(0.5f);
		// Half a second later the overlay and the tips are gone and page 1 is showing.
		Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingScene>());
		Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingTips>());
		Assert.True(pages[1].activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LoadingAndLoaderLoadTheirScene()
	{
		Player.FreshInstall();
		// Here the Loading scene holds only a Loader object.
		EngineHost.Scenes["Loading"] = () => new GameObject("Loader").AddComponent<Loader>();
		Loading loading = null;
		EngineHost.Build(() =>
		{
			loading = new GameObject("Loading").AddComponent<Loading>();
			loading.loadingPercent = Ui<Text>("Percent", loading.transform);
			loading.loadingPercent.gameObject.SetActive(false);
		});
		loading.LoadLevelWithPercentage("Garage");
		// The percent text becomes visible as soon as the load starts.
		Assert.True(loading.loadingPercent.gameObject.activeSelf);
		EngineHost.Frame(2);
		Assert.Equal("Garage", Loaded());
		// Once Garage has loaded, the text reads 0 and is hidden again.
		Assert.Equal("0", loading.loadingPercent.text);
		Assert.False(loading.loadingPercent.gameObject.activeSelf);
		Loader.LoadLevel("ChapterSelect");
		EngineHost.Frame(3);
		Assert.Equal("ChapterSelect", Loaded());
		// Unity's bool conversion on an Object is false after it is destroyed, so this checks that
		// the Loading object outlived both scene changes.
		Assert.True(loading);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ChaptersButtonsLoadTheirScenes()
	{
		Player.FreshInstall();
		// Each case pairs a button method with the scene it should make active. The Chapters scene
		// is registered and started again for every case.
		foreach (var (tap, scene) in new (Action<Chapters>, string)[] { (c => c.Parking(), "Parking Levels"), (c => c.Racing(), "Racing Levels"), (c => c.TimeTrial(), "Time Trial") })
		{
			EngineHost.Scenes["Chapters"] = () => new GameObject("Chapters").AddComponent<Chapters>();
			EngineHost.Start("Chapters");
			tap(UnityEngine.Object.FindObjectOfType<Chapters>());
			EngineHost.Frame();
			Assert.Equal(scene, SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void GamePlayPausesOnBackAndRoutesGameOver()
	{
		Player.FreshInstall();
		GamePlay gp = null;
		EngineHost.Scenes["GamePlay"] = () =>
		{
			gp = new GameObject("GamePlay").AddComponent<GamePlay>();
			gp.pauseScreenPanel = new GameObject("Pause");
			gp.pauseScreenPanel.SetActive(false);
		};
		RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
		EngineHost.Start("GamePlay");
		// Escape pauses while gameState is GAME_PLAY and shows the panel, and a second press hides
		// it.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(gp.pauseScreenPanel.activeSelf);
		Assert.Equal(GameStates.GAME_PAUSE, RALVENIXGameConstants.gameState);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.False(gp.pauseScreenPanel.activeSelf);
		gp.Retry();
		EngineHost.Frame();
		// Retry requests an interstitial.
		Assert.True(RALVENIXGameConstants.isInterstitialRequested);
		gp.GameOverLose();
		EngineHost.Frame();
		Assert.Equal(("GameOver", GameStates.GAME_LOSE), (Loaded(), RALVENIXGameConstants.gameState));
		// The builder assigns gp again, so the next call goes to the GamePlay in the restarted
		// scene.
		EngineHost.Start("GamePlay");
		gp.OpenLevelSelect();
		EngineHost.Frame();
		Assert.Equal(("LevelSelect", GameStates.LEVEL_SELECT), (Loaded(), RALVENIXGameConstants.gameState));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DeviceSizeTellsPhoneFromTabletAndTheAspect()
	{
		Player.FreshInstall();
		(DisplayMetricsAndroid.WidthPixels, DisplayMetricsAndroid.HeightPixels, DisplayMetricsAndroid.XDPI, DisplayMetricsAndroid.YDPI) = (1080, 1920, 420, 420);
		// 1080 by 1920 pixels at 420 dpi is about 5.2 inches across the diagonal, and 1536 by 2048
		// at 160 dpi is 16 inches.
		Assert.True(DeviceSize.isPhone());
		(DisplayMetricsAndroid.WidthPixels, DisplayMetricsAndroid.HeightPixels, DisplayMetricsAndroid.XDPI, DisplayMetricsAndroid.YDPI) = (1536, 2048, 160, 160);
		Assert.False(DeviceSize.isPhone());
		EngineHost.Scenes["Intro"] = () =>
		{
			Camera cam = Ui<Camera>("Main Camera");
			(cam.aspect, cam.tag) = (4f / 3f, "MainCamera");
			// With a 4:3 main camera in Intro, the DeviceSize object is expected to survive the
			// switch to ChapterSelect and report ASPECT_4_3.
			new GameObject("DeviceSize").AddComponent<DeviceSize>();
		};
		EngineHost.Start("Intro");
		SceneManager.LoadScene("ChapterSelect");
		EngineHost.Frame();
		Assert.Equal(DeviceSize.ScreenAspect.ASPECT_4_3, DeviceSize.m_curAspectRatio);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<DeviceSize>());
	}

	[Fact]
	public void RateUsButtonHidesWhenRateUsIsOffOrRated()
	{
		// Each case is (rate-us enabled, rated pref, expected shown). Both RateUs and
		// StarsRequired stay only when rate-us is enabled and the game is not yet rated.
		foreach (var (on, rated, shown) in new[] { (true, 0, true), (false, 0, false), (true, 1, false) })
		{
			Player.FreshInstall();
			GameConstants.dynamic_rateus = on;
			PlayerPrefs.SetInt("rated", rated);
			EngineHost.Scenes["GameOver"] = () => { Ui<RateUsButton>("RateUs"); Ui<StarsRequired>("Stars"); };
			EngineHost.Start("GameOver");
			EngineHost.Frame();
			Assert.Equal(shown, GameObject.Find("RateUs") != null);
			Assert.Equal(shown, UnityEngine.Object.FindObjectOfType<StarsRequired>() != null);
		}
	}
}
