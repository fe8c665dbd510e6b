/*
 * Holds the game's shared values in layers with different lifetimes. Constants are fixed at
 * compile time. Public static fields are seeded with defaults that other code may overwrite for
 * the session, and runtime flags start again from their initializers on each launch. Properties
 * read and write PlayerPrefs and cache nothing: each get reads the store again, with a default for
 * a missing key, and each set goes through SetBool, SetInt, SetPrice or an inline save, so the
 * value is flushed to disk before the setter returns. The helper methods at the end derive strings
 * and durations from GameMode, car names, GamePlayCounter and levelStartTime.
 */
using UnityEngine;
using System;

/// <summary>
/// The game's shared settings: ids and keys, the built-in defaults that RALVENIXDynamic overwrites
/// from the remote settings, runtime flags that reset on launch, and the values that must survive
/// a restart (purchases, settings, once-per-install flags, counters), which live in PlayerPrefs.
/// </summary>
public static class RALVENIXGameConstants
{
	// Server stand-in on this machine (stubs/server); every URL below points at it.
	public const string dynamicDataLink = "http://127.0.0.1:8642/remote_settings.json";
	public const string RateUsLink = "http://127.0.0.1:8642/";
	public const string Environment = "production";
	public const string AppScreenPNSiOSs = "http://127.0.0.1:8642/";
	public const string AppScreenPNSiOSp = "http://127.0.0.1:8642/";

	// Ad units, app keys and sender ids: placeholders.
	public const string mopubBannerPhoneID = "banner-phone-unit";
	public const string mopubBannerTabID = "banner-tab-unit";
	public const string mopubExitAdPhoneID = "exit-ad-phone-unit";
	public const string mopubExitAdTabID = "exit-ad-tab-unit";
	public const string mopubInterstitialPhoneID = "interstitial-phone-unit";
	public const string mopubInterstitialTabID = "interstitial-tab-unit";
	public const string SUPERSONIC_APPLICATION_KEY = "ironsource-app-key";
	public const string PNSID = "push-sender-id";

	public const string ACH_Automobile_Specialist = "achievement-automobile-specialist";
	public const string ACH_Confident_Newbie = "achievement-confident-newbie";
	public const string ACH_Skilled_Novice = "achievement-skilled-novice";
	public const string ACH_Ramp_Lover = "achievement-ramp-lover";
	public const string ACH_Speed_Hero = "achievement-speed-hero";

	// PlayerPrefs keys (the two stars/score keys are prefixes of "Level_<chapter>_<level>").
	public const string KEY_COINBALANCE = "CoinBalance";
	public const string KEY_COINBALANCE_PURCHASE = "CoinBalancePurchase";
	/// <summary>
	/// The full key appends "Level_", the chapter, "_" and the level: ScoreManager checks chapter
	/// 3, level 5 by reading "Stars_Level_3_4", the stars of level 4.
	/// </summary>
	public const string KEY_LEVELSTARS = "Stars_";
	public const string KEY_LEVELAVGSCORE = "AvgScore_";

	// The starting coins of a new install (DateMaster grants them on the first launch).
	public const int DefaultCoinBalance = 500;

