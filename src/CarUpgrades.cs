using UnityEngine;
using System;

/// <summary>
/// The upgrade steps of one car (index = level, 0..2) and its current levels, saved in PlayerPrefs
/// under carName+"SpeedLevel", carName+"BrakesLevel" and carName+"HandlingLevel" (the Cars
/// component's carName, so every copy of a car shares them).
/// </summary>
public class CarUpgrades : MonoBehaviour
{
	[Serializable]
	public class SpeedUpgrade
	{
		public int upgradeCost;		// coins to buy the next level from this one
		public int maximumSpeed;
		public int engineTorque;
	}

	[Serializable]
	public class BrakeUpgrade
	{
		public int upgradeCost;
		public int brakeTorque;
	}

	[Serializable]
	public class HandlingUpgrade
	{
		public int upgradeCost;
		public float steeringAngleBase;
	}

	public SpeedUpgrade[] speedUpgrades;
	public BrakeUpgrade[] brakeUpgrades;
	public HandlingUpgrade[] handlingUpgrades;

	// Every new copy of the car drives with its saved levels, so a copy spawned and deactivated at
	// once (QuickUpgradeGlobal) already has the upgraded stats.
	void Awake()
	{
		RCC_CarControllerV3 rcc = GetComponent<RCC_CarControllerV3>();
		rcc.maxspeed = speedUpgrades[CurrentLevelSpeed].maximumSpeed;
		rcc.engineTorque = speedUpgrades[CurrentLevelSpeed].engineTorque;
		rcc.brakeTorque = brakeUpgrades[CurrentLevelBrakes].brakeTorque;
		rcc.steerAngle = handlingUpgrades[CurrentLevelHandling].steeringAngleBase;
	}

	public int CurrentLevelSpeed
	{
		get { return PlayerPrefs.GetInt(GetComponent<Cars>().carName + "SpeedLevel", 0); }
		set { PlayerPrefs.SetInt(GetComponent<Cars>().carName + "SpeedLevel", value); }
	}

	public int CurrentLevelBrakes
	{
		get { return PlayerPrefs.GetInt(GetComponent<Cars>().carName + "BrakesLevel", 0); }
		set { PlayerPrefs.SetInt(GetComponent<Cars>().carName + "BrakesLevel", value); }
	}

	public int CurrentLevelHandling
	{
		get { return PlayerPrefs.GetInt(GetComponent<Cars>().carName + "HandlingLevel", 0); }
		set { PlayerPrefs.SetInt(GetComponent<Cars>().carName + "HandlingLevel", value); }
	}
}
