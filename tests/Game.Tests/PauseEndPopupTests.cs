/*
 * Exercises the in-level pause menu, the level-end screens, the health, fuel and upgrade pop-ups
 * and the back key by calling their button handlers and pressing Escape through EngineHost.
 * EngineHost builds each scene from a factory registered in EngineHost.Scenes. Every test starts
 * with Player.FreshInstall and Level, which registers those factories and launches from Intro.
 * Open and OpenPause then load overlays additively and step frames before returning the screen.
 * Fill gives each screen generated UI objects for its public fields, so screens run without
 * assets. Results are read from PlayerPrefs, RALVENIXGameConstants statics, the loaded-scene list
 * and an empty EngineHost.Exceptions.
 */
using System;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Pause, level end, the health, fuel and upgrade pop-ups and the back key, through their buttons and the key.</summary>
public class PauseEndPopupTests
{
	/// <summary>
	/// Car is the player's car set by Level. Better is the car GameManager.carNameNeeded names.
	/// Prefab gives Better the higher base speed (220 against 180), and Lists places it second with
	/// the higher _Speed.
	/// </summary>
	const string Car = "ts_crz_001", Better = "gr_spt_001";
	/// <summary>
	/// Raised by the Level_1_3 factory on every load and zeroed in Level, so a restart shows up as
	/// one more load without any mission content.
	/// </summary>
	static int missionLoads;