	// Built-in defaults, overwritten by the remote settings for the running session.
	public static int InterstitialTimer = 30;
	public static int CoinPack_1 = 1000;
	public static int CoinPack_2 = 2500;
	public static int CoinPack_3 = 6000;
	public static int CoinPack_4 = 15000;
	public static int RewardedAdNoAdsTimer = 300;
	public static int ts_crz_001Coins = 2000;
	public static int gr_spt_001Coins = 2500;
	public static int ts_cup_003Coins = 3000;
	public static int hm_suv_011Coins = 3500;
	public static int ts_mus_002Coins = 4000;
	public static int hm_spt_025Coins = 4500;
	public static int ts_mus_007Coins = 5000;
	public static int ts_mus_008Coins = 5500;
	public static int ts_mus_009Coins = 6000;
	public static int ts_mus_011Coins = 6500;
	public static int ts_spt_003Coins = 7000;
	public static int ts_suv_001Coins = 7500;
	public static int ua_spt_002Coins = 8000;
	public static int ts_suv_005Coins = 8500;
	public static float latest_version = 1.1f;
	public static int UnlockOnRetries = 3;
	public static int isAlsoPlayOn = 0;
	public static int colorsliderunlock_coins = 500;
	public static int RewardVideo_Coins = 100;
	public static int free_drive_ad_timer = 120;
	public static int PortalActiveTimer = 30;
	public static int UnlockFreeDrive_Coins = 5000;
	public static int stunt_city_coin_multiplier = 2;
	public static int IsInGameBannerOn = 0;
	public static int Revive_Coins_1 = 100;
	public static int Revive_Coins_2 = 200;
	public static int Revive_Coins_3 = 300;
	public static int Revive_credits_awarded = 1;
	public static int InterimScreenCarPriceRange = 1000;
	public static int Grace_plays = 3;
	public static string Grace_plays_message = "Connect to the internet to play more levels.";
	/// <summary>
	/// Seconds per fuel unit, read by VehicleFuel.nextFuelInTime: with 600 here and 120 seconds
	/// gone since the saved fuel time, 480 seconds remain and the label reads "00h:08m:00s".
	/// </summary>
	public static int RefuelTimeInSec = 600;
	public static int RefuelCostPerFuel = 50;
	public static int chapter_2_unlock_req = 10;
	public static int chapter_3_unlock_req = 20;
	public static int chapter_4_unlock_req = 30;
	public static int chapter_5_unlock_req = 40;
	public static int RewardFuel = 2;
	/// <summary>
	/// VehicleDamagePersistant.RepairCar clamps to 10, so a car at 9 that gets these 2 units ends
	/// at 10, not 11.
	/// </summary>
	public static int RewardHealth = 2;
	public static string Chapter1DynamicLevelDataURL = "http://127.0.0.1:8642/chapter1_level_data.json";
	/// <summary>
	/// Has no initializer, so it is null until something assigns it, unlike the chapter 1 level
	/// data URL above it.
	/// </summary>
	public static string CarDataURL;
	// Their lengths fix how many entries RALVENIXDynamic reads from the remote settings.
	public static int[] intermScreenComboUpsellOrder = { 0, 1, 2, 3 };
	/// <summary>
	/// The amounts are strings, so a reader must parse them; both arrays hold seven entries and
	/// start identical.
	/// </summary>
	public static string[] dailyRewards = { "100", "200", "300", "400", "500", "600", "1000" };
	public static string[] dailyRewards_alternate = { "100", "200", "300", "400", "500", "600", "1000" };
	/// <summary>
	/// Also null until assigned; SavedStoreOrder below falls back to its own literal order, not to
	/// this array.
	/// </summary>
	public static string[] originalStoreOrder;

	// Store price labels; the billing's product data replaces them when it comes back.
	public static string No_Ads_IAP = "$ 1.99";
	public static string Coin_Pack_1_IAP = "$ 0.99";
	public static string Coin_Pack_2_IAP = "$ 1.99";
	public static string Coin_Pack_3_IAP = "$ 4.99";
	public static string Coin_Pack_4_IAP = "$ 9.99";
	public static string Combo_Pack_IAP = "$ 4.99";
	public static string Combo_AllInOne_IAP = "$ 9.99";
	public static string Fuel_Pump_IAP = "$ 2.99";

	// Runtime state; resets on every launch.
	public static GameStates gameState = GameStates.INTRO;
	/// <summary>
	/// Empty until a mode is chosen. While it is empty, ChapterName returns "",
	/// ScoreManager.IsLevelUnlocked uses chapter 0, and UIManager.LevelLoseLevelSelect falls
	/// through to "LevelSelectFreeDrive".
	/// </summary>
	public static string GameMode = "";
	public static int Last_Current_Index;
	public static int startLevelNo;
	public static int levelNumMission;
	public static string MissionName;
	public static string DirectLevel_FromCarUnlock;
	public static string levelStartSource;
	/// <summary>
	/// The initializer runs when the class is first used, so GetLevelDuration measures from that
	/// moment until a level stamps its own start time here.
	/// </summary>
	public static DateTime levelStartTime = DateTime.Now;
	public static string CurrentlyChosenCharacter = "Amelia";
	public static string advertising_ID;
	public static int CarUnlockPopUpNumber;
	public static int FreeDriveCurrentCityDay;
	public static int FreeDriveCurrentCityDusk;
	public static int numberOfRestarts;
	public static int numOfFencesBroken;
	public static int numOfLampPostsBroken;
	public static int numOfCratesBroken;
	public static int numOfBarrelsBroken;
	public static int tiltSensitivity = 3;
	public static int coinsToDouble;
	public static bool levelWon;
	public static bool restartedLevel;
	public static bool RestartedFromInGame;
	public static bool gamePaused;
	public static bool dontPause;
	public static bool isExitGamePopupActive;
	public static bool isPlayingMission;
	public static bool isStoreLoaded;
	public static bool SettingsOpen;
	public static bool DailyRewardOpen;
	public static bool ShowingDailyRewardsFromFreeGift;
	public static bool isRewardAvailable;
	public static bool isRewardFromStore;
	public static bool isRewardFromInterimScreen;
	public static bool isRewardedNoAdTimerOn;
	public static bool isShowingAdForNoAds;
	public static bool isDoubleCoin;
	public static bool isInterstitialLoaded;
	public static bool isInterstitialRequested;
	public static bool isCarsDynamicDataLoaded;
	public static bool isLevelDynamicDataLoaded;
	public static bool isNotEnoughFuelShowing;
	public static bool isNotEnoughHealthShowing;
	public static bool isShowingNotEnoughFuel;
	public static bool isShowingNotEnoughHealth;
	public static bool isShowingUpgradeAndRecommendation;
	public static bool isPNSURLOpened;
	public static bool MopubGDPRConsentDone;
	public static bool allInOneJustPurchased;
	public static bool comingFromCarUnlockPopUp;
	public static bool gracePlayPopUpShown;
	public static bool GarageFromLevelSelect;
	public static bool GarageFromLevelEnd;
	public static bool GarageFromInterimScreen;
	public static bool GarageFromPauseScreen;
	public static bool GarageGApopUp;

