/*
 * Each test starts from Player.FreshInstall, writes values through the game's own setters, prefs
 * or components, and reads them back, often across Player.Relaunch, so only values that were
 * persisted can pass. Cars come from Car, which builds each one inside EngineHost.Build.
 */
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>The saved state that the game rests on: coins, once-per-install flags, fuel, per-car upgrades and damage.</summary>
public class StateTests
{
	[Fact]
	public void CoinsWrittenThroughP31PrefsAreTheBalanceScoreManagerReads()
	{
		Player.FreshInstall();
		// P31Prefs writes to the same keys that ScoreManager reads back.
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 1234);
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 200);
		Assert.Equal(1234, ScoreManager.GetCoinBalance());
		Assert.Equal(200, ScoreManager.GetPurchasedCoins());
	}

	[Fact]
	public void OncePerInstallFlagsSurviveARelaunch()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.G2WGDPRPopupShown = true;
		RALVENIXGameConstants.HasBeenAskedToLogin = true;
		// A relaunch keeps both flags; only a fresh install clears them.
		Player.Relaunch();
		Assert.True(RALVENIXGameConstants.G2WGDPRPopupShown);
		Assert.True(RALVENIXGameConstants.HasBeenAskedToLogin);
		Player.FreshInstall();
		Assert.False(RALVENIXGameConstants.G2WGDPRPopupShown);
	}

	[Fact]
	public void GetFuelByNameSpendsOneUnitAndRefusesAtZero()
	{
		Player.FreshInstall();
		DateMaster dates = null;
		EngineHost.Build(() => dates = new GameObject("DateMaster").AddComponent<DateMaster>());
		// Every car starts with 10 fuel. The second argument spends one unit and returns what is
		// left (10 → 9), and a plain read spends nothing.
		Assert.Equal(10, dates.GetFuelByName("ts_crz_001"));
		Assert.Equal(9, dates.GetFuelByName("ts_crz_001", true));
		Assert.Equal(9, dates.GetFuelByName("ts_crz_001"));
		// Fuel is kept per car, so spending from ts_crz_001 leaves ts_mus_002 at 10.
		Assert.Equal(10, dates.GetFuelByName("ts_mus_002"));
		for (int i = 0; i < 9; i++) dates.GetFuelByName("ts_crz_001", true);
		// After 9 more spends the tank is at 0, and a spend at 0 returns 0 rather than going
		// negative.
		Assert.Equal(0, dates.GetFuelByName("ts_crz_001", true));
		Assert.Equal(0, dates.GetFuelByName("ts_crz_001"));
	}

	[Fact]
	public void UpgradeLevelsAndDamageAreKeptPerCar()
	{
		Player.FreshInstall();
		CarUpgrades first = Car("ts_crz_001"), second = Car("ts_mus_002");
		first.CurrentLevelSpeed = 2;
		// Damage is stored under the car name followed by "currentDamage".
		PlayerPrefs.SetFloat("ts_crz_001currentDamage", 4f);
		PlayerPrefs.SetFloat("ts_mus_002currentDamage", 6f);
		first.GetComponent<VehicleDamagePersistant>().RepairCar();
		Player.Relaunch();
		first = Car("ts_crz_001");
		second = Car("ts_mus_002");
		Assert.Equal(2, first.CurrentLevelSpeed);
		Assert.Equal(0, second.CurrentLevelSpeed);
		// Speed level 2 picks the third entry of Car's speedUpgrades, whose maximumSpeed is 300.
		Assert.Equal(300, first.GetComponent<RCC_CarControllerV3>().maxspeed);
		// RepairCar is expected to take the first car from 4 to 10, while the second car keeps its
		// own 6.
		Assert.Equal(10f, first.GetComponent<VehicleDamagePersistant>().GetCurrentDamage());
		Assert.Equal(6f, second.GetComponent<VehicleDamagePersistant>().GetCurrentDamage());
	}

	// A car as its prefab holds it: the components of each car, with three upgrade steps.
	static CarUpgrades Car(string name)
	{
		CarUpgrades upgrades = null;
		EngineHost.Build(() =>
		{
			GameObject car = new GameObject(name);
			car.AddComponent<Cars>().carName = name;
			car.AddComponent<RCC_CarControllerV3>();
			car.AddComponent<VehicleDamagePersistant>();
			upgrades = car.AddComponent<CarUpgrades>();
			// Three entries per upgrade kind, so levels 0 to 2 are valid.
			upgrades.speedUpgrades = new[] { Speed(200), Speed(250), Speed(300) };
			upgrades.brakeUpgrades = new[] { new CarUpgrades.BrakeUpgrade(), new CarUpgrades.BrakeUpgrade(), new CarUpgrades.BrakeUpgrade() };
			upgrades.handlingUpgrades = new[] { new CarUpgrades.HandlingUpgrade(), new CarUpgrades.HandlingUpgrade(), new CarUpgrades.HandlingUpgrade() };
		});
		return upgrades;
	}

	static CarUpgrades.SpeedUpgrade Speed(int max) { return new CarUpgrades.SpeedUpgrade { maximumSpeed = max }; }
}
