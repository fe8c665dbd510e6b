/*
 * Drives the game's title, store, ad and push helpers inside EngineHost and checks what they save,
 * show and log. StartTitle builds the Intro scene in code with the kept-alive helpers under test,
 * OpenStore loads the store over a scene, and Wired fills a component's inspector fields with
 * child objects. Serve runs a local HTTP listener on the game's data host, serving files from
 * stubs/server with regex edits from Edit, and Until pumps frames until the downloads settle.
 * Reachability is switched through EngineHost so one test can take both its online and offline
 * branch.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class StoreAdsTests
{
	/// <summary>
	/// Eight store section keys. One test serves them as store_order and expects them back from the
	/// saved copy; another uses them as the saved layout.
	/// </summary>
	static readonly string[] Reversed = { "fuelPump", "bestBuy", "allInOne", "mustHave", "hotDeal", "budget", "bargain", "essential" };

	[Fact]
	public void RemoteSettingsAreCopiedAndTheOrderSavedOfflineTheBuiltInValuesStay()
	{
		Player.FreshInstall();
		// Each Edit pair is a regex and its replacement. The last pair replaces the whole
		// store_order array, because the escaped brackets match whatever list the file holds.
		using (Serve(("remote_settings.json", Edit("\"coin_pack_1\": 1000", "\"coin_pack_1\": 1200", "\"interstitial_timer\": 30", "\"interstitial_timer\": 45",
			"\"DefaultCoins_balance\": 500", "\"DefaultCoins_balance\": 800", "\"day1\": \"100\"", "\"day1\": \"111\"",
			"\"store_order\": \\[[^\\]]*\\]", "\"store_order\": [\"" + string.Join("\",\"", Reversed) + "\"]"))))
		{
			StartTitle(typeof(RALVENIXDynamic));
			// DailyRewardsAlternate gaining entries is taken as the sign that the remote settings
			// have been handled.
			Until(() => PlayerPrefsX.GetStringArray("DailyRewardsAlternate").Length > 0);
		}
		// Online the remote values win: 1200 and 45 replace the built-in 1000 and 30, the default
		// balance becomes 800, and the first daily reward is "111".
		Assert.Equal((1200, 45, 800, "111"), (RALVENIXGameConstants.CoinPack_1, RALVENIXGameConstants.InterstitialTimer, ScoreManager.GetCoinBalance(), PlayerPrefsX.GetStringArray("DailyRewards")[0]));
		Player.Relaunch();
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		// After an offline relaunch the pack price and timer fall back to 1000 and 30, but the
		// saved balance of 800 and the saved store order remain.
		StartTitle(typeof(RALVENIXDynamic));
		Assert.Equal((1000, 30, 800), (RALVENIXGameConstants.CoinPack_1, RALVENIXGameConstants.InterstitialTimer, ScoreManager.GetCoinBalance()));
		Assert.Equal(Reversed, RALVENIXGameConstants.originalStoreOrder);
	}

	[Fact]
	public void ARemoteValueThatDoesNotParseKeepsTheBuiltInOne()
	{
		Player.FreshInstall();
		// coin_pack_2 becomes the string "2,600", which is expected to be refused, while the plain
		// 7000 for coin_pack_3 is taken.
		using (Serve(("remote_settings.json", Edit("\"coin_pack_2\": 2500", "\"coin_pack_2\": \"2,600\"", "\"coin_pack_3\": 6000", "\"coin_pack_3\": 7000"))))
		{
			StartTitle(typeof(RALVENIXDynamic));
			Until(() => PlayerPrefsX.GetStringArray("DailyRewardsAlternate").Length > 0);
		}
		Assert.Equal((2500, 7000), (RALVENIXGameConstants.CoinPack_2, RALVENIXGameConstants.CoinPack_3));
	}

	[Fact]
	public void LevelTargetsAndCarDataComeFromTheBundleOfflineAndFromTheServerOnline()
	{
		Player.FreshInstall();
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		StartTitle(typeof(LoadDynamicData), typeof(CarDynamicData));
		// Offline, the bundled data gives a star target of 100 for the first level and 14 cars,
		// with ts_suv_005 sorted last.
		Assert.Equal((100, 14, "ts_suv_005"), (PlayerPrefsX.GetIntArray("level_chapter_1_star_1")[0], CarDynamicData.carDynamicData.SortedDynamicCars.Count, CarDynamicData.carDynamicData.SortedDynamicCars.Last()._CarName));
		Player.Relaunch();
		// Raising Version to 2.0 makes the served files newer. "${1}20" needs braces because
		// "$120" would name group 120. The lazy .*? ties the Fuel edit to the first Fuel after
		// ts_crz_001, turning its 10 into 7.
		using (Serve(("chapter1_level_data.json", Edit("\"Version\": 1.0", "\"Version\": 2.0", "\"Star_1\":100", "\"Star_1\":150")),
			("car_data.json", Edit("\"Version\": 1.0", "\"Version\": 2.0", "(ts_crz_001\",\"CarNumbInGarage\":)1", "${1}20", "(ts_crz_001.*?\"Fuel\":)10", "${1}7"))))
		{
			StartTitle(typeof(LoadDynamicData), typeof(CarDynamicData));
			Until(() => RALVENIXGameConstants.isLevelDynamicDataLoaded && RALVENIXGameConstants.isCarsDynamicDataLoaded);
		}
		// Both version values now read 2, and a garage number of 20 sorts ts_crz_001 last.
		Assert.Equal((150, 2f, 2f), (PlayerPrefsX.GetIntArray("level_chapter_1_star_1")[0], PlayerPrefs.GetFloat("dynamicVersionChapter1"), RALVENIXGameConstants.dynamicVersionCarData));
		Assert.Equal("ts_crz_001", CarDynamicData.carDynamicData.SortedDynamicCars.Last()._CarName);
		VehicleFuelPerCar fuel = null;
		// A car built after the download takes its maxFuel from the new car data, so it gets 7
		// rather than 10.
		EngineHost.Build(() => { GameObject car = new GameObject("Car"); car.AddComponent<Cars>().carName = "ts_crz_001"; fuel = car.AddComponent<VehicleFuelPerCar>(); });
		Assert.Equal(7, fuel.maxFuel);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ADottedLatestVersionReadsTheSameUnderADecimalCommaLocale()
	{
		Player.FreshInstall();
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so a culture-dependent parse of "1.5" would not give
		// 1.5. The finally puts the culture back for later tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using (Serve(("remote_settings.json", Edit("\"latest_version\": 1.1", "\"latest_version\": \"1.5\""))))
			{
				StartTitle(typeof(RALVENIXDynamic));
				Until(() => PlayerPrefsX.GetStringArray("DailyRewardsAlternate").Length > 0);
			}
		}
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(1.5f, RALVENIXGameConstants.latest_version);
	}

	[Fact]
	public void PromoImagesAreSavedAndShownInTurn()
	{
		Player.FreshInstall();
		RALVENIXYoYoCaching yoyo = null;
		// Replacing the Intro builder leaves only the promo component in the scene, with its
		// fields wired.
		EngineHost.Scenes["Intro"] = () => yoyo = Wired<RALVENIXYoYoCaching>();
		// A new entry keyed "2" is spliced in at the opening brace, ahead of the entries the file
		// already holds.
		using (Serve(("remote_settings.json", Edit("\"ingame_multi_promo\": \\{", "\"ingame_multi_promo\": {\"2\": {\"image_url\": \"http://127.0.0.1:8642/promo1.png?2\", \"click_url\": \"http://127.0.0.1:8642/promo1.html\"},"))))
		{
			EngineHost.Start("Intro");
			Until(() => PlayerPrefs.HasKey("yoyo_click_url1"));
		}
		byte[] png = File.ReadAllBytes(Path.Combine(ServerDir, "promo1.png"));
		// Both saved image slots must hold exactly the bytes of the served PNG.
		Assert.All(new[] { 0, 1 }, i => Assert.Equal(png, File.ReadAllBytes(Application.persistentDataPath + "/yoyoImg_" + i + ".yoyo")));
		// The counter is read after each of three showYoYo calls: 1, 2, then 1 again, so the two
		// images alternate.
		int[] turns = Enumerable.Range(0, 3).Select(_ => { yoyo.showYoYo(); return PlayerPrefs.GetInt("currentyoyocount"); }).ToArray();
		Assert.Equal(new[] { 1, 2, 1 }, turns);
		Assert.NotNull(yoyo.GetComponentInChildren<RawImage>().texture);
	}

	[Fact]
	public void StoreShowsTheSavedOrderBalancesPricesAndWhatIsOwned()
	{
		Player.FreshInstall();
		// State is set before the store opens so that its start-up reads it: the saved order,
		// no-ads owned, 3 credits and a pending reward.
		RALVENIXGameConstants.SavedStoreOrder = Reversed;
		RALVENIXGameConstants.NoAdsPurchased = true;
		ScoreManager.CreditBalance = 3;
		RALVENIXGameConstants.isRewardAvailable = true;
		Store store = OpenStore("ChapterSelect");
		// Section positions follow the saved order; fuelPump, first in Reversed, lands at x 170.5.
		Assert.Equal(new[] { 170.5f, 655.5f, 912.5f }, new[] { store.fuelPump, store.allInOne, store.mustHave }.Select(t => t.anchoredPosition.x));
		// 500 is the fresh-install balance, and 1000 shows as "1,000". Owned no-ads reads
		// "Purchased" and its button is disabled.
		Assert.Equal(("500", "3", "1,000", "$ 0.99", "Purchased", false, "$ 2.99"), (store.totalCoinsText.text, store.totalCreditsText.text, store.coinPack_1.text,
			store.LocalizedCoinPack1.text, store.LocalizedNoAds.text, store.NoAdsButton.interactable, store.localizedFuelPump.text));
		Assert.True(store.dailyRewardButton.activeSelf && store.dailyRewardBlip.activeSelf);
		store.BackButton();
		// Reopened offline over the current scene, the daily reward button stays hidden although a
		// reward is available.
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		Assert.False(OpenStore(null).dailyRewardButton.activeSelf);
	}

	[Fact]
	public void PurchasesGrantNothingUnpaidAndExactlyWhatTheCodeGrantsWhenPaid()
	{
		Player.FreshInstall();
		PlayerPrefs.SetString("CurrentCar", "ts_crz_001");
		// The current car is ts_crz_001, yet the fuel-pump check later expects hm_suv_011 to go
		// from 3 to 10.
		PlayerPrefs.SetInt("hm_suv_011currentFuel", 3);
		Store store = OpenStore("ChapterSelect");
		Assert.True(MoPubAndroid.Banners.ContainsKey(RALVENIXGameConstants.mopubBannerPhoneID));
		StringWriter log = Player.CaptureLog();
		// Without TestSucceedNextPurchase the purchase fails: "Purchase Error" is logged and the
		// balance stays at 500.
		store.BuyCoinPack_1();
		Assert.Equal(500, ScoreManager.GetCoinBalance());
		Assert.Contains("Purchase Error", log.ToString());
		// paid arms one successful purchase, then presses the given button.
		Action<Action> paid = buy => { IAP.TestSucceedNextPurchase = true; buy(); };
		paid(store.BuyCoinPack_2);
		// Pack 2 adds 2500, so 500 + 2500 = 3000, with 2500 counted as purchased. It also sets the
		// no-ads-with-coins flag, so the banner is gone.
		Assert.Equal((3000, 2500, true), (ScoreManager.GetCoinBalance(), ScoreManager.GetPurchasedCoins(), RALVENIXGameConstants.NoAdsPurchasedWithCoins));
		Assert.Empty(MoPubAndroid.Banners);
		paid(store.BuyNoAds);
		paid(store.BuyFuelPump);
		Assert.Equal((true, true, 10), (RALVENIXGameConstants.NoAdsPurchased, RALVENIXGameConstants.FuelPumpPurchased, PlayerPrefs.GetInt("hm_suv_011currentFuel")));
		paid(store.IAP_Combo);
		Assert.True(RALVENIXGameConstants.ComboPurchased && P31Prefs.getBool("CarIsUnlock_hm_suv_011") && CarProperties._instance.Cars.All(c => c._IsCarUnlocked));
		paid(store.IAP_ComboAllInOne);
		// The all-in-one unlocks chapter 5 and free drive, stored as 1 and also as a P31Prefs
		// bool.
		Assert.Equal((true, 1, 1, true), (RALVENIXGameConstants.ComboAllInOnePurchased, RALVENIXGameConstants.IsChapter5Unlocked, RALVENIXGameConstants.IsFreeDriveModeUnlocked, P31Prefs.getBool("IsFreeDriveUnlocked")));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void OfflinePurchaseShowsTheAlertAndGrantsNothing()
	{
		Player.FreshInstall();
		Store store = OpenStore("ChapterSelect");
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		IAP.TestSucceedNextPurchase = true;
		StringWriter log = Player.CaptureLog();
		store.BuyCoinPack_4();
		Assert.Contains("[alert] NO INTERNET CONNECTION.", log.ToString());
		// The success flag is still true afterwards: the offline alert comes before any purchase
		// is attempted, so nothing is granted.
		Assert.Equal((500, true), (ScoreManager.GetCoinBalance(), IAP.TestSucceedNextPurchase));
	}

	[Fact]
	public void StartKeepsDefaultPricesAndRestoresPurchasedItems()
	{
		Player.FreshInstall();
		// Three receipts are purchased and combo2 is refunded. The refunded one must grant
		// nothing, so the all-in-one stays off and chapter 2 stays locked.
		foreach (var (sku, state) in new[] { ("removeads", GooglePurchase.GooglePurchaseState.Purchased), ("fuelpump", GooglePurchase.GooglePurchaseState.Purchased),
			("ts_suv_003", GooglePurchase.GooglePurchaseState.Purchased), ("combo2", GooglePurchase.GooglePurchaseState.Refunded) })
			IAP.androidPurchasedItems.Add(new GooglePurchase { productId = "com.ralnovan.esr." + sku, purchaseState = state });
		PlayerPrefs.SetInt("ts_crz_001currentFuel", 2);
		StartTitle(typeof(G2WIAPHelper));
		Assert.Equal(("$ 1.99", "$ 3.99"), (RALVENIXGameConstants.No_Ads_IAP, RALVENIXGameConstants.hm_suv_011_IAP));
		// Owned fuelpump refills ts_crz_001 from 2 to 10. Cars[1] is hm_suv_011 in StartTitle's
		// order.
		Assert.Equal((true, true, 10, true), (RALVENIXGameConstants.NoAdsPurchased, RALVENIXGameConstants.FuelPumpPurchased, PlayerPrefs.GetInt("ts_crz_001currentFuel"), CarProperties._instance.Cars[1]._IsCarUnlocked));
		Assert.Equal((false, 0), (RALVENIXGameConstants.ComboAllInOnePurchased, RALVENIXGameConstants.IsChapter2Unlocked));
	}

	[Fact]
	public void ASecondIAPHelperDestroysItselfAndLeavesTheFirst()
	{
		Player.FreshInstall();
		StartTitle(typeof(G2WIAPHelper));
		G2WIAPHelper first = G2WIAPHelper.instance;
		// Loading Intro runs StartTitle's builder again, which creates a second G2WIAPHelper.
		SceneManager.LoadScene("Intro");
		EngineHost.Frame(2);
		// first != null uses Unity's check for a destroyed object, so the first helper must still
		// be alive.
		Assert.True(G2WIAPHelper.instance == first && first != null);
	}

	[Fact]
	public void BannersFollowTheSceneUntilAdsAreRemoved()
	{
		Player.FreshInstall();
		StartTitle(typeof(RALVENIXAdHelper));
		// Loads the scene and runs three frames, then returns whether the phone banner is shown,
		// or null if none was ever created.
		bool? Shown(string scene)
		{
			SceneManager.LoadScene(scene);
			EngineHost.Frame(3);
			return MoPubAndroid.Banners.TryGetValue(RALVENIXGameConstants.mopubBannerPhoneID, out bool shown) ? shown : null;
		}
		// No banner exists yet in Garage. It is hidden in ChapterSelect, London_City1_Day and
		// Store, and shown in LevelSelect_Chapter_1 and GameOver.
		Assert.Equal(new bool?[] { null, false, true, false, true, false }, new[] { "Garage", "ChapterSelect", "LevelSelect_Chapter_1", "London_City1_Day", "GameOver", "Store" }.Select(Shown));
		RALVENIXGameConstants.NoAdsPurchased = true;
		Assert.False(Shown("LevelSelect_Chapter_2"));
	}

	[Fact]
	public void InterstitialsShowAtMostOncePerInterstitialTimer()
	{
		Player.FreshInstall();
		StartTitle(typeof(RALVENIXAdHelper));
		StringWriter log = Player.CaptureLog();
		// Returns the running total of shows in the log, not the shows from this call alone.
		int Shows()
		{
			RALVENIXAdHelper.CheckForInterstitial();
			EngineHost.Frame(2);
			return Regex.Matches(log.ToString(), "Show interstitial").Count;
		}
		// Right after start neither check shows an interstitial.
		Assert.Equal(new[] { 0, 0 }, new[] { Shows(), Shows() });
		EngineHost.Wait(RALVENIXGameConstants.InterstitialTimer);
		// After one InterstitialTimer the first check shows one and the second, in the same
		// window, does not.
		Assert.Equal(new[] { 1, 1 }, new[] { Shows(), Shows() });
		RALVENIXGameConstants.NoAdsPurchased = true;
		EngineHost.Wait(RALVENIXGameConstants.InterstitialTimer);
		// With no-ads owned, another full window passes without a show, so the total stays 1.
		Assert.Equal(1, Shows());
	}

	[Fact]
	public void ATabletLoadsItsOwnBannerAndInterstitialUnits()
	{
		Player.FreshInstall();
		(DisplayMetricsAndroid.WidthPixels, DisplayMetricsAndroid.HeightPixels, DisplayMetricsAndroid.XDPI, DisplayMetricsAndroid.YDPI) = (1536, 2048, 160, 160);
		// The display set above is 1536 by 2048 pixels at 160 dpi, that is 9.6 by 12.8 inches with
		// a 16-inch diagonal; the helper is expected to load the tablet units for it.
		StartTitle(typeof(RALVENIXAdHelper));
		EngineHost.Frame(3);
		Assert.Subset(MoPubAndroid.PluginUnits, new System.Collections.Generic.HashSet<string> { RALVENIXGameConstants.mopubBannerTabID, RALVENIXGameConstants.mopubInterstitialTabID });
	}

	// An expired interstitial is requested again, not shown; a failure while offline requests nothing.
	[Fact]
	public void AnExpiredInterstitialIsRequestedAgainAndAFailureOfflineRequestsNothing()
	{
		Player.FreshInstall();
		StartTitle(typeof(RALVENIXAdHelper));
		StringWriter log = Player.CaptureLog();
		(int, int) Counts() => (Regex.Matches(log.ToString(), "Show interstitial").Count, Regex.Matches(log.ToString(), "request interstitial").Count);
		// Reads MoPubManager's private static event field by name and invokes its delegate
		// directly. The helper must already have subscribed, or the field holds null.
		void Raise(string ev, params object[] args)
		{
			((Delegate)typeof(MoPubManager).GetField(ev, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).DynamicInvoke(args);
			EngineHost.Frame(2);
		}
		// Counts gives the totals of shows and requests in the log.
		RALVENIXAdHelper.CheckForInterstitial();
		EngineHost.Frame(2);
		Raise("OnInterstitialExpiredEvent", RALVENIXGameConstants.mopubInterstitialPhoneID);
		// (0, 2): nothing is shown, and a second request follows the expiry.
		Assert.Equal((0, 2), Counts());
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		Raise("OnInterstitialFailedEvent", "NO_CONNECTION", RALVENIXGameConstants.mopubInterstitialPhoneID);
		// A failure while offline adds no request, so the count stays at 2.
		Assert.Equal((0, 2), Counts());
	}

	// The level's reward screen and the level end both stand when the video's reward comes: it is paid once.
	[Fact]
	public void DoubleCoinsArePaidOnceWhenTheRewardScreenAndTheLevelEndBothStand()
	{
		Player.FreshInstall();
		StartTitle(typeof(RALVENIXAdHelper));
		UIManager ui = null;
		// GameManager, UIManager and GameOver are all live, so both can take the reward.
		EngineHost.Build(() => { Add<GameManager>().gameObject.AddComponent<AudioSource>(); ui = Wired<UIManager>(); Wired<GameOver>(); });
		RALVENIXGameConstants.coinsToDouble = GameManager.gameManager.totalCoinsEarned = 40;
		ui.WatchDoubleCoinsVideo();
		EngineHost.Frame(2);
		// 500 + 40 = 540 shows the 40 was added once; the text shows the doubled 80.
		Assert.Equal((540, "80"), (ScoreManager.GetCoinBalance(), ui.rewardTextMissionComplete.text));
	}

	[Fact]
	public void RewardedVideoGrantsFuelAdFreeTimeAndDoubleCoinsOfflineTheAlert()
	{
		Player.FreshInstall();
		PlayerPrefs.SetString("CurrentCar", "ts_crz_001");
		PlayerPrefs.SetInt("ts_crz_001currentFuel", 0);
		// A 5-second ad-free reward so that Wait(5.1f) can outlast it.
		RALVENIXGameConstants.RewardedAdNoAdsTimer = 5;
		StartTitle(typeof(RALVENIXAdHelper));
		EngineHost.Scenes["NotEnoughFuel"] = () => Wired<NotEnoughFuelPop>();
		EngineHost.Scenes["InterimScreen"] = () => { Add<GameManager>().gameObject.AddComponent<AudioSource>(); Wired<InterimScreen>(); };
		SceneManager.LoadScene("NotEnoughFuel", LoadSceneMode.Additive);
		EngineHost.Frame();
		Object.FindObjectOfType<NotEnoughFuelPop>().WatchAd();
		EngineHost.Frame(3);
		// Watching the ad gives 2 fuel (0 → 2) and unloads the popup.
		Assert.Equal((2, false), (PlayerPrefs.GetInt("ts_crz_001currentFuel"), SceneManager.GetSceneByName("NotEnoughFuel").isLoaded));
		// The ad-free offer's panel, as a free-drive interstitial leaves it open over the level.
		UIManager ui = null;
		EngineHost.Build(() => ui = Wired<UIManager>());
		ui.ShowHideRewardedAdPanel(true);
		ui.WatchAdFreeVideo();
		EngineHost.Frame(2);
		// The reward starts the ad-free timer and closes the panel; 5.1 s later the timer is off.
		Assert.True(RALVENIXGameConstants.isRewardedNoAdTimerOn && !ui.rewardedAdPanel.activeSelf);
		EngineHost.Wait(5.1f);
		Assert.False(RALVENIXGameConstants.isRewardedNoAdTimerOn);
		SceneManager.LoadScene("InterimScreen");
		EngineHost.Frame();
		// A won level's bonus, already paid once; the screen's video button pays it again.
		RALVENIXGameConstants.coinsToDouble = 40;
		InterimScreen.instance.WatchDoubleCoinsVideo();
		EngineHost.Frame(2);
		// Balance 500 + 40 = 540, while the screen shows the doubled 80.
		Assert.Equal((540, "80"), (ScoreManager.GetCoinBalance(), InterimScreen.instance.earnedCoinsText.text));
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		StringWriter log = Player.CaptureLog();
		RALVENIXAdHelper.ShowRewardedVideo();
		Assert.Contains("[alert] NO INTERNET CONNECTION.", log.ToString());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void HealthPopupVideoGivesBackRewardHealthUnits()
	{
		Player.FreshInstall();
		PlayerPrefs.SetString("CurrentCar", "ts_crz_001");
		PlayerPrefs.SetFloat("ts_crz_001currentDamage", 3.5f);
		// Components are added to the loaded prefab asset itself, so cars made from it carry them.
		GameObject prefab = Resources.Load<GameObject>("CarsPrefab/ts_crz_001");
		prefab.AddComponent<Cars>().carName = "ts_crz_001";
		prefab.AddComponent<VehicleDamagePersistant>();
		StartTitle(typeof(RALVENIXAdHelper));
		// The popup's array fields get 10 entries each.
		EngineHost.Scenes["NotEnoughHealth"] = () => Wired<NotEnoughHealthPop>(10);
		SceneManager.LoadScene("NotEnoughHealth", LoadSceneMode.Additive);
		EngineHost.Frame();
		Object.FindObjectOfType<NotEnoughHealthPop>().WatchAd();
		EngineHost.Frame(3);
		// 3.5 becomes 5.5, two units given back, and the popup scene unloads.
		Assert.Equal((5.5f, false), (PlayerPrefs.GetFloat("ts_crz_001currentDamage"), SceneManager.GetSceneByName("NotEnoughHealth").isLoaded));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void StoreVideoGivesRewardVideoCoinsAndTheBackKeyThenClosesTheStoreOfflineToo()
	{
		Player.FreshInstall();
		Store store = OpenStore("ChapterSelect");
		store.WatchVideoBtn();
		EngineHost.Frame(2);
		// The store video adds 100: 500 → 600.
		Assert.Equal(600, ScoreManager.GetCoinBalance());
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame(2);
		Assert.Null(Object.FindObjectOfType<Store>());
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		// Offline, the video button is pressed, and Escape must still close the store.
		OpenStore(null).WatchVideoBtn();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame(2);
		Assert.Null(Object.FindObjectOfType<Store>());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LocationPermissionIsAskedOncePerInstallAndNoConsentIsNeeded()
	{
		Player.FreshInstall();
		// One install started twice: the permission request is logged only on the first run, and
		// after each run GDPR does not apply and no consent is recorded.
		foreach (bool firstRun in new[] { true, false })
		{
			StringWriter log = Player.CaptureLog();
			StartTitle(typeof(RALVENIXAdHelper));
			RALVENIXAdHelper.instance.CheckPermission();
			EngineHost.Wait(1.1f);
			Assert.Equal(firstRun, log.ToString().Contains("[permission request] android.permission.ACCESS_COARSE_LOCATION"));
			Assert.False(RALVENIXAdHelper.IsGDPRApplicable() || RALVENIXGameConstants.MopubGDPRConsentDone);
			Player.Relaunch();
		}
	}

	[Fact]
	public void PushRegistrationPostsTheIdAndANotificationOpensItsUrlOnceAndIsHandledOnceAfterAFocusLoss()
	{
		Player.FreshInstall();
		StringWriter log = Player.CaptureLog();
		StartTitle(typeof(G2WPNSAndroid));
		// Registration first fails and logs the reason.
		Assert.Contains("Register Failed: SERVICE_NOT_AVAILABLE", log.ToString());
		GoogleCloudMessagingManager.RaiseRegistrationSucceeded("reg42");
		// After success, the registration id is sent; the log line shows the query built from it.
		Until(() => log.ToString().Contains("Credentials: ?registration_id=reg42&app_id=push-sender-id&app_version=1.1&apns_env=production"));
		// Of two notifications that carry URLs, only the first URL is opened.
		foreach (string url in new[] { "http://127.0.0.1:8642/promo1.html", "http://127.0.0.1:8642/other" })
			GoogleCloudMessagingManager.RaiseNotificationReceived(new System.Collections.Generic.Dictionary<string, object> { ["badge"] = 1, ["message"] = "Hi", ["open_url"] = url });
		Assert.Equal("http://127.0.0.1:8642/promo1.html", EngineHost.LastOpenedURL);
		Object.FindObjectOfType<G2WPNSAndroid>().SendMessage("OnApplicationFocus", false);
		GoogleCloudMessagingManager.RaiseNotificationReceived(new System.Collections.Generic.Dictionary<string, object> { ["badge"] = 1, ["message"] = "Hi", ["open_url"] = "" });
		// After the focus loss a third notification comes, with an empty URL; three "App Open PNS"
		// events are expected in all.
		Assert.Equal(3, AnalyticsTracker.Events.Count(e => e.Contains("App Open PNS")));
	}

	[Fact]
	public void StoreButtonsGoBackGarageSettingsDealsAndDailyReward()
	{
		Player.FreshInstall();
		Store store = OpenStore("ChapterSelect");
		store.BackButton();
		// Back from the store over ChapterSelect leaves the banner hidden and Store unloaded.
		Assert.Equal((false, false), (MoPubAndroid.Banners[RALVENIXGameConstants.mopubBannerPhoneID], SceneManager.GetSceneByName("Store").isLoaded));
		store = OpenStore("LevelSelect_Chapter_1");
		store.BackButton();
		// Over LevelSelect_Chapter_1 the banner comes back, and isStoreLoaded is cleared.
		Assert.Equal((true, false), (MoPubAndroid.Banners[RALVENIXGameConstants.mopubBannerPhoneID], RALVENIXGameConstants.isStoreLoaded));
		store = OpenStore(null);
		store.unsufficientCoinsPanel.SetActive(true);
		store.UnsufficientCoinPopupLater();
		Assert.False(store.unsufficientCoinsPanel.activeSelf);
		store.SettingsBtn();
		store.OpenDeals();
		store.DailyRewardButton();
		EngineHost.Frame();
		// Settings, Deals and DailyReward each load as their own scene, side by side.
		Assert.True(new[] { "Settings", "Deals", "DailyReward" }.All(s => SceneManager.GetSceneByName(s).isLoaded));
		Assert.True(RALVENIXGameConstants.isRewardFromStore && RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift);
		// Garage then replaces them as the active scene.
		store.GarageBtn();
		EngineHost.Frame();
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);
	}

	// The title scene's kept-alive helpers that the store and ads need, plus the given ones; Intro loads first.
	static void StartTitle(params Type[] helpers)
	{
		// The builder runs each time Intro loads, so reloading Intro repeats every helper.
		EngineHost.Scenes["Intro"] = () =>
		{
			GameObject date = new GameObject("DateMaster", typeof(DateMaster), typeof(VehicleFuel));
			CarProperties cars = Add<CarProperties>();
			// Index 0 is ts_crz_001 and index 1 is hm_suv_011; other tests index Cars by this
			// order.
			cars.Cars = new[] { "ts_crz_001", "hm_suv_011" }.Select(n => new _CarProperties { _CarName = n }).ToArray();
			// Helpers are added after DateMaster and CarProperties exist, in the order given.
			foreach (Type t in helpers) new GameObject(t.Name).AddComponent(t);
		};
		EngineHost.Start("Intro");
	}

	// The store opened additively over the given scene (null: the current one), as the game's buttons open it; the
	// title scene ran offline, then the device came online.
	static Store OpenStore(string over)
	{
		Store store = null;
		if (over != null)
		{
			// The title runs offline, and the earlier reachability comes back before the target
			// scene loads.
			NetworkReachability reach = Application.internetReachability;
			EngineHost.SetReachability(NetworkReachability.NotReachable);
			StartTitle(typeof(RALVENIXAdHelper), typeof(RALVENIXDynamic), typeof(RALVENIXBackButtonHelper));
			EngineHost.SetReachability(reach);
			SceneManager.LoadScene(over);
			EngineHost.Frame(3);
		}
		// Each array field of Store gets 8 entries.
		EngineHost.Scenes["Store"] = () => store = Wired<Store>(8);
		SceneManager.LoadScene("Store", LoadSceneMode.Additive);
		// Two frames let the store's start-up run before it is returned.
		EngineHost.Frame(2);
		return store;
	}

	static T Add<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

	// The component with a child object for each inspector field, as its scene holds them; arrays get n entries.
	static T Wired<T>(int n = 0) where T : Component
	{
		T c = Add<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
		{
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			// Private fields count only with SerializeField, and only GameObject or Component
			// types, alone or as array elements, are filled.
			if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))) continue;
			Func<object> make = () =>
			{
				GameObject g = new GameObject(f.Name);
				g.transform.SetParent(c.transform);
				return t == typeof(GameObject) ? g : g.AddComponent(t);
			};
			Array a = Array.CreateInstance(t, f.FieldType.IsArray ? n : 0);
			for (int i = 0; i < a.Length; i++) a.SetValue(make(), i);
			// Array fields get n new children each, so the default n of 0 leaves them empty.
			f.SetValue(c, f.FieldType.IsArray ? a : make());
		}
		return c;
	}

	static void Until(Func<bool> done)
	{
		// At most 1000 frames with 10 ms sleeps, so at least 10 s, before the final assert fails.
		for (int i = 0; i < 1000 && !done(); i++)
		{
			EngineHost.Frame();
			Thread.Sleep(10);
		}
		Assert.True(done());
	}

	/// <summary>
	/// Resolved from this source file's folder, not the working directory.
	/// </summary>
	static readonly string ServerDir = Path.Combine(SourceDir(), "../../stubs/server");

	/// <summary>
	/// The compiler fills file with the calling source file's path.
	/// </summary>
	static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string file = null) => Path.GetDirectoryName(file);

	// Regex replacements, in pairs, applied to a served file's text.
	static Func<string, string> Edit(params string[] pairs) => s =>
	{
		// Pairs apply in order, each to the previous result.
		for (int i = 0; i < pairs.Length; i += 2) s = Regex.Replace(s, pairs[i], pairs[i + 1]);
		return s;
	};

	// Serves stubs/server on the port dynamicDataLink names, as the game's server, with the given files edited; waits
	// while another run holds the port.
	static IDisposable Serve(params (string file, Func<string, string> edit)[] edits)
	{
		HttpListener http = null;
		// Retries up to 300 times, 100 ms apart, while the port is taken; after that the filter no
		// longer matches and the exception propagates.
		for (int tries = 0; http == null; tries++)
		{
			http = new HttpListener();
			// Only scheme, host and port of dynamicDataLink, so every path on that host is served.
			http.Prefixes.Add(new Uri(RALVENIXGameConstants.dynamicDataLink).GetLeftPart(UriPartial.Authority) + "/");
			try { http.Start(); }
			catch (HttpListenerException) when (tries < 300) { http = null; Thread.Sleep(100); }
		}
		Task.Run(async () =>
		{
			while (http.IsListening)
			{
				HttpListenerContext c;
				// Disposing the listener makes GetContextAsync throw, which ends the loop.
				try { c = await http.GetContextAsync(); }
				catch (Exception) { return; }
				string name = c.Request.Url.AbsolutePath.TrimStart('/'), path = Path.Combine(ServerDir, name);
				byte[] body = File.Exists(path) ? File.ReadAllBytes(path) : null;
				foreach (var (file, edit) in edits)
					if (file == name) body = Encoding.UTF8.GetBytes(edit(File.ReadAllText(path)));
				c.Response.KeepAlive = false;
				// A file not found on disk gets a 404.
				if (body == null) c.Response.StatusCode = 404;
				else c.Response.OutputStream.Write(body);
				c.Response.Close();
			}
		});
		// The listener is the IDisposable, so leaving the using block stops the server.
		return http;
	}
}