	public static bool IsInternetAvailable
	{
		// Re-read on every access. Unity reports only whether a carrier or local network route
		// exists, not whether a server answers, so a request can still fail while this is true.
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	// Saved values: each set writes to disk at once, like the purchase flags elsewhere in src.
	public static bool NoAdsPurchased { get { return PlayerPrefsX.GetBool("NoAdsPurchased", false); } set { SetBool("NoAdsPurchased", value); } }
	/// <summary>
	/// Like the flag above it, each of these getters reads the store on every access, with false
	/// for a missing key, so a fresh install reads every flag here as off.
	/// </summary>
	public static bool NoAdsPurchasedWithCoins { get { return PlayerPrefsX.GetBool("NoAdsPurchasedWithCoins", false); } set { SetBool("NoAdsPurchasedWithCoins", value); } }
	public static bool ComboPurchased { get { return PlayerPrefsX.GetBool("ComboPurchased", false); } set { SetBool("ComboPurchased", value); } }
	public static bool ComboAllInOnePurchased { get { return PlayerPrefsX.GetBool("ComboAllInOnePurchased", false); } set { SetBool("ComboAllInOnePurchased", value); } }
	public static bool FuelPumpPurchased { get { return PlayerPrefsX.GetBool("FuelPumpPurchased", false); } set { SetBool("FuelPumpPurchased", value); } }
	public static bool IsColorPickerPurchased { get { return PlayerPrefsX.GetBool("IsColorPickerPurchased", false); } set { SetBool("IsColorPickerPurchased", value); } }
	public static bool FreeDriveUnlockPopupShown { get { return PlayerPrefsX.GetBool("FreeDriveUnlockPopupShown", false); } set { SetBool("FreeDriveUnlockPopupShown", value); } }
	public static bool G2WGDPRPopupShown { get { return PlayerPrefsX.GetBool("G2WGDPRPopupShown", false); } set { SetBool("G2WGDPRPopupShown", value); } }
	public static bool HasBeenAskedToLogin { get { return PlayerPrefsX.GetBool("HasBeenAskedToLogin", false); } set { SetBool("HasBeenAskedToLogin", value); } }
	public static bool CarUnlockBlip { get { return PlayerPrefsX.GetBool("CarUnlockBlip", false); } set { SetBool("CarUnlockBlip", value); } }
	public static bool isPNSShown { get { return PlayerPrefsX.GetBool("isPNSShown", false); } set { SetBool("isPNSShown", value); } }
	public static bool ControlsFlipped { get { return PlayerPrefsX.GetBool("ControlsFlipped", false); } set { SetBool("ControlsFlipped", value); } }
	// Intro writes this key; it is a debug switch that stays off.
	public static bool UnlockEveryCar { get { return PlayerPrefsX.GetBool("UnlockEveryCar", false); } }

	// "drive" is the key InGameHUD saves the control choice under: 1 is right-hand driving, 2 the
	// flipped (left-hand) layout.
	public static bool isRightHandDrivingSelected { get { return PlayerPrefs.GetInt("drive") == 1; } set { SetInt("drive", value ? 1 : 2); } }

	// Chapter and free drive unlocks: 1 means unlocked, as the chapter cards (ChapterStatus) read
	// them; "unlockFree" is the free drive card's key.
	public static int IsChapter2Unlocked { get { return PlayerPrefs.GetInt("unlockChapter2"); } set { SetInt("unlockChapter2", value); } }
	/// <summary>
	/// No default is passed, so a missing key reads 0, and each chapter and the free drive key
	/// start locked until a setter writes 1.
	/// </summary>
	public static int IsChapter3Unlocked { get { return PlayerPrefs.GetInt("unlockChapter3"); } set { SetInt("unlockChapter3", value); } }
	public static int IsChapter4Unlocked { get { return PlayerPrefs.GetInt("unlockChapter4"); } set { SetInt("unlockChapter4", value); } }
	public static int IsChapter5Unlocked { get { return PlayerPrefs.GetInt("unlockChapter5"); } set { SetInt("unlockChapter5", value); } }
	public static int IsFreeDriveModeUnlocked { get { return PlayerPrefs.GetInt("unlockFree"); } set { SetInt("unlockFree", value); } }

	// Settings: 0 steering, 1 buttons; slider values.
	public static int CurrentControl { get { return PlayerPrefs.GetInt("CurrentControl", 0); } set { SetInt("CurrentControl", value); } }
	/// <summary>
	/// Defaults to 3 when unsaved; unlike tiltSensitivity above, which starts at the same 3, this
	/// value survives a restart.
	/// </summary>
	public static int steeringSensitivity { get { return PlayerPrefs.GetInt("steeringSensitivity", 3); } set { SetInt("steeringSensitivity", value); } }
	/// <summary>
	/// Floats bypass SetInt, so these two setters save inline; a missing key reads 1f.
	/// </summary>
	public static float music { get { return PlayerPrefs.GetFloat("music", 1f); } set { PlayerPrefs.SetFloat("music", value); PlayerPrefs.Save(); } }
	public static float sfx { get { return PlayerPrefs.GetFloat("sfx", 1f); } set { PlayerPrefs.SetFloat("sfx", value); PlayerPrefs.Save(); } }

	// Counters and progress.
	public static int SessionCounter { get { return PlayerPrefs.GetInt("SessionCounter", 0); } set { SetInt("SessionCounter", value); } }
	/// <summary>
	/// Counters start at 0 on a fresh install, and the setters store whatever is passed, so an
	/// increment means reading, adding and assigning back, which saves to disk once.
	/// </summary>
	public static int GamePlayCounter { get { return PlayerPrefs.GetInt("GamePlayCounter", 0); } set { SetInt("GamePlayCounter", value); } }
	public static int UpdateReminderCounter { get { return PlayerPrefs.GetInt("UpdateReminderCounter", 0); } set { SetInt("UpdateReminderCounter", value); } }
	public static int NoOFAdsWatchedForCoins { get { return PlayerPrefs.GetInt("NoOFAdsWatchedForCoins", 0); } set { SetInt("NoOFAdsWatchedForCoins", value); } }
	/// <summary>
	/// Both level counters default to 1, so level 1 counts as unlocked on a fresh install before
	/// anything is saved.
	/// </summary>
	public static int LastUnlockedLevel { get { return PlayerPrefs.GetInt("LastUnlockedLevel", 1); } set { SetInt("LastUnlockedLevel", value); } }
	public static int LastUnlockedLevelStunts { get { return PlayerPrefs.GetInt("LastUnlockedLevelStunts", 1); } set { SetInt("LastUnlockedLevelStunts", value); } }
	/// <summary>
	/// An empty string means no level has been saved as played yet.
	/// </summary>
	public static string LastPlayedLevel { get { return PlayerPrefs.GetString("LastPlayedLevel", ""); } set { PlayerPrefs.SetString("LastPlayedLevel", value); PlayerPrefs.Save(); } }

	// The version of the car data last saved by CarDynamicData (0 until the first save).
	public static float dynamicVersionCarData { get { return PlayerPrefs.GetFloat("dynamicVersionCarData", 0f); } set { PlayerPrefs.SetFloat("dynamicVersionCarData", value); PlayerPrefs.Save(); } }

	// The store tiles' order; a fresh array each read, the built-in order until one is saved.
	public static string[] SavedStoreOrder
	{
		get
		{
			// A saved array of length 0 counts as unsaved, so storing an empty order brings back
			// the eight built-in tiles below.
			string[] order = PlayerPrefsX.GetStringArray("SavedStoreOrder");
			if (order.Length > 0)
				return order;
			// A new array is built on each fallback read, so a caller changing it alters neither
			// the stored order nor later reads.
			return new string[] { "essential", "bargain", "budget", "hotDeal", "mustHave", "allInOne", "bestBuy", "fuelPump" };
		}
		set
		{
			PlayerPrefsX.SetStringArray("SavedStoreOrder", value);
			PlayerPrefs.Save();
		}
	}

	// Car price labels from the billing, saved under "<car>_IAP", the key the garage shows.
	public static string gr_spt_001_IAP { get { return GetPrice("gr_spt_001"); } set { SetPrice("gr_spt_001", value); } }
	public static string ts_cup_003_IAP { get { return GetPrice("ts_cup_003"); } set { SetPrice("ts_cup_003", value); } }
	public static string hm_suv_011_IAP { get { return GetPrice("hm_suv_011"); } set { SetPrice("hm_suv_011", value); } }
	public static string hm_spt_025_IAP { get { return GetPrice("hm_spt_025"); } set { SetPrice("hm_spt_025", value); } }
	public static string ts_mus_002_IAP { get { return GetPrice("ts_mus_002"); } set { SetPrice("ts_mus_002", value); } }
	public static string ts_crz_001_IAP { get { return GetPrice("ts_crz_001"); } set { SetPrice("ts_crz_001", value); } }
	public static string ts_mus_011_IAP { get { return GetPrice("ts_mus_011"); } set { SetPrice("ts_mus_011", value); } }
	public static string ts_mus_007_IAP { get { return GetPrice("ts_mus_007"); } set { SetPrice("ts_mus_007", value); } }
	public static string ts_mus_009_IAP { get { return GetPrice("ts_mus_009"); } set { SetPrice("ts_mus_009", value); } }
	public static string ua_spt_002_IAP { get { return GetPrice("ua_spt_002"); } set { SetPrice("ua_spt_002", value); } }
	public static string ts_mus_008_IAP { get { return GetPrice("ts_mus_008"); } set { SetPrice("ts_mus_008", value); } }
	public static string ts_suv_005_IAP { get { return GetPrice("ts_suv_005"); } set { SetPrice("ts_suv_005", value); } }
	public static string ts_suv_001_IAP { get { return GetPrice("ts_suv_001"); } set { SetPrice("ts_suv_001", value); } }

	/// <summary>
	/// Any car without a saved label shows "$ 3.99". For "ts_mus_002" the key is "ts_mus_002_IAP",
	/// and the setter writes there and flushes.
	/// </summary>
	static string GetPrice(string car) { return PlayerPrefs.GetString(car + "_IAP", "$ 3.99"); }
	static void SetPrice(string car, string price) { PlayerPrefs.SetString(car + "_IAP", price); PlayerPrefs.Save(); }
	/// <summary>
	/// Every saved bool and int setter above funnels through these two, so each assignment costs a
	/// PlayerPrefs.Save; writing many values in a row flushes once per value.
	/// </summary>
	static void SetBool(string key, bool value) { PlayerPrefsX.SetBool(key, value); PlayerPrefs.Save(); }
	static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); PlayerPrefs.Save(); }

	/// <summary>
	/// A readable car name for analytics: "ts_mus_002" gives "TS MUS 002".
	/// </summary>
	public static string GetCarName(string carName)
	{
		// A null name throws NullReferenceException, and ToUpper uses the current culture, so some
		// letters may map differently under certain device locales.
		return carName.Replace('_', ' ').ToUpper();
	}

	public static int GetGameplays()
	{
		// Returns the saved GamePlayCounter, which is 0 when the key is missing.
		return GamePlayCounter;
	}

	/// <summary>
	/// The chapter part of GameMode: "Chapter3" gives "3"; other modes ("License", "FreeDrive")
	/// are returned as they are.
	/// </summary>
	public static string ChapterName()
	{
		// The prefix test is case-sensitive. "Chapter" alone gives "", "Chapter10" gives "10", and
		// an empty GameMode comes back empty.
		return GameMode.StartsWith("Chapter") ? GameMode.Substring("Chapter".Length) : GameMode;
	}

	/// <summary>
	/// Milliseconds since LevelManager stamped levelStartTime, the interval that LogTiming takes.
	/// </summary>
	public static long GetLevelDuration()
	{
		// The cast drops the fraction, so 1234.9 elapsed milliseconds gives 1234. DateTime.Now is
		// local time, so the result follows any change to the device clock.
		return (long)(DateTime.Now - levelStartTime).TotalMilliseconds;
	}
}
