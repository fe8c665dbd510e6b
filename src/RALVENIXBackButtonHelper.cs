/*
 * Turns each Escape key press, which is also the Android back button, into one step of back
 * navigation. Update checks a fixed priority chain: daily reward overlays, the feedback panel,
 * deals, the store, popups, settings, and then routing by the active scene's name. The first
 * branch that matches acts and returns, so one press closes only the topmost layer. The chain
 * reads and clears flags on RALVENIXGameConstants that other screens set, and it reaches screens
 * through their static instances, so reordering branches changes which layer a press closes.
 */
using System;
using NiobiumStudios;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RALVENIXBackButtonHelper : MonoBehaviour
{
	private void Awake()
	{
		// Unity's bool conversion on an Object is false once that object is destroyed. The first
		// helper becomes the single persistent handler, and any copy created when a scene loads
		// again removes itself.
		if (RALVENIXBackButtonHelper.instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		RALVENIXBackButtonHelper.instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Short-circuit evaluation means DailyRewardsInterface.instance is read only after the
			// flag is set, so its close button is checked only while the reward scene is expected
			// to exist.
			if (RALVENIXGameConstants.isRewardFromStore && DailyRewardsInterface.instance.buttonCloseGo.activeSelf)
			{
				RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = false;
				RALVENIXGameConstants.isRewardFromStore = false;
				SceneManager.UnloadScene("DailyReward");
				return;
			}
			if (RALVENIXGameConstants.isRewardFromInterimScreen && DailyRewardsInterface.instance.buttonCloseGo.activeSelf)
			{
				RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = false;
				RALVENIXGameConstants.isRewardFromInterimScreen = false;
				SceneManager.UnloadScene("DailyReward");
				return;
			}
			// The feedback panel is hidden through FeedbackScript first, and then the panel object
			// itself is deactivated.
			if (InterimScreen.instance != null && InterimScreen.instance.feedbackPanel.activeSelf)
			{
				FeedbackScript.feedbackScript.HideFeedBackPanel();
				InterimScreen.instance.feedbackPanel.SetActive(false);
				return;
			}
			// When a Deals object exists, this branch is taken and the store and every later check
			// are skipped, even if Deals does not return.
			if (UnityEngine.Object.FindObjectOfType<Deals>() != null)
			{
				if (UnityEngine.Object.FindObjectOfType<Deals>() != null)
				{
					UnityEngine.Object.FindObjectOfType<Deals>().BackFromDeals();
					return;
				}
			}
			else if (RALVENIXGameConstants.isStoreLoaded && !RALVENIXGameConstants.SettingsOpen && !RALVENIXGameConstants.isRewardFromStore)
			{
				// This is reached only with no Deals object, the store loaded, settings closed and
				// no store-launched reward. Clearing the flag first keeps the next press from
				// targeting the store again.
				RALVENIXGameConstants.isStoreLoaded = false;
				// For ChapterSelect, Garage and both roadsigns scenes the banner is shown with
				// false; every other scene passes true.
				if (SceneManager.GetActiveScene().name == "ChapterSelect" || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name == "roadsigns" || SceneManager.GetActiveScene().name == "roadsigns_dusk")
				{
					MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
				}
				else
				{
					MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, true);
				}
				// Store is unloaded as an extra scene, so the scene under it stays active.
				SceneManager.UnloadSceneAsync("Store");
				if (UnityEngine.Object.FindObjectOfType<NotEnoughFuelPop>() != null)
				{
					// A fuel popup still open under the store is asked to re-run its coin check
					// after the store closes.
					UnityEngine.Object.FindObjectOfType<NotEnoughFuelPop>().CheckIfPlayerHaveEnoughCoins();
					return;
				}
			}
			else
			{
				if (RALVENIXGameConstants.isShowingUpgradeAndRecommendation)
				{
					// This assumes a QuickUpgradeGlobal object exists whenever the flag is set.
					UnityEngine.Object.FindObjectOfType<QuickUpgradeGlobal>().Back();
					return;
				}
				// Each popup check clears its own flag before closing, so later presses move past
				// it.
				if (UnityEngine.Object.FindObjectOfType<NotEnoughHealthPop>() != null)
				{
					RALVENIXGameConstants.isShowingNotEnoughHealth = false;
					UnityEngine.Object.FindObjectOfType<NotEnoughHealthPop>().ClosePOP();
					return;
				}
				if (UnityEngine.Object.FindObjectOfType<NotEnoughFuelPop>() != null)
				{
					RALVENIXGameConstants.isShowingNotEnoughFuel = false;
					UnityEngine.Object.FindObjectOfType<NotEnoughFuelPop>().ClosePOP();
					return;
				}
				if (RALVENIXGameConstants.SettingsOpen)
				{
					RALVENIXGameConstants.SettingsOpen = false;
					Settings.settings.GoBack();
					return;
				}
				// On chapter select, popups close one per press in this order. Closing the coins
				// popup also hides the locked popup, and with none open the press returns to
				// Intro.
				if (SceneManager.GetActiveScene().name == "ChapterSelect" && !RALVENIXGameConstants.isStoreLoaded)
				{
					if (ChapterSelect._inst.notEnoughCoinsPopUp.activeInHierarchy)
					{
						ChapterSelect._inst.notEnoughCoinsPopUp.SetActive(false);
						ChapterSelect._inst.chapterLockedPopup.SetActive(false);
						return;
					}
					if (ChapterSelect._inst.chapterLockedPopup.activeInHierarchy)
					{
						ChapterSelect._inst.chapterLockedPopup.SetActive(false);
						return;
					}
					if (ChapterSelect._inst.chapterUnlockedPopup.activeInHierarchy)
					{
						ChapterSelect._inst.chapterUnlockedPopup.SetActive(false);
						return;
					}
					if (ChapterSelect._inst.updatePopup.activeSelf)
					{
						ChapterSelect._inst.updatePopup.SetActive(false);
						return;
					}
					if (RALVENIXGameConstants.SettingsOpen)
					{
						RALVENIXGameConstants.SettingsOpen = false;
						Settings.settings.GoBack();
						return;
					}
					RALVENIXGameConstants.gameState = GameStates.INTRO;
					SceneManager.LoadScene("Intro");
					return;
				}
				else if (SceneManager.GetActiveScene().name == "LevelSelect_Chapter_1" || SceneManager.GetActiveScene().name == "LevelSelect_Chapter_2" || SceneManager.GetActiveScene().name == "LevelSelect_Chapter_3" || SceneManager.GetActiveScene().name == "LevelSelect_Chapter_4" || SceneManager.GetActiveScene().name == "LevelSelect_Chapter_5" || SceneManager.GetActiveScene().name == "LevelSelect_Chapter_6" || SceneManager.GetActiveScene().name == "LevelSelect_Chapter_7" || SceneManager.GetActiveScene().name == "LevelSelect_Chapter_8" || SceneManager.GetActiveScene().name == "LevelSelect_Chapter_9" || SceneManager.GetActiveScene().name == "LevelSelect_Chapter_10" || SceneManager.GetActiveScene().name == "LevelSelectLicenseTest" || SceneManager.GetActiveScene().name == "LevelSelectFreeDrive")
				{
					// With the store loaded, nothing here runs and control falls to the checks
					// after this chain.
					if (!RALVENIXGameConstants.isStoreLoaded)
					{
						if (RALVENIXGameConstants.SettingsOpen)
						{
							RALVENIXGameConstants.SettingsOpen = false;
							Settings.settings.GoBack();
							return;
						}
						// While daily rewards are open there are three outcomes. A visible close
						// button unloads the reward scene, a hidden canvas defers to the level
						// select's own back, and otherwise the press is ignored.
						if (RALVENIXGameConstants.DailyRewardOpen && DailyRewardsInterface.instance.buttonCloseGo.activeSelf)
						{
							RALVENIXGameConstants.DailyRewardOpen = false;
							RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = false;
							SceneManager.UnloadScene("DailyReward");
							return;
						}
						if (RALVENIXGameConstants.DailyRewardOpen && !DailyRewardsInterface.instance.canvas.gameObject.activeSelf)
						{
							LevelSelect.instance.BackButton();
							return;
						}
						if (RALVENIXGameConstants.DailyRewardOpen && !DailyRewardsInterface.instance.buttonCloseGo.activeSelf)
						{
							return;
						}
						// With no overlay open, a level select screen goes back to chapter select.
						RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
						SceneManager.LoadScene("ChapterSelect");
						return;
					}
				}
				// This is reached from any other scene, or from a level select while the store is
				// loaded.
				if (RALVENIXGameConstants.isNotEnoughFuelShowing)
				{
					RALVENIXGameConstants.isNotEnoughFuelShowing = false;
					UnityEngine.Object.FindObjectOfType<NotEnoughFuelPop>().ClosePOP();
					return;
				}
				else if (SceneManager.GetActiveScene().name == "GameOver")
				{
					// Every loaded scene is scanned, so an open Store scene is unloaded whether or
					// not isStoreLoaded was set.
					for (int i = 0; i < SceneManager.sceneCount; i++)
					{
						if (SceneManager.GetSceneAt(i).name == "Store")
						{
							SceneManager.UnloadSceneAsync("Store");
							return;
						}
					}
					if (RALVENIXGameConstants.isStoreLoaded)
					{
						RALVENIXGameConstants.isStoreLoaded = false;
						SceneManager.UnloadScene("Store");
						return;
					}
					// As on level select, the reward scene closes only when its close button is
					// showing; otherwise the press is ignored.
					if (RALVENIXGameConstants.DailyRewardOpen && DailyRewardsInterface.instance.buttonCloseGo.activeSelf)
					{
						RALVENIXGameConstants.DailyRewardOpen = false;
						RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = false;
						SceneManager.UnloadScene("DailyReward");
						return;
					}
					if (RALVENIXGameConstants.DailyRewardOpen && !DailyRewardsInterface.instance.buttonCloseGo.activeSelf)
					{
						return;
					}
					if (GameOver._inst.FeedbackPanel.activeInHierarchy)
					{
						FeedbackScript.feedbackScript.HideFeedBackPanel();
						GameOver._inst.FeedbackPanel.SetActive(false);
						return;
					}
					else if (NewCarUnlocked.instance != null)
					{
						// When a NewCarUnlocked instance exists but its popup is inactive, the
						// routing branch below is skipped and the press does nothing.
						if (NewCarUnlocked.instance.CarUnlockPopUpActive)
						{
							NewCarUnlocked.instance.CarUnlockPopUpActive = false;
							SceneManager.UnloadScene("CarUnlocked");
							return;
						}
					}
					else
					{
						// License, Academy and each chapter go back to their own screen; free drive
						// to its own.
						RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
						if (RALVENIXGameConstants.GameMode == "License")
						{
							SceneManager.LoadScene("LevelSelectLicenseTest");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Academy")
						{
							SceneManager.LoadScene("LevelSelect");
							return;
						}
						// For example, GameMode "Chapter3" matches at j = 3 and loads
						// "LevelSelect_Chapter_3". Only j from 1 to 10 is tried before falling
						// back to free drive.
						for (int j = 1; j < 11; j++)
						{
							if (RALVENIXGameConstants.GameMode == "Chapter" + j)
							{
								SceneManager.LoadScene("LevelSelect_Chapter_" + j);
								return;
							}
						}
						SceneManager.LoadScene("LevelSelectFreeDrive");
						return;
					}
				}
				else if (SceneManager.GetActiveScene().name == "Garage" && !RALVENIXGameConstants.isStoreLoaded)
				{
					// Either garage popup is dismissed by calling both Later methods, which
					// handles whichever one is showing.
					if (BaseGarage._inst.CarLockedPopUp.activeInHierarchy || BaseGarage._inst.NotEnoughCoinsSlider.activeInHierarchy)
					{
						BaseGarage._inst.LaterCar();
						BaseGarage._inst.LaterColorSlider();
						return;
					}
					// The origin flag is cleared before loading, so it cannot steer a later visit
					// to the garage. An unmatched mode falls back to chapter select while
					// gameState remains LEVEL_SELECT.
					if (RALVENIXGameConstants.GarageFromLevelSelect)
					{
						RALVENIXGameConstants.GarageFromLevelSelect = false;
						RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
						if (RALVENIXGameConstants.GameMode == "License")
						{
							SceneManager.LoadScene("LevelSelectLicenseTest");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Academy")
						{
							SceneManager.LoadScene("LevelSelect");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter1")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_1");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter2")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_2");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter3")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_3");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter4")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_4");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter5")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_5");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter6")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_6");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter7")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_7");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter8")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_8");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter9")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_9");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Chapter10")
						{
							SceneManager.LoadScene("LevelSelect_Chapter_10");
							return;
						}
						SceneManager.LoadScene("ChapterSelect");
						return;
					}
					else if (RALVENIXGameConstants.GarageFromLevelEnd || RALVENIXGameConstants.GarageFromInterimScreen)
					{
						// Both origin flags are cleared together because they share one return
						// route.
						RALVENIXGameConstants.GarageFromLevelEnd = false;
						RALVENIXGameConstants.GarageFromInterimScreen = false;
						RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
						if (RALVENIXGameConstants.GameMode == "License")
						{
							SceneManager.LoadScene("LevelSelectLicenseTest");
							return;
						}
						if (RALVENIXGameConstants.GameMode == "Academy")
						{
							SceneManager.LoadScene("LevelSelect");
							return;
						}
						// Modes Chapter0 to Chapter10 match; any other mode goes to chapter select, as
						// the garage's back button does.
						for (int j = 0; j < 11; j++)
						{
							if (RALVENIXGameConstants.GameMode == "Chapter" + j)
							{
								SceneManager.LoadScene("LevelSelect_Chapter_" + j);
								return;
							}
						}
						SceneManager.LoadScene("ChapterSelect");
						return;
					}
					else
					{
						// With no origin flag set, the garage goes back to chapter select.
						RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
						SceneManager.LoadScene("ChapterSelect");
						return;
					}
				}
				else
				{
					// Any other scene is treated as gameplay. A QuickUpgrade screen first closes
					// its coins panel, and otherwise leaves for level select through UIManager.
					if (UnityEngine.Object.FindObjectOfType<QuickUpgrade>() != null)
					{
						QuickUpgrade quickUpgrade = UnityEngine.Object.FindObjectOfType<QuickUpgrade>();
						if (quickUpgrade.notEnoughCoinsPanel.activeInHierarchy)
						{
							quickUpgrade.CloseNotEnoughCoinsPanel();
							return;
						}
						UIManager.ui.LevelLoseLevelSelect();
						return;
					}
					else if (UnityEngine.Object.FindObjectOfType<Pause>() != null)
					{
						// An open pause menu resumes only in game and only while neither
						// confirmation panel is showing; otherwise the press is ignored.
						if (GameManager.gameManager.currentGameState == GameManager.AllGameStates.INGAME)
						{
							Pause pause = UnityEngine.Object.FindObjectOfType<Pause>();
							if (!pause.reallyWantToQuitPanel.activeInHierarchy && !pause.reallyWantToRestartPanel.activeInHierarchy)
							{
								UnityEngine.Object.FindObjectOfType<Pause>().Resume();
								return;
							}
						}
					}
					else if (!UIManager.IsEscapePause && UIManager.ui != null)
					{
						// The game pauses only in game with no LoadingScene object present.
						// Setting IsEscapePause blocks this branch from pausing again while the
						// flag stays set.
						if (GameManager.gameManager.currentGameState == GameManager.AllGameStates.INGAME && UnityEngine.Object.FindObjectOfType<LoadingScene>() == null)
						{
							UIManager.ui._Pause();
							UIManager.IsEscapePause = true;
							return;
						}
					}
				}
			}
		}
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// This holds the surviving helper that Awake compares against; it is static, so it outlives
	/// scene loads.
	/// </summary>
	private static RALVENIXBackButtonHelper instance = null;
}
