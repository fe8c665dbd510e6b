/*
 * Holds the shared list of car entries and settles each car's coin price and lock state at
 * startup. Awake registers the first instance as _instance and, when UnlockEveryCar is set,
 * unlocks every car. Start then sets coin prices by car name and unlocks cars whose saved flag is
 * true. It then writes saved unlock flags for purchased store items, and unlocks and saves every
 * car when ComboPurchased is set.
 */
using UnityEngine;
using Prime31;
using UnityEngine.UI;
using System.Linq;

public class CarProperties : MonoBehaviour
{
	/// <summary>
	/// Other scripts reach this array through _instance; DealsCarView copies it and sorts the copy
	/// by garage number.
	/// </summary>
	public _CarProperties[] Cars;	// car properties are stored in their scriptable object

	public static CarProperties _instance;	//create an instance of the cars properties so this can be referenced from any other class

	void Awake()
	{
		// Only the first instance becomes _instance. A later one still runs Awake and Start on its
		// own Cars, but the saved-flag loop in Start always edits _instance.Cars.
		if(_instance == null)
		{
			_instance = this;
		}

		if(RALVENIXGameConstants.UnlockEveryCar)
		{
			// Unlocking also clears both unlock routes, so no car is left marked for a coin or
			// purchase unlock.
			for (int i = 0; i < Cars.Length; i++) 
			{
				Cars[i]._IsCarUnlocked = true;
				Cars[i]._UnlockByCoin = false;
				Cars[i]._UnlockByIAP = false;
			}
		}
	}
	void Start () 
	{					
		// Matches the exact car name. A car whose name is in no case keeps the CoinValue it
		// already had.
		for (int i = 0; i < Cars.Length; i++) 
		{
			switch (Cars[i]._CarName)
			{
			case "ts_crz_001":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_crz_001Coins;
				break;
			case "gr_spt_001":
				Cars[i].CoinValue = RALVENIXGameConstants.gr_spt_001Coins;
				break;
			case "ts_cup_003":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_cup_003Coins;
				break;
			case "hm_suv_011":
				Cars[i].CoinValue = RALVENIXGameConstants.hm_suv_011Coins;
				break;
			case "ts_mus_002":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_mus_002Coins;
				break;
			case "hm_spt_025":
				Cars[i].CoinValue = RALVENIXGameConstants.hm_spt_025Coins;
				break;
			case "ts_mus_007":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_mus_007Coins;
				break;
			case "ts_mus_008":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_mus_008Coins;
				break;
			case "ts_mus_009":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_mus_009Coins;
				break;
			case "ts_mus_011":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_mus_011Coins;
				break;
			case "ts_spt_003":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_spt_003Coins;
				break;
			case "ts_suv_001":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_suv_001Coins;
				break;
			case "ua_spt_002":
				Cars[i].CoinValue = RALVENIXGameConstants.ua_spt_002Coins;
				break;
			case "ts_suv_005":
				Cars[i].CoinValue = RALVENIXGameConstants.ts_suv_005Coins;
				break;
			}
		}

		// Reads the key CarIsUnlock_ plus the car name; a true value unlocks the car in memory the
		// same way Awake does.
		for (int i = 0; i < _instance.Cars.Length; i++) 
		{
			if (P31Prefs.getBool ("CarIsUnlock_" + _instance.Cars [i]._CarName)) 
			{
				_instance.Cars [i]._IsCarUnlocked = true;
				_instance.Cars[i]._UnlockByCoin = false;
				_instance.Cars[i]._UnlockByIAP = false;
			}
		}
		// Only items in the Purchased state write anything. Each one writes its car's unlock key
		// and saves at once.
		for (int i = 0; i < IAP.androidPurchasedItems.Count; i++) 
		{
			print ("The purchased item are as follows.... " + IAP.androidPurchasedItems [i].productId);
			if (IAP.androidPurchasedItems [i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased) 
			{
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_cup_003") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ts_cup_003", true);
					PlayerPrefs.Save ();
				}
				// Product ids and car keys don't always share a suffix, as here, so each branch
				// pairs one product with one key by hand.
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_suv_003") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_hm_suv_011", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_mus_001") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_hm_spt_025", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_mus_002") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ts_mus_002", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_crz_001") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ts_crz_001", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_mus_011") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ts_mus_011", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_mus_007") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ts_mus_007", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_mus_009") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ts_mus_009", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_mus_006") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ua_spt_002", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_mus_008") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ts_mus_008", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_suv_005") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ts_suv_005", true);
					PlayerPrefs.Save ();
				}
				if (IAP.androidPurchasedItems [i].productId == "com.ralnovan.esr.ts_suv_001") 
				{
					PlayerPrefsX.SetBool ("CarIsUnlock_ts_suv_001", true);
					PlayerPrefs.Save ();
				}
			}
		}
		// Writes every car's unlock key, saving after each, and unlocks it in memory. The unlock
		// is therefore both applied now and stored.
		if (RALVENIXGameConstants.ComboPurchased) 
		{
			for (int i = 0; i < Cars.Length; i++) 
			{
				PlayerPrefsX.SetBool ("CarIsUnlock_" + Cars[i]._CarName, true);
				PlayerPrefs.Save ();
				Cars[i]._IsCarUnlocked = true;
				Cars[i]._UnlockByCoin = false;
				Cars[i]._UnlockByIAP = false;
			}
		}
	}
}
