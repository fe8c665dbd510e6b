using UnityEngine;
using Prime31;

/// <summary>
/// Answers which car the player unlocked last, for the garage's new-car badge.
/// </summary>
public class CarAndLevelUnlockManager : MonoBehaviour
{
	public static CarAndLevelUnlockManager instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Garage number (_CarNumbInGarage, from 1) of the highest-numbered car owned, or 0. Cars are
	/// unlocked in garage order, so that is the latest one.
	/// </summary>
	public int GetLatestUnlockedCar2()
	{
		int latest = 0;
		foreach (_CarProperties car in CarProperties._instance.Cars)
		{
			if ((car._IsCarUnlocked || P31Prefs.getBool("CarIsUnlock_" + car._CarName)) && car._CarNumbInGarage > latest)
			{
				latest = car._CarNumbInGarage;
			}
		}
		return latest;
	}
}
