using UnityEngine;
using System;

/// <summary>
/// Per-car fuel, saved in PlayerPrefs under carName+"currentFuel" and carName+"fuelTime" (a
/// DateTime stored as its ToBinary string).
/// </summary>
public class VehicleFuelPerCar : MonoBehaviour
{
	private DateTime currentDate;
	private DateTime oldDate;
	public static VehicleFuelPerCar instance;
	
	[HideInInspector]
	public int maxFuel = 10;		// Maximum fuel this vehicle can have.	
	
	private bool useWorldClockApi; // enable to take the current date from DateMaster instead of the device clock
	
	private Cars myCar;
	public int fuelGainedRounded;
	[HideInInspector]
	public   string nextFuelInTime;
	void Awake()
	{
		instance=this;
		myCar=GetComponent<Cars>();//for car name while fetching max fuel
		// Takes maxFuel from the "Fuel" entry at the same index as this car's name in "CarName".
		// If no name matches, it stays 10.
		for(int i=0;i<PlayerPrefsX.GetStringArray("CarName").Length;i++)
		{
			if(PlayerPrefsX.GetStringArray("CarName")[i]==GetComponent<Cars>().carName)
			{
				maxFuel=PlayerPrefsX.GetIntArray("Fuel")[i];
			}
		}

		// On the first run this starts the refill clock now, so no offline refill is granted.
		if(!PlayerPrefs.HasKey(myCar.carName+"fuelTime"))
		{
			PlayerPrefs.SetString(myCar.carName+"fuelTime",DateMaster.instance.currentDate.ToBinary().ToString());
		}
		// When DateMaster is not ready, the refill of whole periods at once is skipped; the
		// once-a-second check still starts, and refills once DateMaster is ready.
		if(DateMaster.instance.isInitialized==false)
		{
			InvokeRepeating("GetLatestInfo",0,1f);
			return;
		}
		// Set current date and time from an online source
		if(useWorldClockApi && DateMaster.instance!=null)
		{
			currentDate = DateMaster.instance.currentDate;
		}
		else
		{
			currentDate = System.DateTime.Now;
		}

		// Info stored from previous session
			oldDate = DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString(myCar.carName+"fuelTime", System.DateTime.Now.ToBinary().ToString())));
		
		// Get difference in time
		TimeSpan diff = currentDate.Subtract(oldDate);

		// Get the number of whole refuel periods passed. 
		double fuelGained = diff.TotalSeconds / RALVENIXGameConstants.RefuelTimeInSec;
		 fuelGainedRounded = Mathf.FloorToInt((float)fuelGained);

		
		// Refuel the vehicle over time, clamped between 0 and max fuel.
		if(fuelGainedRounded >= 1 && currentFuel<maxFuel)
		{	
			// Adds every whole period at once. The stored time then moves on by exactly those
			// periods, so the unused part of a period still counts next time.
			currentFuel += fuelGainedRounded;
			currentFuel = Mathf.Clamp(currentFuel, 0, maxFuel);
			// Store the time of this refuel update
			PlayerPrefs.SetString(myCar.carName+"fuelTime",oldDate.Add(TimeSpan.FromSeconds(fuelGainedRounded*RALVENIXGameConstants.RefuelTimeInSec)).ToBinary().ToString());
		}
		// Checks right away, then once every second.
		InvokeRepeating("GetLatestInfo",0,1f);
	}

	void Update()
	{
		// T forces a refill check and C spends one unit.
		if(Input.GetKeyDown(KeyCode.T))
			GetLatestInfo();
		if(Input.GetKeyDown(KeyCode.C))
			ConsumeFuel();
	}
	
	// Refuel per time call
	void GetLatestInfo()
	{
		// Set current date and time from an online date time
		if(useWorldClockApi && DateMaster.instance!=null)
		{
			currentDate = DateMaster.instance.currentDate;
		}
		else
		{
			currentDate = System.DateTime.Now; 
		}
		
		// Info stored from previous session
		oldDate = DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString(myCar.carName+"fuelTime", System.DateTime.Now.ToBinary().ToString())));
		
		// Get difference in time
		TimeSpan diff = currentDate.Subtract(oldDate);
		
		
		// Convert the time difference to seconds
		int diffSeconds = Mathf.FloorToInt((float)diff.TotalSeconds);
		
		// Get the number of whole refuel periods passed. 
		double fuelGained= diff.TotalSeconds/RALVENIXGameConstants.RefuelTimeInSec;
		fuelGainedRounded= Mathf.FloorToInt((float)fuelGained);
		
		// Refuel the vehicle over time, clamped between 0 and max fuel.
		if(currentFuel<0){
			currentFuel=0;
		}
		
		// Each tick adds at most one unit and restarts the period from the device clock.
		if(fuelGainedRounded >= 1 && DateMaster.instance.isInitialized==true)
		{
			currentFuel ++;
			currentFuel = Mathf.Clamp(currentFuel, 0, maxFuel);
			
			PlayerPrefs.SetString(myCar.carName+"fuelTime",System.DateTime.Now.ToBinary().ToString());
		}
		// While the tank is full, the clock keeps resetting, so a refill period only starts once
		// fuel drops below max.
		if(currentFuel>=maxFuel){
			PlayerPrefs.SetString(myCar.carName+"fuelTime",System.DateTime.Now.ToBinary().ToString());
		}
		print("refuel time in sec : "+RALVENIXGameConstants.RefuelTimeInSec);
		// This is the time left in the current period. With a 600 s period and 1500 s elapsed, n
		// is 2 and 1800 - 1500 = 300, shown as "00h:05m:00s". Whole days are not shown.
		int totalSecs=RALVENIXGameConstants.RefuelTimeInSec * (fuelGainedRounded)+RALVENIXGameConstants.RefuelTimeInSec - diffSeconds;
		TimeSpan t = TimeSpan.FromSeconds(totalSecs);
		
		nextFuelInTime=string.Format("{0:D2}h:{1:D2}m:{2:D2}s",t.Hours,t.Minutes,t.Seconds);

		if(currentFuel>=maxFuel){
			nextFuelInTime="Tank Full";
		}
	}
	
	// Add X amount of fuel per refuel
	void Refuel(int fuelToAdd)
	{
		currentFuel += fuelToAdd;
	}
	
	// Get or set the current fuel
	public int currentFuel
	{
		// Returns maxFuel when nothing is saved yet, so a new car starts full. Each set writes to
		// disk at once.
		get
		{
			return PlayerPrefs.GetInt(myCar.carName + "currentFuel",maxFuel);	// Get current fuel for car based on its name
		}
		set
		{
			PlayerPrefs.SetInt(myCar.carName + "currentFuel",value);		// Set current Fuel for car based on name
			PlayerPrefs.Save();
		}
	}

	public void ConsumeFuel()
	{
		currentFuel--;
		if(currentFuel>=maxFuel-1) //the tank was full: its refill period starts now
		{
			PlayerPrefs.SetString(myCar.carName+"fuelTime",DateMaster.instance.currentDate.ToBinary().ToString());
		}
	}
}
