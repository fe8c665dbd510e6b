using UnityEngine;

/// <summary>
/// The car's condition kept across levels, in PlayerPrefs under carName+"currentDamage" (the Cars
/// component's carName): on the 0..10 scale of the health bars, 10 meaning undamaged.
/// </summary>
public class VehicleDamagePersistant : MonoBehaviour
{
	public float GetCurrentDamage()
	{
		return PlayerPrefs.GetFloat(GetComponent<Cars>().carName + "currentDamage", 10f);
	}

	// The car's "RepairCost" from the remote car data; 0 until that data is loaded.
	public int GetCostOfRepair()
	{
		if (CarDynamicData.carDynamicData != null && CarDynamicData.carDynamicData.DynamicCars != null)
		{
			foreach (_DynamicCarProperties car in CarDynamicData.carDynamicData.DynamicCars)
			{
				if (car._CarName == GetComponent<Cars>().carName)
					return car._RepairCost;
			}
		}
		return 0;
	}

	// A full repair, or the given units back (a rewarded video's RewardHealth).
	public void RepairCar(float units = 10f)
	{
		PlayerPrefs.SetFloat(GetComponent<Cars>().carName + "currentDamage", Mathf.Clamp(GetCurrentDamage() + units, 0f, 10f));
		PlayerPrefs.Save();
	}
}
