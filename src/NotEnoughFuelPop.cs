using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

/// <summary>
/// Popup of the additive "NotEnoughFuel" scene, opened when the current car has no fuel to start a
/// level: refuel by a rewarded video or with coins, or go to the store for coins. Each refuel adds
/// RewardFuel units to the car's fuel, kept under CurrentCar+"currentFuel" as VehicleFuelPerCar
/// keeps it.
/// </summary>
public class NotEnoughFuelPop : MonoBehaviour
{
	public GameObject notEnoughCoinsPanel;

	int RefuelCost
	{
		get { return RALVENIXGameConstants.RewardFuel * RALVENIXGameConstants.RefuelCostPerFuel; }
	}

	void Awake()
	{
		RALVENIXGameConstants.isNotEnoughFuelShowing = true;
	}

	void OnDestroy()
	{
		// Cleared when the scene is gone, so a back press that closes the popup does not also
		// resume the paused game in the same frame (Pause.Update).
		RALVENIXGameConstants.isNotEnoughFuelShowing = false;
	}

	void Refuel()
	{
		string car = PlayerPrefs.GetString("CurrentCar");
		PlayerPrefs.SetInt(car + "currentFuel", DateMaster.instance.GetFuelByName(car, false) + RALVENIXGameConstants.RewardFuel);
		PlayerPrefs.Save();
		ClosePOP();
	}

	/// <summary>
	/// RALVENIXAdHelper calls this when the "Fuel_Stats" video has been watched.
	/// </summary>
	public void RefuelUsingAds()
	{
		Refuel();
	}

	public void WatchAd()
	{
		RALVENIXAdHelper.ShowRewardedVideo();
	}

	public void RefuelUsingCoins()
	{
		if (ScoreManager.GetCoinBalance() < RefuelCost)
		{
			notEnoughCoinsPanel.SetActive(true);
			return;
		}
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RefuelCost);
		Refuel();
	}

	public void OpenStore()
	{
		SceneManager.LoadScene("Store", LoadSceneMode.Additive);
	}

	/// <summary>
	/// Called on coming back from the store: coins bought there close the not-enough-coins panel.
	/// </summary>
	public void CheckIfPlayerHaveEnoughCoins()
	{
		if (ScoreManager.GetCoinBalance() >= RefuelCost)
		{
			notEnoughCoinsPanel.SetActive(false);
		}
	}

	public void ClosePOP()
	{
		SceneManager.UnloadSceneAsync("NotEnoughFuel");
	}
}
