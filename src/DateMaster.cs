using UnityEngine;
using System;

/// <summary>
/// Kept-alive clock of the game: the current date, the days since the install's first launch, and
/// each car's fuel on the keys VehicleFuelPerCar keeps (carName+"currentFuel", carName+"fuelTime").
/// </summary>
public class DateMaster : MonoBehaviour
{
	public static DateMaster instance;

	public bool isInitialized;

	// The device clock; read anew each time, so stamps taken from it are current.
	public DateTime currentDate
	{
		get { return DateTime.Now; }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		// The first launch of an install starts the day count and gives the built-in coins, which
		// RALVENIXDynamic's top-up then adds to.
		if (!PlayerPrefs.HasKey("FirstLaunchDate"))
		{
			PlayerPrefs.SetString("FirstLaunchDate", currentDate.ToBinary().ToString());
			if (!PlayerPrefs.HasKey(RALVENIXGameConstants.KEY_COINBALANCE))
				PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_COINBALANCE, RALVENIXGameConstants.DefaultCoinBalance);
		}
		RALVENIXGameConstants.SessionCounter++;
		isInitialized = true;
	}

	/// <summary>
	/// Whole days since the first launch; 0 on the first day.
	/// </summary>
	public int returnDays()
	{
		DateTime first = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("FirstLaunchDate", currentDate.ToBinary().ToString())));
		return (currentDate.Date - first.Date).Days;
	}

	/// <summary>
	/// The car's fuel now, with the refill periods passed since its saved time added as
	/// VehicleFuelPerCar does on load. With consume it also spends one unit, unless the tank is
	/// empty, and returns what is left.
	/// </summary>
	public int GetFuelByName(string carName, bool consume = false)
	{
		// maxFuel is the "Fuel" entry at the car's index in "CarName", 10 when none matches.
		int maxFuel = 10;
		string[] names = PlayerPrefsX.GetStringArray("CarName");
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i] == carName)
				maxFuel = PlayerPrefsX.GetIntArray("Fuel")[i];
		}
		int fuel = PlayerPrefs.GetInt(carName + "currentFuel", maxFuel);

		if (PlayerPrefs.HasKey(carName + "fuelTime") && fuel < maxFuel)
		{
			DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(carName + "fuelTime")));
			int periods = Mathf.FloorToInt((float)(currentDate.Subtract(oldDate).TotalSeconds / RALVENIXGameConstants.RefuelTimeInSec));
			if (periods >= 1)
			{
				fuel = Mathf.Clamp(fuel + periods, 0, maxFuel);
				PlayerPrefs.SetInt(carName + "currentFuel", fuel);
				PlayerPrefs.SetString(carName + "fuelTime", oldDate.Add(TimeSpan.FromSeconds(periods * RALVENIXGameConstants.RefuelTimeInSec)).ToBinary().ToString());
			}
		}

		if (consume && fuel > 0)
		{
			// A full tank's clock is kept at now, so the refill period starts with this unit.
			if (fuel >= maxFuel)
				PlayerPrefs.SetString(carName + "fuelTime", currentDate.ToBinary().ToString());
			fuel--;
			PlayerPrefs.SetInt(carName + "currentFuel", fuel);
			PlayerPrefs.Save();
		}
		return fuel;
	}
}
