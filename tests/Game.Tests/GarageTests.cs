/*
 * Plays the garage through its public button methods on scenes built in code and checks saved
 * prefs, coins, unlocks and the scenes it loads. Open gives the car prefabs their components from
 * the bundled car data, starts a title scene offline and then loads the garage. Garage reloads it
 * and waits three frames before returning the new BaseGarage. Stage and Fill build the fields a
 * scene would hold, and the static inspector hook lets a test change the car list before
 * CarProperties gets it. Shown finds the car on display, which browsing replaces.
 */
using System;
using System.Linq;
using System.Reflection;
using Prime31;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The garage, cars, fuel and deals, played through the garage scene's buttons.</summary>
public class GarageTests
{
	[Fact]
	public void BrowseShowsEachCarWithItsLockStateStatsColoursAndCamera()
	{
		Player.FreshInstall();
		// The hook makes the third car an IAP unlock and the fifth a level unlock with its own
		// text, before CarProperties receives the list.
		BaseGarage g = Open(cars => { cars[2]._UnlockByIAP = true; cars[4]._UnlockByCoin = false; cars[4]._UnlockByLevel = true; cars[4]._UnlockByLevelText = "Finish level 20"; });
		Assert.Equal("ts_crz_001", Shown().carName);
		// The first car starts unlocked and current, so its select button reads DRIVE and there is
		// no previous car.
		Assert.Equal("DRIVE", g.SelectCurrentCar.GetComponentInChildren<Text>().text);
		Assert.False(g.PreviousButton.interactable);
		// Each step waits a frame for the new car: the second is locked behind 2500 coins with no
		// select button and no Or text, and its speed text comes from the data.
		g._Next();
		EngineHost.Frame();
		Assert.Equal("gr_spt_001", Shown().carName);
		Assert.Equal("2500", g.CoinButtonText.text);
		Assert.True(g.CoinsButton.gameObject.activeSelf);
		Assert.False(g.SelectCurrentCar.gameObject.activeSelf || g.OrText.activeSelf);
		Assert.Equal("2kph", g.CarSpeed.text);
		// The colour buttons count as active through ColorButtonParent, which Fill made their
		// ancestor; the slider's parent starts hidden.
		Assert.True(g.ColorButton_1.gameObject.activeInHierarchy && g.ColorSliderButton.gameObject.activeInHierarchy && !g.ColorSliderParent.activeSelf);
		g._Next();
		EngineHost.Frame();
		// An IAP car shows both ways to pay, with the Or text between them.
		Assert.True(g.OrText.activeSelf && g.IAPButton.gameObject.activeSelf && g.CoinsButton.gameObject.activeSelf);
		Assert.Equal("$ 3.99", g.IAPButtonText.text);
		g._Next();
		// Five seconds let the camera settle on the mini bus framing, which must be within 0.1 of
		// the expected local position.
		EngineHost.Wait(5);
		Assert.Equal(BaseGarage.vehicleType.miniBus, BaseGarage.currentVehicleType);
		Assert.True((Camera.main.transform.localPosition - new Vector3(-1.04f, -1.31f, -11.19f)).magnitude < 0.1f);
		g._Next();
		EngineHost.Frame();
		// The level-unlock car shows its text, and CarNumber shows its place, 5.
		Assert.True(g.unlockByLevel.activeSelf && g.PreviousButton.interactable);
		Assert.Equal("Finish level 20", g.unlockByLevelText.text);
		Assert.Equal("5", g.CarNumber.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CoinUnlockTakesTheCoinsOnceAndMakesTheCarCurrent()
	{
		Player.FreshInstall();
		// Both the balance and the purchased-coins key hold 6000; unlocking the second car for
		// 2500 leaves 3500 in each.
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 6000);
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 6000);
		BaseGarage g = Open();
		g._Next();
		g.CoinPurchaseButton();
		// 0.3 seconds let the purchase finish: the unlock is saved under CarIsUnlock_ plus the car
		// name, the car becomes current and its button reads DRIVING.
		EngineHost.Wait(0.3f);
		Assert.Equal(3500, ScoreManager.GetCoinBalance());
		Assert.Equal(3500, ScoreManager.GetPurchasedCoins());
		Assert.True(P31Prefs.getBool("CarIsUnlock_gr_spt_001"));
		Assert.Equal("gr_spt_001", PlayerPrefs.GetString("CurrentCar"));
		Assert.False(g.CoinsButton.gameObject.activeSelf);
		Assert.Equal("DRIVING", g.SelectCurrentCar.GetComponentInChildren<Text>().text);
		Assert.Equal("3500", g.coinBalance.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TooFewCoinsShowsTheLockedPopupAndKeepsTheCarLocked()
	{
		Player.FreshInstall();
		BaseGarage g = Open();
		g._Next();
		// The default balance does not cover the second car: the locked popup shows, the balance
		// is unchanged and no unlock is saved.
		g.CoinPurchaseButton();
		Assert.True(g.CarLockedPopUp.activeSelf);
		Assert.Equal("Shucks. You don't have enough coins to unlock this car!", g.notEnoughCoinsText.text);
		Assert.Equal(RALVENIXGameConstants.DefaultCoinBalance, ScoreManager.GetCoinBalance());
		Assert.False(P31Prefs.getBool("CarIsUnlock_gr_spt_001"));
		// The popup's store button hides it, and the Store scene is loaded a frame later.
		g.CarPopUpStore();
		EngineHost.Frame();
		Assert.False(g.CarLockedPopUp.activeSelf);
		Assert.True(SceneManager.GetSceneByName("Store").IsValid());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PurchaseUnlocksACarOrEveryCarOnlyWhenPaid()
	{
		Player.FreshInstall();
		// The captured log records alerts, which is how the offline message is checked.
		var log = Player.CaptureLog();
		BaseGarage g = Open(cars => cars[1]._UnlockByIAP = true);
		g._Next();
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		g.IAPPurchaseButton();
		Assert.Contains("[alert] NO INTERNET CONNECTION.", log.ToString());
		EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		// Online but without a granted purchase, neither the car nor the combo is unlocked.
		g.IAPPurchaseButton();
		g.IAP_Combo();
		EngineHost.Wait(0.3f);
		Assert.False(P31Prefs.getBool("CarIsUnlock_gr_spt_001") || RALVENIXGameConstants.ComboPurchased);
		// TestSucceedNextPurchase is set again before each paid attempt; a paid car purchase saves
		// the unlock, shows the select button and makes the car current.
		IAP.TestSucceedNextPurchase = true;
		g.IAPPurchaseButton();
		EngineHost.Wait(0.3f);
		Assert.True(P31Prefs.getBool("CarIsUnlock_gr_spt_001") && g.SelectCurrentCar.gameObject.activeSelf);
		Assert.Equal("gr_spt_001", PlayerPrefs.GetString("CurrentCar"));
		IAP.TestSucceedNextPurchase = true;
		// The paid combo sets ComboPurchased and NoAdsPurchased, hides its button and saves an
		// unlock for every car in the data.
		g.IAP_Combo();
		EngineHost.Wait(0.3f);
		Assert.True(RALVENIXGameConstants.ComboPurchased && RALVENIXGameConstants.NoAdsPurchased && !g.ComboButton.activeSelf);
		Assert.All(Data(), c => Assert.True(P31Prefs.getBool("CarIsUnlock_" + c["CarName"])));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SelectAndBackGoByWhereTheGarageWasOpenedFrom()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.GameMode = "License";
		// Opened from a License level end, Back goes to the license level select.
		RALVENIXGameConstants.GarageFromLevelEnd = true;
		Open().BackToChapterSelectButton();
		EngineHost.Frame();
		Assert.Equal("LevelSelectLicenseTest", SceneManager.GetActiveScene().name);
		RALVENIXGameConstants.GameMode = "Chapter2";
		RALVENIXGameConstants.GarageFromLevelSelect = true;
		// Opened from a Chapter 2 level select, SelectCar returns there; the next SelectCar, with
		// that origin used up, goes to ChapterSelect, and the current car stays the first.
		Garage().SelectCar();
		EngineHost.Frame();
		Assert.Equal("LevelSelect_Chapter_2", SceneManager.GetActiveScene().name);
		Garage().SelectCar();
		EngineHost.Frame();
		Assert.Equal("ChapterSelect", SceneManager.GetActiveScene().name);
		Assert.Equal("ts_crz_001", PlayerPrefs.GetString("CurrentCar"));
		// After a level past the grace plays: offline shows the popup, an empty tank the fuel
		// popup, else a unit is spent and the next level loads.
		RALVENIXGameConstants.GameMode = "Chapter1";
		RALVENIXGameConstants.startLevelNo = 5;
		RALVENIXGameConstants.GarageFromLevelEnd = true;
		// The garage below reloads for a level 5 Chapter 1 start after a level end, with a
		// GameManager built by EngineHost.Build.
		EngineHost.Build(() => new GameObject("GameManager").AddComponent<GameManager>());
		BaseGarage g = Garage();
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		g.SelectCar();
		Assert.True(g.noInternetPopup.activeSelf);
		EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		// Fuel is saved per car under its name plus currentFuel: 0 opens NotEnoughFuel, while 3 is
		// cut to 2 as the Loading scene loads.
		PlayerPrefs.SetInt("ts_crz_001currentFuel", 0);
		g.SelectCar();
		EngineHost.Frame();
		Assert.True(SceneManager.GetSceneByName("NotEnoughFuel").IsValid());
		PlayerPrefs.SetInt("ts_crz_001currentFuel", 3);
		g.SelectCar();
		EngineHost.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("ts_crz_001currentFuel"));
		Assert.True(SceneManager.GetSceneByName("Loading").IsValid());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BackKeyClosesTheLockedPopupThenLeavesForWhereTheGarageWasOpened()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.GameMode = "Chapter2";
		RALVENIXGameConstants.GarageFromLevelSelect = true;
		BaseGarage g = Open();
		// The back-button helper is built into the open scene, so Escape presses reach it.
		EngineHost.Build(() => new GameObject("RALVENIXBackButtonHelper").AddComponent<RALVENIXBackButtonHelper>());
		g._Next();
		g.CoinPurchaseButton();
		Assert.True(g.CarLockedPopUp.activeSelf);
		// Each press is given two frames; the first only closes the popup and the garage stays.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame(2);
		Assert.False(g.CarLockedPopUp.activeSelf);
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);
		// The second press leaves for the Chapter 2 level select and clears GarageFromLevelSelect.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame(2);
		Assert.Equal("LevelSelect_Chapter_2", SceneManager.GetActiveScene().name);
		Assert.False(RALVENIXGameConstants.GarageFromLevelSelect);
		// Opened from a free drive level end (the health pop-up), the key goes to chapter select.
		(RALVENIXGameConstants.GameMode, RALVENIXGameConstants.GarageFromLevelEnd) = ("FreeDrive", true);
		Garage();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame(2);
		Assert.Equal("ChapterSelect", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void UpgradesCostCoinsUpToTheTopLevel()
	{
		Player.FreshInstall();
		// With 1600 coins the speed tiers cost 500 then 1000 from the car data, leaving 1600 − 500
		// − 1000 = 100 at level 2, where the cost reads Max and the third press changes nothing.
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 1600);
		BaseGarage g = Open();
		Assert.Equal("500", g.engineUpgradeCostText.text);
		g.UpgradeCarSpeed();
		EngineHost.Frame();
		Assert.Equal("1000", g.engineUpgradeCostText.text);
		// Bar sprites carry names, so the names show which bars are lit.
		Assert.Equal(new[] { "upgradeON", "upgradeON", "upgradeOFF" }, g.engineBars.Select(b => b.sprite.name));
		g.UpgradeCarSpeed();
		g.UpgradeCarSpeed();
		EngineHost.Frame();
		Assert.Equal(2, Shown().GetComponent<CarUpgrades>().CurrentLevelSpeed);
		Assert.Equal(100, ScoreManager.GetCoinBalance());
		Assert.Equal("Max", g.engineUpgradeCostText.text);
		Assert.False(g.speedUpgradeButton.interactable);
		Assert.True(g.brakeUpgradeButton.interactable);
		// 100 coins cannot pay for brakes, so the locked popup shows and the brake level stays 0.
		g.UpgradeCarBrakes();
		Assert.True(g.CarLockedPopUp.activeSelf);
		Assert.Equal(0, Shown().GetComponent<CarUpgrades>().CurrentLevelBrakes);
		// Three frames after moving to the next car, its brake and handling buttons are expected
		// not to be interactable.
		g._Next();
		EngineHost.Frame(3);
		Assert.False(g.brakeUpgradeButton.interactable || g.handlingUpgradeButton.interactable);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PaintWithAPresetOrTheBoughtSliderAndPreviewUnsaved()
	{
		Player.FreshInstall();
		// The hook gives the second car a green first swatch; the first car's palette from the
		// data shows red.
		BaseGarage g = Open(cars => cars[1]._PalleteColor[0] = new Color(0, 1, 0, 1));
		Cars car = Shown();
		Assert.Equal(new Color(1, 0, 0, 1), g.ColorButton_1.GetComponent<Image>().color);
		// A swatch puts material index 2 in the body's first slot and saves 2 under
		// CurrentColorOf_ plus the car name.
		g.ColorButton_MultipleColor_func(2);
		Assert.Same(car.myMaterials[2], car.body.materials[0]);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentColorOf_ts_crz_001"));
		// The swatches show the shown car's palette; a car shown again keeps its paint.
		g._Next();
		EngineHost.Frame();
		Assert.Equal(new Color(0, 1, 0, 1), g.ColorButton_1.GetComponent<Image>().color);
		// Going back respawns the first car, which keeps its saved material.
		g._Previous();
		EngineHost.Frame();
		car = Shown();
		Assert.Equal(new Color(1, 0, 0, 1), g.ColorButton_1.GetComponent<Image>().color);
		Assert.Same(car.myMaterials[2], car.body.materials[0]);
		// Index 4 is the slider colour, which must be bought: the purchase costs
		// colorsliderunlock_coins, opens the slider and applies material 4, still red.
		g.ColorButton_MultipleColor_func(4);
		Assert.True(g.ColorSliderPurchase.activeSelf);
		g.ColorSliderPurchaseButton();
		EngineHost.Frame();
		Assert.Equal(RALVENIXGameConstants.DefaultCoinBalance - RALVENIXGameConstants.colorsliderunlock_coins, ScoreManager.GetCoinBalance());
		Assert.True(RALVENIXGameConstants.IsColorPickerPurchased && g.ColorSliderParent.activeSelf);
		Assert.Same(car.myMaterials[4], car.body.materials[0]);
		Assert.Equal(new Color(1, 0, 0, 1), car.myMaterials[4].color);
		// Setting the value fires the listener Fill added: 1.5 gives (0, 0.5, 0.5) and saves both
		// the slider value and the blue channel.
		g.ColorSlider.value = 1.5f;
		Assert.Equal(new Color(0, 0.5f, 0.5f, 1), car.myMaterials[4].color);
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("ts_crz_001ColoSliderVal"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("ColorCodeOf5thMat_blue_ts_crz_001"));
		// The demo slider only previews: 0.5 gives (0.5, 0.5, 0) on the material, while the saved
		// slider value stays 1.5 and the saved red stays 0.
		g.DemoSlider.value = 0.5f;
		Assert.Equal((0.5f, 0.5f, 0f), (car.myMaterials[4].color.r, car.myMaterials[4].color.g, car.myMaterials[4].color.b));
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("ts_crz_001ColoSliderVal"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("ColorCodeOf5thMat_red_ts_crz_001"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FuelDamageAndRepairAreShownPerCar()
	{
		Player.FreshInstall();
		// Damage is saved per car; 4.5 is expected to cost 100 to repair and to show four full
		// bars, a half bar, then empty ones.
		PlayerPrefs.SetFloat("ts_crz_001currentDamage", 4.5f);
		BaseGarage g = Open();
		// Two units spent leave 8 of 10 bars lit and a refill countdown from ten minutes, with the
		// pattern allowing for a tick having passed.
		DateMaster.instance.GetFuelByName("ts_crz_001", true);
		DateMaster.instance.GetFuelByName("ts_crz_001", true);
		EngineHost.Wait(1);
		Assert.Equal(8, g.fuelBarsPerCar.Count(b => b.sprite == g.fuelBarON));
		Assert.Matches("^00h:(10m:00|09m:5.)s$", g.nextFuelInTextPerCar.text);
		Assert.Equal("100", g.repairCost.text);
		Assert.Equal(4.5f, g.damageSlider.value);
		Assert.Equal(new[] { "barON", "barON", "barON", "barON", "halfHealth", "barOFF" }, g.healthBars.Take(6).Select(b => b.GetComponent<Image>().sprite.name));
		// A fuel time saved 601 seconds back, as DateTime binary text, is expected to give one
		// unit back within 1.1 seconds.
		PlayerPrefs.SetString("ts_crz_001fuelTime", DateTime.Now.AddSeconds(-601).ToBinary().ToString());
		EngineHost.Wait(1.1f);
		Assert.Equal(9, g.fuelBarsPerCar.Count(b => b.sprite == g.fuelBarON));
		// A car spawned before the date source is ready counts down once it is.
		DateMaster.instance.isInitialized = false;
		g._Next();
		EngineHost.Frame(2);
		DateMaster.instance.isInitialized = true;
		EngineHost.Wait(1.1f);
		Assert.Equal(10, g.fuelBarsPerCar.Count(b => b.sprite == g.fuelBarON));
		Assert.Equal("Tank Full", g.nextFuelInTextPerCar.text);
		// AddFuel and RepairCar each load a scene, both present one frame later.
		g.AddFuel();
		g.RepairCar();
		EngineHost.Frame();
		Assert.True(SceneManager.GetSceneByName("NotEnoughFuel").IsValid() && SceneManager.GetSceneByName("NotEnoughHealth").IsValid());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DealsOpenFromTheGarageAndPreviewACarIn3D()
	{
		Player.FreshInstall();
		Deals d = null;
		// The Deals scene holds four empty packs; d is reassigned each time the scene loads.
		EngineHost.Scenes["Deals"] = () => { d = new GameObject("Deals").AddComponent<Deals>(); d.Packs = Enumerable.Range(0, 4).Select(i => new GameObject("Pack" + i)).ToArray(); };
		BaseGarage g = Open();
		g._Next();
		g._Next();
		// Two steps on, the third car is shown; after Back from deals the garage reloads showing
		// it again.
		g.OpenDeals();
		EngineHost.Frame();
		Assert.Equal("Deals", SceneManager.GetActiveScene().name);
		d.BackFromDeals();
		EngineHost.Frame(3);
		Assert.Equal("ts_cup_003", Shown().carName);
		// OpenPoliceCarPack is expected to leave only the fourth pack active.
		UnityEngine.Object.FindObjectOfType<BaseGarage>().OpenPoliceCarPack();
		EngineHost.Frame();
		Assert.Equal(new[] { false, false, false, true }, d.Packs.Select(p => p.activeSelf));
		// A deal's button opens its car in the 3D view.
		DealsCarView v = null;
		// The 3D view scene gets the garage stage and a view filled the same way as the garage.
		EngineHost.Scenes["DealsCarsView"] = () => { Stage(); v = new GameObject("View").AddComponent<DealsCarView>(); Fill(v); };
		d.ViewCarIn3D("ts_mus_002");
		EngineHost.Frame(2);
		Cars car = Shown();
		Assert.Equal("ts_mus_002", car.carName);
		Assert.Equal("5mph", v.CarSpeed.text);
		Assert.Equal(new Color(0, 0, 1, 1), v.ColorButton_2.GetComponent<Image>().color);
		// A colour picked in the view is kept under TempCurrentColorOf_, leaving the
		// CurrentColorOf_ key absent.
		v.ColorButton_MultipleColor_func(1);
		Assert.Same(car.myMaterials[1], car.body.materials[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("TempCurrentColorOf_ts_mus_002"));
		Assert.False(PlayerPrefs.HasKey("CurrentColorOf_ts_mus_002"));
		v.BackToDeals();
		EngineHost.Frame();
		Assert.Equal("Deals", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CarPropertiesTakeRemotePricesSavedUnlocksRestoredPurchasesAndTheCombo()
	{
		Player.FreshInstall();
		// This value is expected to replace the second car's coin price, shown as 1234.
		RALVENIXGameConstants.gr_spt_001Coins = 1234;
		// A saved unlock and a product already in the purchased list are expected to mark cars
		// unlocked when the garage opens.
		P31Prefs.setBool("CarIsUnlock_ts_cup_003", true);
		IAP.androidPurchasedItems.Add(new GooglePurchase { productId = "com.ralnovan.esr.ts_mus_001", purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		BaseGarage g = Open();
		Assert.True(P31Prefs.getBool("CarIsUnlock_hm_spt_025"));
		g._Next();
		EngineHost.Frame();
		Assert.Equal("1234", g.CoinButtonText.text);
		g._Next();
		EngineHost.Frame();
		Assert.True(g.SelectCurrentCar.gameObject.activeSelf);
		// With the combo bought, the reloaded garage unlocks and saves every car in CarProperties
		// and hides the combo button.
		RALVENIXGameConstants.ComboPurchased = true;
		g = Garage();
		Assert.All(CarProperties._instance.Cars, c => Assert.True(c._IsCarUnlocked && P31Prefs.getBool("CarIsUnlock_" + c._CarName)));
		Assert.False(g.ComboButton.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SmallGarageScriptsDoWhatTheirStartSays()
	{
		Player.FreshInstall();
		// Reset because inspector is static, and a hook left by an earlier test would still change
		// this list.
		inspector = null;
		GameConstants.ShowNewxCarBlip = GameConstants.dynamic_rateus = true;
		PlayerPrefs.SetInt("Car", 1);
		// Each named prefab gets Cars so scripts spawning from CarsPrefab find one; the last name
		// contains a space, which Split would cut, so it is appended.
		foreach (string n in "Bmw_M6_GT3 Ferrari_Enzo FordEcosport HindustanAmbassador Honda_acord_phev Hyundai_Santro_Xing Jeep_Compass Lamborghini Mahindra_Scorpio_2009 Suzuki_Lingyang_2010 Suzuki_Maruti_800_1986 Suzuki_Maruti_Ertiga_2012 SuzukiMaruti".Split().Append("Hummer H3"))
			Resources.Load<GameObject>("CarsPrefab/" + n).AddComponent<Cars>();
		GarageButtons button = null;
		GarageColors colors = null;
		RandomizeCars random = null;
		GenerateRandomCars parked = null;
		CarChanger changer = null;
		PurchaseButtons lambo = null;
		EngineHost.Scenes["Garage"] = () =>
		{
			Stage();
			new GameObject("Unlocks").AddComponent<CarAndLevelUnlockManager>();
			new GameObject("Parked").AddComponent<ParkedCarsContainer>().allCars = new[] { Resources.Load<GameObject>("CarsPrefab/Parked") };
			button = new GameObject("Car", typeof(Image), typeof(Button)).AddComponent<GarageButtons>();
			button.transform.parent = new GameObject("Frame", typeof(Button)).transform;
			button.carImage = button.GetComponent<Image>();
			colors = new GameObject("Colors", typeof(AudioSource)).AddComponent<GarageColors>();
			// Volume starts at 0, so a value between 0.001 and 0.1 a frame later shows the script
			// set it.
			colors.GetComponent<AudioSource>().volume = 0;
			colors.garage1 = colors.garage2 = colors.garage3 = colors.garage4 = new GameObject("Walls", typeof(MeshRenderer));
			colors.garage1Colors = colors.garage2Colors = colors.garage3Colors = colors.garage4Colors = new[] { new Material(), new Material() };
			random = new GameObject("Showroom").AddComponent<RandomizeCars>();
			random.ground = new GameObject("Ground").transform;
			parked = new GameObject("Spot").AddComponent<GenerateRandomCars>();
			// A placeholder the spawner is expected to replace with a Parked(Clone) child of
			// itself.
			parked.myCar = new GameObject("Placeholder");
			changer = new GameObject("Changer").AddComponent<CarChanger>();
			changer.cars = new[] { new GameObject("A"), new GameObject("B") };
			// The second car starts inactive; the changer is expected to activate it.
			changer.cars[1].SetActive(false);
			lambo = new GameObject("Lambo").AddComponent<PurchaseButtons>();
		};
		EngineHost.Start("Garage");
		EngineHost.Frame();
		// The button's sprite texture is expected to carry a number from 1 to 14 as its name.
		Assert.InRange(int.Parse(button.carImage.sprite.texture.name), 1, 14);
		Assert.Equal("exclamationMark", button.SpawnerBlip.GetComponent<RawImage>().texture.name);
		Assert.Same(button.transform, button.SpawnerBlip.transform.parent);
		Assert.Contains(colors.garage1.GetComponent<Renderer>().material, colors.garage1Colors);
		Assert.InRange(colors.GetComponent<AudioSource>().volume, 0.001f, 0.1f);
		Assert.NotNull(random.ground.GetChild(0).GetComponent<Cars>());
		Assert.Equal("Parked(Clone)", parked.myCar.name);
		Assert.Same(parked.transform, parked.myCar.transform.parent);
		Assert.True(changer.cars[1].activeSelf);
		Assert.False(lambo.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The scene's inspector list of cars is the bundled car data (a test may change it first).
	static Action<_CarProperties[]> inspector;

	static JSONNode[] Data()
	{
		// Reads keys "1" to Count − 1 as text, so an object of 6 entries yields the five cars "1"
		// to "5"; key "0" is never read.
		JSONNode d = JSON.Parse(Resources.Load<TextAsset>("Car_Data_Stunts_1_0").text);
		return Enumerable.Range(1, d.Count - 1).Select(i => d[i.ToString()]).ToArray();
	}

	// The title scene's kept-alive helpers (offline, so the car data is the bundled file), then the garage.
	internal static BaseGarage Open(Action<_CarProperties[]> change = null)
	{
		// Set first so every Stage call in this test, including later garage reloads, applies the
		// change.
		inspector = change;
		// Prefabs get their components before any scene spawns them.
		foreach (JSONNode c in Data()) Prefab(c);
		EngineHost.Scenes["Title"] = () => { new GameObject("DateMaster").AddComponent<DateMaster>(); new GameObject("CarDynamicData").AddComponent<CarDynamicData>(); new GameObject("LevelDataManager").AddComponent<LevelDataManager>(); };
		EngineHost.Scenes["Garage"] = () => { Stage(); new GameObject("VehicleFuel").AddComponent<VehicleFuel>(); Fill(new GameObject("Garage").AddComponent<BaseGarage>()); };
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		EngineHost.Start("Title");
		// Back online before the garage loads, so purchase and selection code sees a connection.
		EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		return Garage();
	}

	internal static BaseGarage Garage()
	{
		// LoadScene replaces the open scene; three frames give Start and the first car spawn time
		// before BaseGarage is looked up.
		SceneManager.LoadScene("Garage");
		EngineHost.Frame(3);
		return UnityEngine.Object.FindObjectOfType<BaseGarage>();
	}

	// The garage and 3D view scenes' camera and car list.
	static void Stage()
	{
		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(MouseOrbitImproved)) { tag = "MainCamera" };
		cam.GetComponent<MouseOrbitImproved>().garageBaseObject = new GameObject("GarageBase").transform;
		// Each car takes name, place, speed, four palette colours from hex text, unlock flags and
		// coin value from the data, a fixed _Health of 6, and an IAP id made from a prefix and the
		// name.
		_CarProperties[] cars = Data().Select(c => new _CarProperties { _CarName = c["CarName"], _CarNumbInGarage = c["CarNumbInGarage"].AsInt, _Health = 6, _Speed = c["Speed"].AsInt,
			_PalleteColor = new[] { "1", "2", "3", "4" }.Select(i => CarDynamicData.hexToColor(c["PalleteColor_" + i])).ToArray(), _IsCarUnlocked = c["IsCarUnlocked"].AsBool,
			_UnlockByCoin = c["UnlockByCoin"].AsBool, CoinValue = c["CoinValue"].AsInt, _IAP_id = "com.ralnovan.esr." + c["CarName"] }).ToArray();
		// The hook runs before CarProperties gets the array, so its changes are what the garage
		// reads.
		inspector?.Invoke(cars);
		new GameObject("CarProperties").AddComponent<CarProperties>().Cars = cars;
	}

	// Every field the inspector sets, as UI objects each under its own frame (the garage's colour
	// buttons under ColorButtonParent, its slider under ColorSliderParent); popups start hidden.
	static void Fill(MonoBehaviour m)
	{
		// Only public instance fields are set; fields marked HideInInspector and types not handled
		// below, such as numbers, strings and colours, keep their defaults.
		foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.IsDefined(typeof(HideInInspector))) continue;
			if (t == typeof(GameObject)) f.SetValue(m, Ui(f.Name, typeof(Image)).gameObject);
			else if (t == typeof(Sprite)) { Sprite s = Sprite.Create(null, default, default, 1); s.name = f.Name; f.SetValue(m, s); }
			else if (t == typeof(GameObject[])) f.SetValue(m, Enumerable.Range(0, 10).Select(i => Ui(f.Name + i, typeof(Image)).gameObject).ToArray());
			else if (t == typeof(Image[])) f.SetValue(m, Enumerable.Range(0, f.Name.StartsWith("fuel") ? 10 : 3).Select(i => (Image)Ui(f.Name + i, typeof(Image))).ToArray());
			else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(m, Ui(f.Name, t));
		}
		if (!(m is BaseGarage g)) return;
		// Moving each button's frame under ColorButtonParent makes the buttons' activeInHierarchy
		// follow that parent.
		foreach (Button b in new[] { g.ColorButton_1, g.ColorButton_2, g.ColorButton_3, g.ColorButton_4 }) b.transform.parent.parent = g.ColorButtonParent.transform;
		g.ColorSlider.transform.parent.parent = g.ColorSliderParent.transform;
		// Hidden so tests can see each popup appear.
		foreach (GameObject popup in new[] { g.ColorSliderParent, g.ColorSliderPurchase, g.CarLockedPopUp, g.NotEnoughCoinsSlider, g.noInternetPopup }) popup.SetActive(false);
		g.ColorSlider.maxValue = g.DemoSlider.maxValue = 5;
		g.damageSlider.maxValue = 10;
		// Setting a slider's value then calls the garage's handler, as a listener wired in the
		// scene would.
		g.ColorSlider.onValueChanged.AddListener(v => g.ColorSliderValueChange());
		g.DemoSlider.onValueChanged.AddListener(v => g.Demo_ColorSliderValueChange());
	}

	static Component Ui(string name, Type t)
	{
		// Every UI object sits under its own frame and has a Label Text child, so
		// GetComponentInChildren<Text> finds a label and code that moves parent.parent has a frame
		// to move.
		GameObject go = new GameObject(name, typeof(RectTransform), typeof(Image));
		go.transform.parent = new GameObject(name + " frame").transform;
		new GameObject("Label", typeof(Text)).transform.parent = go.transform;
		// A component the object already has, such as Image or RectTransform, is returned instead
		// of being added again.
		return go.GetComponent(t) ?? go.AddComponent(t);
	}

	// A car's prefab with the components the asset holds; upgrade costs from the car data.
	static void Prefab(JSONNode c)
	{
		GameObject p = Resources.Load<GameObject>("CarsPrefab/" + c["CarName"]);
		// A prefab that already has Cars is left as it is, so its components are added only once.
		if (p.GetComponent<Cars>() != null) return;
		Cars car = p.AddComponent<Cars>();
		car.carName = c["CarName"];
		car.body = p.AddComponent<MeshRenderer>();
		car.myMaterials = Enumerable.Range(0, 5).Select(i => new Material()).ToArray();
		car.myDecalMaterials = new Material[0];
		p.AddComponent<RCC_CarControllerV3>();
		CarUpgrades u = p.AddComponent<CarUpgrades>();
		// Three upgrade tiers each: the first two costs come from the car data and the last is 0.
		u.speedUpgrades = new[] { c["SpeedCost1"].AsInt, c["SpeedCost2"].AsInt, 0 }.Select(x => new CarUpgrades.SpeedUpgrade { upgradeCost = x }).ToArray();
		u.brakeUpgrades = new[] { c["BrakesCost1"].AsInt, c["BrakesCost2"].AsInt, 0 }.Select(x => new CarUpgrades.BrakeUpgrade { upgradeCost = x }).ToArray();
		u.handlingUpgrades = new[] { c["HandlingCost1"].AsInt, c["HandlingCost2"].AsInt, 0 }.Select(x => new CarUpgrades.HandlingUpgrade { upgradeCost = x }).ToArray();
		p.AddComponent<VehicleDamagePersistant>();
		p.AddComponent<VehicleFuelPerCar>();
	}

	/// <summary>
	/// Expected to be the car on display; browsing replaces it, so callers fetch it again after
	/// each step.
	/// </summary>
	static Cars Shown() { return UnityEngine.Object.FindObjectOfType<Cars>(); }
}