	[Fact]
	public void PauseFreezesAndResumeBringsBackTheLevelAndBanner()
	{
		Player.FreshInstall();
		Level();
		// The banner is created and shown before pausing, so the test can check that resuming
		// shows it again.
		RALVENIXGameConstants.IsInGameBannerOn = 1;
		string banner = DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID;
		MoPubAndroid.CreateBanner(banner, MoPubBase.AdPosition.TopCenter);
		MoPubAndroid.ShowBanner(banner, false);
		Pause p = OpenPause();
		// Pausing stops time and disables both the listener and the game manager's source. In
		// chapter mode the levels panel is shown, not the free-drive one.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(RALVENIXGameConstants.gamePaused && Pause.inPause);
		Assert.True(p.levelsPanel.activeSelf && !p.freeDrivePanel.activeSelf);
		Assert.False(AudioManager.aud.GetComponent<AudioListener>().enabled || GameManager.gameManager.GetComponent<AudioSource>().enabled);
		p.Resume();
		// One frame lets the Pause overlay unload before the scene and flags are checked.
		EngineHost.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(UIManager.ui.onScreenUIPanel.activeSelf && AudioManager.aud.GetComponent<AudioListener>().enabled && GameManager.gameManager.GetComponent<AudioSource>().enabled);
		Assert.True(MoPubAndroid.Banners[banner]);
		Assert.False(SceneManager.GetSceneByName("Pause").isLoaded || RALVENIXGameConstants.gamePaused);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PauseConfirmsThenGoesHomeToGarageOrToTheModesLevelSelect()
	{
		// Each case pairs a pause button with the scene that Yes should end in. The level-select
		// target depends on the mode, which is set to License below.
		foreach ((Action<Pause> tap, string scene) in new (Action<Pause>, string)[] { (p => p.Home(), "ChapterSelect"), (p => p.GarageBtn(), "Garage"), (p => p.LevelSelect(), "LevelSelectLicenseTest") })
		{
			Player.FreshInstall();
			Level("License");
			Pause p = OpenPause();
			tap(p);
			Assert.True(p.reallyWantToQuitPanel.activeSelf);
			p.No();
			Assert.True(!p.reallyWantToQuitPanel.activeSelf && p.pausePanel.activeSelf);
			// The back key drops the armed choice as No does.
			p.Home();
			// Home followed by GarageBtn leaves a choice armed, so the Back that follows must
			// close the quit panel and return to the pause panel.
			p.GarageBtn();
			Back();
			Assert.True(!p.reallyWantToQuitPanel.activeSelf && p.pausePanel.activeSelf);
			tap(p);
			p.Yes();
			// Two frames let the chosen scene load and become active.
			EngineHost.Frame(2);
			Assert.Equal(scene, SceneManager.GetActiveScene().name);
			Assert.Equal(1f, Time.timeScale);
			Assert.NotEmpty(MoPubAndroid.LoadedInterstitials);
			// Only the garage route sets GarageFromPauseScreen, so the flag must equal whether the
			// target is Garage.
			Assert.Equal(scene == "Garage", RALVENIXGameConstants.GarageFromPauseScreen);
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	[Fact]
	public void PauseRestartNeedsFuelSpendsOneAndRestartsTheMissionOrFreeDrive()
	{
		Player.FreshInstall();
		Level();
		// With no fuel the first confirmed restart is refused.
		PlayerPrefs.SetInt(Car + "currentFuel", 0);
		Pause p = OpenPause();
		p.Restart();
		// Restart only shows the confirmation; nothing reloads until RestartYes.
		Assert.True(p.reallyWantToRestartPanel.activeSelf && !p.pausePanel.activeSelf);
		p.RestartYes();
		EngineHost.Frame();
		Assert.True(SceneManager.GetSceneByName("NotEnoughFuel").isLoaded && Pause.pause);
		// The refusal opens NotEnoughFuel over the still-paused level, and the mission is not
		// reloaded: the count stays at the single load from Level.
		Assert.Equal(1, missionLoads);
		PlayerPrefs.SetInt(Car + "currentFuel", 5);
		p.RestartYes();
		EngineHost.Frame(2);
		// With 5 fuel one unit is spent (5 → 4), and the mission loads again (count 1 → 2).
		Assert.Equal(4, DateMaster.instance.GetFuelByName(Car));
		Assert.Equal(2, missionLoads);
		Assert.True(RALVENIXGameConstants.restartedLevel && !Pause.pause && Time.timeScale == 1f);
		// The restart counter reads 1, and the mission name is kept in DirectLevel_FromCarUnlock.
		Assert.Equal((1, "Level_1_3"), (RALVENIXGameConstants.numberOfRestarts, RALVENIXGameConstants.DirectLevel_FromCarUnlock));

		Player.FreshInstall();
		Level("FreeDrive");
		p = OpenPause();
		// Free drive shows its own panel in place of the levels panel.
		Assert.True(p.freeDrivePanel.activeSelf);
		p.Restart();
		p.RestartYes();
		// The free-drive restart is checked after half a second of game time rather than after a
		// set number of frames. It reloads the gameplay scene, the free level and Missions
		// together.
		EngineHost.Wait(0.5f);
		Assert.Equal(new[] { "Stunt Island Free", "Level_Free", "Missions" }, Loaded());
		Assert.Equal(9, DateMaster.instance.GetFuelByName(Car));
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PauseSettingsSaveSoundSensitivityAndControls()
	{
		Player.FreshInstall();
		Level();
		// The ControlMusic and ControlSFX objects own the AudioSources that the pause sliders and
		// toggles drive.
		AudioSource music = new GameObject("Music", typeof(AudioSource)).AddComponent<ControlMusic>().GetComponent<AudioSource>();
		AudioSource sfx = new GameObject("Sfx", typeof(AudioSource)).AddComponent<ControlSFX>().GetComponent<AudioSource>();
		Pause p = OpenPause();
		p.musicSlider.value = 0.4f;
		p.UpdateMusic();
		p.sfxSlider.value = 0.3f;
		p.UpdateSFX();
		// The slider values pass straight into the volumes.
		Assert.Equal((0.4f, 0.3f), (music.volume, sfx.volume));
		// A fresh install plays sound: the first tap mutes, and the reopened pause shows each state.
		p.toggleSFX();
		// Muting effects zeroes only the effects volume and stores 0 under SFX_STATE. Music keeps
		// its 0.4.
		Assert.Equal((0.4f, 0f, 0), (music.volume, sfx.volume, PlayerPrefs.GetInt("SFX_STATE")));
		p.Resume();
		p = OpenPause();
		// The reopened pause reads the stored states: the music button shows the on sprite and the
		// effects button the mute sprite.
		Assert.Equal((p.audioOnButton, p.audioMuteButton), (p.musicButton.image.sprite, p.sfxButton.image.sprite));
		p.toggleMusic();
		Assert.Equal((0f, 0, p.audioMuteButton), (music.volume, PlayerPrefs.GetInt("MUSIC_STATE"), p.musicButton.image.sprite));
		p.sensitivitySlider.value = 7;
		p.ChangeSensitivity();
		// Sensitivity is stored per car, under "sensitivity" followed by the car name.
		Assert.Equal(7f, PlayerPrefs.GetFloat("sensitivity" + Car));
		p.steeringSensitivitySlider.value = 5;
		p.SetSteeringSensitivity();
		Assert.Equal(5, RALVENIXGameConstants.steeringSensitivity);
		p.SelectButtonControls();
		Assert.True(UIManager.ui.buttonControls.activeSelf && !UIManager.ui.steeringControls.activeSelf);
		p.flipControlsToggle.isOn = true;
		p.FlipControls();
		// Flipping swaps in the flipped button set and marks right-hand driving.
		Assert.True(UIManager.ui.buttonControlsFlipped.activeSelf && RALVENIXGameConstants.isRightHandDrivingSelected);
		p.SelectControl(1);
		// SelectControl(1) goes back to the unflipped button controls.
		Assert.True(UIManager.ui.buttonControls.activeSelf && !UIManager.ui.buttonControlsFlipped.activeSelf);
		p.OpenSettings();
		EngineHost.Frame();
		// Settings opens as its own scene, closes the pause and restarts time.
		Assert.True(SceneManager.GetSceneByName("Settings").isLoaded && !Pause.pause);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LevelEndShowsTheResultOnceThenHomeOrTheBackKeyOpenTheGarage()
	{
		foreach (bool won in new[] { true, false })
		{
			Player.FreshInstall();
			Level();
			// The older level-end screen has the back key to itself.
			Object.Destroy(Object.FindObjectOfType<RALVENIXBackButtonHelper>().gameObject);
			// The GameOver factory is replaced for this test so that the state change opens a
			// LevelEnd screen with filled fields.
			EngineHost.Scenes["GameOver"] = () => Fill(new GameObject("LevelEnd").AddComponent<LevelEnd>());
			GameManager.gameManager.currentGameState = won ? GameManager.AllGameStates.GAMEWIN : GameManager.AllGameStates.GAMELOSE;
			// Setting the game state to win or lose and stepping two frames lets the game manager
			// open GameOver.
			EngineHost.Frame(2);
			LevelEnd end = Object.FindObjectOfType<LevelEnd>();
			// A win shows the win screen and the rate-us panel; a loss shows only the lose screen.
			Assert.Equal((won, !won, won), (end.winScreen.activeSelf, end.loseScreen.activeSelf, end.rateus.activeSelf));
			Assert.False(GameData.levelWon);
			Assert.True(UIManager.IsEscapePause);
			// Both exits must land in Intro plus Garage. Only the Home button stores 100 in
			// DirectToChapter and sets homeFromLevelEnd, which the next asserts check per case.
			if (won) end.Home(); else EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame(2);
			Assert.Equal(new[] { "Intro", "Garage" }, Loaded());
			Assert.Equal(won ? 100 : 0, PlayerPrefs.GetInt("DirectToChapter"));
			Assert.Equal(won, GameConstants.homeFromLevelEnd);
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	[Fact]
	public void HealthPopupShowsDamageRepairsWithCoinsAndClosesByWhereItWasOpened()
	{
		Player.FreshInstall();
		Level();
		// The 200 purchased coins show how a repair also lowers the purchased-coin count. The
		// damage of 3.5 is below the full 10.
		PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 200);
		PlayerPrefs.SetFloat(Car + "currentDamage", 3.5f);
		NotEnoughHealthPop h = Open<NotEnoughHealthPop>("NotEnoughHealth");
		Assert.Equal(("100", "1000"), (h.repairCostText.text, h.currentCoinsText.text));
		// Fill names each sprite after its field, so the first five bar images show the mapping:
		// 3.5 gives three full bars, one half bar, then empty bars.
		Assert.Equal("fuelBarON fuelBarON fuelBarON halfHealth fuelBarOFF", string.Join(" ", h.fuelBarsCoins.Take(5).Select(i => i.sprite.name)));
		h.RepairUsingCoins();
		EngineHost.Frame();
		// The 100-coin repair takes the balance from 1000 to 900 and the purchased coins from 200
		// to 100.
		Assert.Equal((900, 100), (ScoreManager.GetCoinBalance(), ScoreManager.GetPurchasedCoins()));
		// A repair restores the full value of 10 and closes the pop-up.
		Assert.Equal(10f, GameManager.gameManager.myCar.GetComponent<VehicleDamagePersistant>().GetCurrentDamage());
		Assert.False(SceneManager.GetSceneByName("NotEnoughHealth").isLoaded || RALVENIXGameConstants.isNotEnoughHealthShowing);

		// After a failed mission the level stays: the store on top, then closing leaves for the
		// mode's level select, where the garage button opens the garage.
		UIManager.ui.missionFailedScreen.SetActive(true);
		// A visible mission-failed screen and the lose state give the pop-up the after-failure
		// context for the closing checks below.
		GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
		h = Open<NotEnoughHealthPop>("NotEnoughHealth");
		h.OpenStore();
		EngineHost.Frame();
		Assert.True(SceneManager.GetSceneByName("Store").isLoaded);
		h.ClosePOP();
		EngineHost.Frame();
		// Closing here unloads the level completely, leaving only chapter 1's level select.
		Assert.Equal(new[] { "LevelSelect_Chapter_1" }, Loaded());
		Open<NotEnoughHealthPop>("NotEnoughHealth").Garage();
		EngineHost.Frame();
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);
		// The garage route from this pop-up sets GarageFromLevelEnd.
		Assert.True(RALVENIXGameConstants.GarageFromLevelEnd);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void RepairWithTooFewCoinsOnlyShowsTheCoinsPanel()
	{
		Player.FreshInstall();
		// 50 coins is below the 100-coin repair, so the attempt must change nothing.
		Level(coins: 50);
		PlayerPrefs.SetFloat(Car + "currentDamage", 3.5f);
		NotEnoughHealthPop h = Open<NotEnoughHealthPop>("NotEnoughHealth");
		h.RepairUsingCoins();
		EngineHost.Frame();
		// Only the coins panel appears. The pop-up stays loaded, and its showing flag stays set.
		Assert.True(h.notEnoughCoinsPanel.activeSelf && RALVENIXGameConstants.isNotEnoughHealthShowing);
		Assert.Equal((50, 3.5f), (ScoreManager.GetCoinBalance(), GameManager.gameManager.myCar.GetComponent<VehicleDamagePersistant>().GetCurrentDamage()));
		Assert.True(SceneManager.GetSceneByName("NotEnoughHealth").isLoaded);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FuelPopupRefuelsWithCoinsAndCloses()
	{
		Player.FreshInstall();
		// 50 coins is below the refuel price, and zero fuel makes the pop-up relevant.
		Level(coins: 50);
		PlayerPrefs.SetInt(Car + "currentFuel", 0);
		NotEnoughFuelPop f = Open<NotEnoughFuelPop>("NotEnoughFuel");
		Assert.True(RALVENIXGameConstants.isNotEnoughFuelShowing);
		f.RefuelUsingCoins();
		Assert.True(f.notEnoughCoinsPanel.activeSelf);
		Assert.Equal(0, DateMaster.instance.GetFuelByName(Car));
		// Coins bought in the store close the panel on the way back.
		PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 1000);
		// Rechecking after the balance rises hides the coins panel without another tap.
		f.CheckIfPlayerHaveEnoughCoins();
		Assert.False(f.notEnoughCoinsPanel.activeSelf);
		f.RefuelUsingCoins();
		EngineHost.Frame();
		// The refuel takes 100 coins (1000 → 900), leaves 2 fuel and closes the pop-up.
		Assert.Equal((900, 2), (ScoreManager.GetCoinBalance(), DateMaster.instance.GetFuelByName(Car)));
		Assert.False(SceneManager.GetSceneByName("NotEnoughFuel").isLoaded || RALVENIXGameConstants.isNotEnoughFuelShowing);
		Open<NotEnoughFuelPop>("NotEnoughFuel").ClosePOP();
		EngineHost.Frame();
		Assert.False(SceneManager.GetSceneByName("NotEnoughFuel").isLoaded);
		// The level's sound is off while a video plays and back on at its end.
		Open<NotEnoughFuelPop>("NotEnoughFuel").WatchAd();
		// Sound is checked at once after the tap and again two frames later.
		Assert.False(GameManager.gameManager.GetComponent<AudioSource>().enabled);
		EngineHost.Frame(2);
		Assert.True(GameManager.gameManager.GetComponent<AudioSource>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CrashScreenUpgradesRepairsRefuelsAndSellsTheRecommendedCar()
	{
		Player.FreshInstall();
		Level();
		PlayerPrefs.SetFloat(Car + "currentDamage", 3.5f);
		QuickUpgrade q = null;
		// EngineHost.Build runs the factory to make the crash screen with filled fields.
		EngineHost.Build(() => q = Fill(new GameObject("QuickUpgrade").AddComponent<QuickUpgrade>()));
		EngineHost.Frame();
		// The engine price is the first speed step from Prefab (500). The repair price is 100 for
		// the 3.5 damage.
		Assert.Equal(("500", "100"), (q.engineUpgradeCostText.text, q.repairCost.text));
		q.UpgradeCarSpeed();
		EngineHost.Frame();
		Assert.Equal((500, 1), (ScoreManager.GetCoinBalance(), q.currentCarUpgrades.CurrentLevelSpeed));
		// After one step the balance is 500 (1000 − 500), and the shown price moves to the second
		// step, 1000.
		Assert.Equal("1000", q.engineUpgradeCostText.text);
		q.RepairCar();
		// The repair takes 100 more (500 → 400) and restores the damage value to 10.
		Assert.Equal((400, 10f), (ScoreManager.GetCoinBalance(), GameManager.gameManager.myCar.GetComponent<VehicleDamagePersistant>().GetCurrentDamage()));
		q.UpgradeCarBrakes();
		// Brakes cost 500 against 400 coins, so only the coins panel appears and the brake level
		// stays 0.
		Assert.True(q.notEnoughCoinsPanel.activeSelf);
		Assert.Equal(0, q.currentCarUpgrades.CurrentLevelBrakes);
		q.CloseNotEnoughCoinsPanel();
		q.AddFuel();
		EngineHost.Frame();
		// AddFuel opens the fuel pop-up over the crash screen.
		Assert.True(SceneManager.GetSceneByName("NotEnoughFuel").isLoaded);
		q.ShowRecommendedCarPopUp();
		Assert.True(q.newCarPanel.activeSelf && !q.upgradePanel.activeSelf);
		Assert.Equal("UNLOCK FOR 2500 coins now!", q.showCarText.text);
		PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, 3000);
		q.GetCar();
		EngineHost.Frame();
		// Unlocking the recommended car takes 2500 of the 3000 coins and makes it the current car.
		Assert.Equal((500, Better), (ScoreManager.GetCoinBalance(), PlayerPrefs.GetString("CurrentCar")));
		Assert.True(P31Prefs.getBool("CarIsUnlock_" + Better) && !q.newCarPanel.activeSelf);
		// The new car comes after the needed one in the list and is faster: nothing is offered.
		GameManager.gameManager.carNameNeeded = Car;
		// An offered car appears as a new Cars instance, so an unchanged count shows that nothing
		// was offered.
		int shown = Object.FindObjectsOfType<Cars>().Length;
		q.ShowRecommendedCarPopUp();
		Assert.Equal(shown, Object.FindObjectsOfType<Cars>().Length);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PreLevelPromptFlagsUpgradesOffersTheBetterCarAndDriveStartsTheLevel()
	{
		Player.FreshInstall();
		// The requirement asks for engine level 1 on the player's car, which sits at level 0. Only
		// the speed blip lights, and the car offer stays hidden.
		QuickUpgradeGlobal g = Prompt(Car, 1, 1000);
		Assert.True(g.upgradePanel.activeSelf && g.speedBlip.activeSelf && !g.brakeBlip.activeSelf && !g.newCarPanel.activeSelf);
		Assert.Equal("Engine Upgrade Required", g.headerText.text);
		g.LetsUpgrade();
		// A second tap before the level loads charges nothing more.
		g.LetsUpgrade();
		// The first tap buys one engine step for 500. The second finds the requirement met and
		// charges nothing.
		Assert.Equal((500, 1), (ScoreManager.GetCoinBalance(), g.currentCarUpgrades.CurrentLevelSpeed));
		// The level loads after a short delay, so game time is waited out and then the gameplay
		// and mission scenes are listed.
		EngineHost.Wait(0.2f);
		Assert.Equal(new[] { "Stunt Island Free", "Level_1_3" }, Loaded());
		Back();
		// The back key in the started level opens the pause.
		Assert.True(Pause.pause);

		Player.FreshInstall();
		// The requirement names the other car, so the car offer replaces the upgrade panel.
		g = Prompt(Better, 0, 3000);
		Assert.True(g.newCarPanel.activeSelf && !g.upgradePanel.activeSelf);
		Assert.Equal("UNLOCK FOR 2500 coins now!", g.showCarText.text);
		g.GetCar();
		// The 2500-coin unlock leaves 500 of the 3000 and switches the current car.
		Assert.Equal((500, Better), (ScoreManager.GetCoinBalance(), PlayerPrefs.GetString("CurrentCar")));
		EngineHost.Wait(0.2f);
		Assert.Equal(new[] { "Stunt Island Free", "Level_1_3" }, Loaded());

		// Nothing to offer: the button reads "Drive!"; the back key leaves the prompt instead.
		Player.FreshInstall();
		// The requirement is the player's car at engine level 0, which is already met, so there is
		// nothing to offer.
		g = Prompt(Car, 0, 1000);
		Assert.Equal("Drive!", g.letsUpgradeText.text);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame(2);
		// Escape drops the prompt and leaves the chapter's level select alone, clearing the
		// showing flag.
		Assert.Equal(new[] { "LevelSelect_Chapter_1" }, Loaded());
		Assert.False(RALVENIXGameConstants.isShowingUpgradeAndRecommendation);
		Assert.Empty(EngineHost.Exceptions);

		// An engine at its top level, still short of the required car's, is not offered again.
		Player.FreshInstall();
		// Level 2 is the last step in Prefab's table, whose price is 0.
		PlayerPrefs.SetInt(Car + "SpeedLevel", 2);
		g = Prompt(Better, 2, 1000);
		Assert.Equal("Drive!", g.letsUpgradeText.text);
		g.LetsUpgrade();
		EngineHost.Wait(0.2f);
		// Neither coins nor engine level change: 1000 coins are kept and the engine stays at 2.
		Assert.Equal((1000, 2), (ScoreManager.GetCoinBalance(), PlayerPrefs.GetInt(Car + "SpeedLevel")));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BackKeyClosesOneLayerAPressInEachScene()
	{
		Player.FreshInstall();
		Level("FreeDrive");
		Back();
		// The first press pauses and stops time, and the second resumes.
		Assert.True(Pause.pause && UIManager.IsEscapePause && Time.timeScale == 0f);
		Back();
		Assert.True(!Pause.pause && Time.timeScale == 1f);
		// A third press pauses again, so Pause.pause exists for opening Settings.
		Back();
		Pause.pause.OpenSettings();
		EngineHost.Frame();
		Back();
		// Back from Settings returns to the pause rather than to play.
		Assert.True(Pause.pause && !SceneManager.GetSceneByName("Settings").isLoaded);
		Pause.pause.Restart();
		Back();
		// Back from the restart confirmation returns to the pause panel.
		Assert.True(Pause.pause.pausePanel.activeSelf && !Pause.pause.reallyWantToRestartPanel.activeSelf);
		PlayerPrefs.SetInt(Car + "currentFuel", 0);
		Pause.pause.RestartYes();
		EngineHost.Frame();
		Back();
		// Back from the fuel pop-up closes only that pop-up; the pause stays.
		Assert.True(Pause.pause && !SceneManager.GetSceneByName("NotEnoughFuel").isLoaded);
		Back();
		Assert.False(Pause.pause);

		// The crash screen: the health pop-up closes first, then the lost level leaves.
		EngineHost.Build(() => Fill(new GameObject("QuickUpgrade").AddComponent<QuickUpgrade>()));
		Object.FindObjectOfType<QuickUpgrade>().RepairCarOpen();
		EngineHost.Frame(2);
		Back();
		// The first press removes only the pop-up and leaves the gameplay and mission scenes.
		Assert.Equal(new[] { "Stunt Island Free", "Level_1_3" }, Loaded());
		Back();
		// In free-drive mode the lost level leaves for the free-drive level select.
		Assert.Equal("LevelSelectFreeDrive", SceneManager.GetActiveScene().name);
		Back();
		// Once ChapterSelect is active, its locked-chapter pop-up is shown so the next press has a
		// layer to close.
		ChapterSelect._inst.chapterLockedPopup.SetActive(true);
		Back();
		// The press closes the pop-up and stays on ChapterSelect.
		Assert.True(!ChapterSelect._inst.chapterLockedPopup.activeSelf && SceneManager.GetActiveScene().name == "ChapterSelect");
		Back();
		Assert.Equal("Intro", SceneManager.GetActiveScene().name);

		// The level-end screen: its feedback panel, the new-car pop-up, then the mode's level select.
		SceneManager.LoadScene("Stunt Island Free");
		EngineHost.Frame(2);
		// The GameOver factory from Level is in place here, so the lose state opens a GameOver
		// screen whose feedback panel carries a FeedbackScript.
		GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
		EngineHost.Frame(2);
		GameOver._inst.FeedbackPanel.SetActive(true);
		SceneManager.LoadScene("CarUnlocked", LoadSceneMode.Additive);
		EngineHost.Frame();
		// The press closes the feedback panel first.
		Back();
		Assert.False(GameOver._inst.FeedbackPanel.activeSelf);
		Back();
		// The next press unloads the additive CarUnlocked scene, leaving GameOver alone.
		Assert.Equal(new[] { "GameOver" }, Loaded());
		Back();
		Assert.Equal("LevelSelectFreeDrive", SceneManager.GetActiveScene().name);
		// A chapter's level end goes back to that chapter's level select.
		RALVENIXGameConstants.GameMode = "Chapter2";
		SceneManager.LoadScene("GameOver");
		EngineHost.Frame(2);
		Back();
		// With GameMode set to Chapter2, the level select for chapter 2 is the target.
		Assert.Equal("LevelSelect_Chapter_2", SceneManager.GetActiveScene().name);

		Assert.Empty(EngineHost.Exceptions);
	}

	static void Back()
	{
		EngineHost.PressKey(KeyCode.Escape);
		// Two frames let the key be handled and any scene change it starts finish.
		EngineHost.Frame(2);
	}

	// The prompt over the chapter's level select, before level 3, whose requirement is the given car
	// and engine level.
	static QuickUpgradeGlobal Prompt(string car, int engineLevel, int coins)
	{
		// start is false, so only Intro is loaded. Its factory made a five-slot requirements array
		// with every slot null.
		Level(coins: coins, start: false);
		// Slot 2 is level 3's requirement, matching startLevelNo 3 from Level.
		LevelRequirements._inst.requirements[2] = new Requirement { carName = car, engineLevel = engineLevel };
		SceneManager.LoadScene("LevelSelect_Chapter_1");
		SceneManager.LoadScene("QuickUpgradeGlobal", LoadSceneMode.Additive);
		// Three frames let both scenes build before the static instance is read.
		EngineHost.Frame(3);
		return QuickUpgradeGlobal._inst;
	}

	static T Open<T>(string scene) where T : Object
	{
		// Two frames let the additive scene's factory run and the screen start before it is looked
		// up.
		SceneManager.LoadScene(scene, LoadSceneMode.Additive);
		EngineHost.Frame(2);
		return Object.FindObjectOfType<T>();
	}

	// The title scene's kept-alive helpers, then the mode's level: "Stunt Island Free" holds the
	// managers, the player's car and the fuel and car lists, the mission scene "Level_1_3" only counts
	// its loads; the overlay scenes hold their screens.
	static void Level(string mode = "Chapter1", int coins = 1000, bool start = true)
	{
		RALVENIXGameConstants.GameMode = mode;
		// The third level of chapter 1, which matches the mission scene registered below.
		RALVENIXGameConstants.startLevelNo = 3;
		RALVENIXGameConstants.MissionName = "Level_1_3";
		PlayerPrefs.SetString("CurrentCar", Car);
		// The coins argument sets the plain balance key. The purchased-coin key is left to
		// Player.FreshInstall.
		PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, coins);
		Prefab(Car, 180);
		Prefab(Better, 220);
		// Zeroed before the mission scene first loads, so one start counts as 1.
		missionLoads = 0;
		EngineHost.Scenes["Intro"] = () =>
		{
			foreach (Type t in new[] { typeof(DateMaster), typeof(CarDynamicData), typeof(LevelDataManager), typeof(RALVENIXBackButtonHelper), typeof(RALVENIXAdHelper) })
				new GameObject(t.Name).AddComponent(t);
			// Five null requirements. Prompt fills only the slot it needs.
			new GameObject("LevelRequirements").AddComponent<LevelRequirements>().requirements = new Requirement[5];
		};
		EngineHost.Scenes["Stunt Island Free"] = () =>
		{
			Object.Instantiate(Resources.Load<GameObject>("CarsPrefab/" + Car));
			// The game manager carries an AudioSource because pausing and the ad flow switch that
			// component.
			new GameObject("Game Manager", typeof(AudioSource)).AddComponent<GameManager>().carNameNeeded = Better;
			Fill(new GameObject("UIManager").AddComponent<UIManager>());
			new GameObject("AudioManager", typeof(AudioListener)).AddComponent<AudioManager>();
			Lists();
		};
		EngineHost.Scenes["Level_1_3"] = () => missionLoads++;
		EngineHost.Scenes["QuickUpgradeGlobal"] = () => { Lists(); Fill(new GameObject("QuickUpgradeGlobal").AddComponent<QuickUpgradeGlobal>()); };
		EngineHost.Scenes["GameOver"] = () => Fill(new GameObject("GameOver").AddComponent<GameOver>()).FeedbackPanel.AddComponent<FeedbackScript>();
		// Every plain overlay scene builds one object with its screen component, filled by Fill.
		foreach ((string scene, Type screen) in new[] { ("Pause", typeof(Pause)), ("NotEnoughHealth", typeof(NotEnoughHealthPop)), ("NotEnoughFuel", typeof(NotEnoughFuelPop)), ("Settings", typeof(Settings)), ("CarUnlocked", typeof(NewCarUnlocked)), ("ChapterSelect", typeof(ChapterSelect)) })
			EngineHost.Scenes[scene] = () => Fill(new GameObject(scene).AddComponent(screen));
		// Launched offline, so the car data (repair costs) is the bundled file's.
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		EngineHost.Start("Intro");
		// Reachability is restored only after launch, so the launch alone ran offline.
		EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		// With start false, the caller loads its own scene on top of Intro.
		if (start)
		{
			SceneManager.LoadScene("Stunt Island Free");
			SceneManager.LoadScene("Level_1_3", LoadSceneMode.Additive);
			EngineHost.Frame(2);
		}
	}

	static void Lists()
	{
		new GameObject("VehicleFuel").AddComponent<VehicleFuel>();
		// Garage order and speed both rise from Car (1) to Better (2). The crash-screen test
		// depends on this for its no-offer case.
		new GameObject("CarProperties").AddComponent<CarProperties>().Cars = new[] { Car, Better }.Select((n, i) => new _CarProperties { _CarName = n, _CarNumbInGarage = i + 1, _Speed = i + 1 }).ToArray();
	}

	static Pause OpenPause()
	{
		UIManager.ui._Pause();
		EngineHost.Frame(2);
		return Pause.pause;
	}

	/// <summary>
	/// Names follow SceneManager's index order, so the array asserts also check load order.
	/// DontDestroyOnLoad is dropped.
	/// </summary>
	static string[] Loaded() { return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).Where(n => n != "DontDestroyOnLoad").ToArray(); }

	// A car's prefab as the asset holds it: three upgrade steps of 500 and 1000 coins, each step
	// faster and stronger.
	static void Prefab(string name, int speed)
	{
		// The loaded prefab itself is changed, so the instance made in Stunt Island Free carries
		// these components.
		GameObject p = Resources.Load<GameObject>("CarsPrefab/" + name);
		Cars car = p.AddComponent<Cars>();
		car.carName = name;
		car.speedometer = new GameObject("speedometer").transform;
		car.tacometer = new GameObject("tacometer").transform;
		car.speedometer.parent = car.tacometer.parent = p.transform;
		p.AddComponent<RCC_CarControllerV3>();
		CarUpgrades u = p.AddComponent<CarUpgrades>();
		// The third step costs 0, the value used for the top level.
		int[] cost = { 500, 1000, 0 };
		// For a base of 180, top speeds are 180, 220 and 260, and engine torque is 1500, 2000 and
		// 2500.
		u.speedUpgrades = cost.Select((c, i) => new CarUpgrades.SpeedUpgrade { upgradeCost = c, maximumSpeed = speed + 40 * i, engineTorque = 1500 + 500 * i }).ToArray();
		u.brakeUpgrades = cost.Select((c, i) => new CarUpgrades.BrakeUpgrade { upgradeCost = c, brakeTorque = 2000 + 1000 * i }).ToArray();
		u.handlingUpgrades = cost.Select((c, i) => new CarUpgrades.HandlingUpgrade { upgradeCost = c, steeringAngleBase = 40 + 5 * i }).ToArray();
		p.AddComponent<VehicleDamagePersistant>();
	}

	// The screen's inspector fields as UI objects: panels start hidden, images carry a child label.
	static T Fill<T>(T screen) where T : Component
	{
		foreach (FieldInfo f in screen.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			// A GameObject field gets an inactive image object, so every panel starts hidden until
			// the screen shows it.
			if (t == typeof(GameObject)) f.SetValue(screen, Ui(f.Name, typeof(Image), false).gameObject);
			else if (t == typeof(GameObject[])) f.SetValue(screen, Enumerable.Range(0, 10).Select(i => Ui(f.Name + i, typeof(Image), false).gameObject).ToArray());
			else if (t == typeof(Image[])) f.SetValue(screen, Enumerable.Range(0, 10).Select(i => (Image)Ui(f.Name + i, typeof(Image))).ToArray());
			else if (t == typeof(Sprite)) f.SetValue(screen, new Func<Sprite>(() => { Sprite s = Sprite.Create(null, default, default, 1); s.name = f.Name; return s; })());
			else if (t.IsArray) f.SetValue(screen, Array.CreateInstance(t.GetElementType(), 0));
			else if (t.Namespace == "UnityEngine.UI" || t == typeof(Transform)) f.SetValue(screen, Ui(f.Name, t));
		}
		// The slider maximum is raised from Unity's default of 1 to 10, so values like 7 and 5 are
		// not clamped.
		foreach (Slider s in screen.GetType().GetFields().Select(f => f.GetValue(screen)).OfType<Slider>()) s.maxValue = 10;
		return screen;
	}

	static Component Ui(string name, Type t, bool active = true)
	{
		// Every element is built with a RectTransform and an Image, so Image requests reuse that
		// component.
		GameObject go = new GameObject(name, typeof(RectTransform), typeof(Image));
		go.transform.parent = new GameObject(name + " frame").transform;
		// The child Label gives components that look up a child Text something to find.
		new GameObject("Label", typeof(Text)).transform.parent = go.transform;
		go.SetActive(active);
		// The component is reused when the object already has it, and added otherwise.
		return go.GetComponent(t) ?? go.AddComponent(t);
	}
}
