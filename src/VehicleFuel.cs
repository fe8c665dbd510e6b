using UnityEngine;
using System;

/// <summary>
/// The fuel of the current car (PlayerPrefs "CurrentCar"), on the same saved keys as
/// VehicleFuelPerCar and DateMaster.GetFuelByName: carName+"currentFuel" and carName+"fuelTime".
/// </summary>
public class VehicleFuel : MonoBehaviour
{
	public static VehicleFuel instance;

	void Awake()
	{
		instance = this;
	}

	public int currentFuel
	{
		get { return DateMaster.instance.GetFuelByName(PlayerPrefs.GetString("CurrentCar")); }
		set
		{
			PlayerPrefs.SetInt(PlayerPrefs.GetString("CurrentCar") + "currentFuel", value);
			PlayerPrefs.Save();
		}
	}

	// Time left until the next unit, as "00h:05m:00s", or "Tank Full". The tank's size is the car's
	// "Fuel" entry, 10 when it has none, as in VehicleFuelPerCar.
	public string nextFuelInTime
	{
		get
		{
			string car = PlayerPrefs.GetString("CurrentCar");
			int i = Array.IndexOf(PlayerPrefsX.GetStringArray("CarName"), car);
			if (currentFuel >= (i < 0 ? 10 : PlayerPrefsX.GetIntArray("Fuel")[i]))
				return "Tank Full";
			// currentFuel has moved the saved time on by the whole periods passed, so less than one
			// period has gone since it.
			DateTime old = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(car + "fuelTime", DateMaster.instance.currentDate.ToBinary().ToString())));
			TimeSpan t = TimeSpan.FromSeconds(RALVENIXGameConstants.RefuelTimeInSec - (DateMaster.instance.currentDate - old).TotalSeconds);
			return string.Format("{0:D2}h:{1:D2}m:{2:D2}s", t.Hours, t.Minutes, t.Seconds);
		}
	}
}
