/*
 * Keeps one persistent Google Play billing object. Once billing is reported as supported, it asks
 * the store for every SKU's listing and writes each price string, prefixed with currencycode, into
 * a matching RALVENIXGameConstants field. It then walks the purchases the player already owns and
 * restores their rewards: flags in RALVENIXGameConstants, ad units removed through MoPubAndroid,
 * fuel refilled through VehicleFuel and PlayerPrefs, and cars unlocked in both saved prefs and the
 * CarProperties entries. Control runs Start, GoogleIAB.init, billingSupportedEvent, QueryProducts
 * and then the product callback, so nothing is priced or restored until that callback arrives.
 * ConsumeAll separately consumes a fixed set of SKUs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;


public class G2WIAPHelper : MonoBehaviour
{
	
	/// <summary>
	/// Set by the first Awake to run, so other components can reach the surviving object through
	/// this field.
	/// </summary>
	public static G2WIAPHelper instance;

	/// <summary>
	/// Prefixed to every price string that QueryProducts stores. It is read inside the product
	/// callback, so its value when that callback runs is what ends up in the price fields.
	/// </summary>
	public static string currencycode = string.Empty;


    static Dictionary<string, int> dictForIAPTitleAndId;
    static Dictionary<string, int> dictForIAPIdAndPriceString;


	static Action<List<IAPProduct>> completionHandler;
	
	private void Awake()
	{
		// A second copy, such as one placed in a later scene, destroys itself and returns. This
		// keeps instance pointing at the first object, which DontDestroyOnLoad then keeps alive
		// across scene loads.
		if(instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		instance = this;

		DontDestroyOnLoad(this.gameObject);


	}

    void OnEnable()
    {
        // Subscribing here and removing the same handlers in OnDisable keeps each handler attached
        // at most once per enable. It also stops billing callbacks reaching this object while it
        // is disabled.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
    }


    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
    }


	// Use this for initialization
	void Start ()
	{
		// Starts billing setup. The outcome comes back through the two events subscribed in
		// OnEnable, and only the supported one leads on to QueryProducts.
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		
		
		
	}
    
    void billingSupportedEvent()
    {
        // Entry point for all pricing and restore work, so both happen only on devices where
        // billing is reported as supported.
        Debug.Log("billingSupportedEvent");

        QueryProducts();

    }

	/// <summary>
	/// Fetches listings for every known SKU. In the callback it first fills the price fields and
	/// then restores owned purchases, so a null product list skips the restore as well.
	/// </summary>
	void QueryProducts()
	{
            // Every SKU priced in the switch below must also appear here. A SKU added to the
            // switch but left out of this array never gets a listing, so its price field is never
            // set.
            string[] skus = { "com.ralnovan.esr.removeads", "com.ralnovan.esr.coinpacks1", "com.ralnovan.esr.coinpacks2", "com.ralnovan.esr.coinpacks3", "com.ralnovan.esr.combo", "com.ralnovan.esr.combo2","com.ralnovan.esr.coinpacks4" , "com.ralnovan.esr.fuelpump", 
        "com.ralnovan.esr.ts_cup_001",
            "com.ralnovan.esr.ts_mus_006",
        "com.ralnovan.esr.ts_cup_003",
            "com.ralnovan.esr.ts_suv_003",
        "com.ralnovan.esr.ts_mus_001",
        "com.ralnovan.esr.ts_mus_002",
        "com.ralnovan.esr.ts_crz_001",
        "com.ralnovan.esr.ts_mus_011",
        "com.ralnovan.esr.ts_mus_007",
        "com.ralnovan.esr.ts_mus_009",
        "com.ralnovan.esr.ts_mus_008",
        "com.ralnovan.esr.ts_suv_005",
        "com.ralnovan.esr.ts_suv_001"
        };

        // The same array is passed for both identifier arguments. The lambda runs later, when the
        // store answers, not before this method returns.
        IAP.requestProductData( skus, skus, productList =>
		{
			Utils.logObject( productList );
			if (productList != null)
			{
				Debug.Log("IAP Products List Count: "+productList.Count);
                for (int i = 0; i < productList.Count; i++)
                {
                    // Maps each returned productId to its price field. Four SKUs write to fields
                    // named after a different car: ts_cup_001 to gr_spt_001_IAP, ts_suv_003 to
                    // hm_suv_011_IAP, ts_mus_001 to hm_spt_025_IAP and ts_mus_006 to
                    // ua_spt_002_IAP. An id not listed here matches no case and leaves every field
                    // unchanged.
                    switch (productList[i].productId)
                    {
                        case "com.ralnovan.esr.removeads":
                            // Each price field becomes currencycode followed by the store's own
                            // price text. A product missing from the returned list leaves its
                            // field holding whatever it held before.
                            RALVENIXGameConstants.No_Ads_IAP = currencycode + productList[i].price;
                            break;
                        case "com.ralnovan.esr.coinpacks1":
                            RALVENIXGameConstants.Coin_Pack_1_IAP = currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.coinpacks2":
                            RALVENIXGameConstants.Coin_Pack_2_IAP = currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.coinpacks3":
                            RALVENIXGameConstants.Coin_Pack_3_IAP = currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.combo":
                            RALVENIXGameConstants.Combo_Pack_IAP = currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.combo2":
                            RALVENIXGameConstants.Combo_AllInOne_IAP = currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.coinpacks4":
                            RALVENIXGameConstants.Coin_Pack_4_IAP = currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.fuelpump":
                            RALVENIXGameConstants.Fuel_Pump_IAP = currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_cup_001":
                            RALVENIXGameConstants.gr_spt_001_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_cup_003":
                            RALVENIXGameConstants.ts_cup_003_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_suv_003":
                            RALVENIXGameConstants.hm_suv_011_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_mus_001":
                            RALVENIXGameConstants.hm_spt_025_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_mus_002":
                            RALVENIXGameConstants.ts_mus_002_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_crz_001":
                            RALVENIXGameConstants.ts_crz_001_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_mus_011":
                            RALVENIXGameConstants.ts_mus_011_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_mus_007":
                            RALVENIXGameConstants.ts_mus_007_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_mus_009":
                            RALVENIXGameConstants.ts_mus_009_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_mus_006":
                            RALVENIXGameConstants.ua_spt_002_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_mus_008":
                            RALVENIXGameConstants.ts_mus_008_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_suv_005":
                            RALVENIXGameConstants.ts_suv_005_IAP =currencycode + productList[i].price;
                            break;

                        case "com.ralnovan.esr.ts_suv_001":
                            RALVENIXGameConstants.ts_suv_001_IAP =currencycode + productList[i].price;
                            break;

                    }
                   
                    Debug.Log("Product name :  " + productList[i].title + "Product ID : " + productList[i].productId + "Product price : " + productList[i].price + i);
				}
				
				// Restores owned purchases from IAP.androidPurchasedItems, acting only on entries
				// in the Purchased state. The blocks are independent ifs, so each entry is tested
				// against every SKU, but since the ids differ it can match at most one block.
				for(int j = 0 ; j < IAP.androidPurchasedItems.Count ; j++)
				{
					MonoBehaviour.print("The purchased item are as follows.... "+IAP.androidPurchasedItems[j].productId);
						// Restoring removeads sets NoAdsPurchased and destroys both the banner and
						// the exit ad unit straight away.
						if(IAP.androidPurchasedItems[j].purchaseState == GooglePurchase.GooglePurchaseState.Purchased && IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.removeads")
						{ 
							RALVENIXGameConstants.NoAdsPurchased = true;
							MonoBehaviour.print("No Ads Restore**********");
							// DeviceSize.isPhone() picks the phone or tablet ad unit id, once for
							// the banner and once for the exit ad.
							MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);		
							MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
						}

						// Combo carries the no-ads reward too, so besides ComboPurchased it sets
						// NoAdsPurchased and removes the same two ad units as removeads.
						if(IAP.androidPurchasedItems[j].purchaseState == GooglePurchase.GooglePurchaseState.Purchased && IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.combo")
						{ 

							RALVENIXGameConstants.ComboPurchased = true; 
							RALVENIXGameConstants.NoAdsPurchased = true;
							MonoBehaviour.print("combo**********");
							MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);		
							MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
						}

						if(IAP.androidPurchasedItems[j].purchaseState == GooglePurchase.GooglePurchaseState.Purchased && IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.fuelpump")
						{ 
							RALVENIXGameConstants.FuelPumpPurchased = true; 
							// A Store already in the scene has its Start run again after
							// FuelPumpPurchased changes. When no Store is found, nothing is
							// called.
							if(FindObjectOfType<Store>() != null)
							{
								FindObjectOfType<Store>().Start();
							}
							// Fuel is set to 10 both on the live VehicleFuel and in each car's
							// saved key, which is the car name followed by currentFuel. For
							// example, a car named ts_mus_002 gets ts_mus_002currentFuel set to
							// 10.
							VehicleFuel.instance.currentFuel = 10;

							for(int asd = 0 ; asd < CarProperties._instance.Cars.Length ; asd++)
							{
								PlayerPrefs.SetInt(CarProperties._instance.Cars[asd]._CarName + "currentFuel" ,10);
							}
						}

						// Combo2 grants the combo and no-ads flags, chapters 2 to 5, free drive,
						// the fuel pump flag and 10 fuel on VehicleFuel. Free drive is also saved
						// with P31Prefs under IsFreeDriveUnlocked, but the per-car fuel prefs
						// written by the fuelpump block are not written here.
						if(IAP.androidPurchasedItems[j].purchaseState == GooglePurchase.GooglePurchaseState.Purchased && IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.combo2")
						{

							RALVENIXGameConstants.ComboPurchased = true; 
							RALVENIXGameConstants.NoAdsPurchased = true; 
							RALVENIXGameConstants.ComboAllInOnePurchased = true; 
							RALVENIXGameConstants.ComboPurchased = true; 
							RALVENIXGameConstants.NoAdsPurchased = true; 
							// Chapter unlock flags are ints, set to 1 for unlocked, unlike the
							// bool purchase flags above.
							RALVENIXGameConstants.IsChapter2Unlocked = 1;
							RALVENIXGameConstants.IsChapter3Unlocked = 1;
							RALVENIXGameConstants.IsChapter4Unlocked = 1;
							RALVENIXGameConstants.IsChapter5Unlocked = 1;
							MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
							RALVENIXGameConstants.IsFreeDriveModeUnlocked = 1;
							RALVENIXGameConstants.FreeDriveUnlockPopupShown = true;
							P31Prefs.setBool("IsFreeDriveUnlocked", true);
							MonoBehaviour.print("combo**********");
							MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);		
							MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
							RALVENIXGameConstants.FuelPumpPurchased = true; 
							VehicleFuel.instance.currentFuel = 10;
						}

                        // Each car block scans CarProperties._instance.Cars for one _CarName,
                        // which is not always the SKU's own suffix. For example, ts_suv_003
                        // unlocks hm_suv_011, ts_mus_001 unlocks hm_spt_025 and ts_mus_006 unlocks
                        // ua_spt_002. A name that matches no car changes nothing.
                        if (IAP.androidPurchasedItems[j].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                        { 
							if(IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_cup_003")
								{
									for(int k = 0 ; k < CarProperties._instance.Cars.Length ; k++)
									{
										if(CarProperties._instance.Cars[k]._CarName == "ts_cup_003")
										{
											// The unlock is saved under CarIsUnlock_ plus the car
											// name, for example CarIsUnlock_ts_cup_003, and
											// PlayerPrefs.Save writes it out. After that, the
											// in-memory entry is marked unlocked and taken off
											// both the coin and the IAP unlock paths.
											P31Prefs.setBool("CarIsUnlock_"+CarProperties._instance.Cars[k]._CarName, true);
											PlayerPrefs.Save();
											CarProperties._instance.Cars[k]._IsCarUnlocked = true;
											CarProperties._instance.Cars[k]._UnlockByCoin = false;
											CarProperties._instance.Cars[k]._UnlockByIAP = false;

										}
									
									}
								}

								if(IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_suv_003")
								{
									for(int k = 0 ; k < CarProperties._instance.Cars.Length ; k++)
									{
										// The SKU says ts_suv_003, but the car it unlocks is the
										// one named hm_suv_011.
										if(CarProperties._instance.Cars[k]._CarName == "hm_suv_011")
										{
											P31Prefs.setBool("CarIsUnlock_"+CarProperties._instance.Cars[k]._CarName, true);
											PlayerPrefs.Save();
											CarProperties._instance.Cars[k]._IsCarUnlocked = true;
											CarProperties._instance.Cars[k]._UnlockByCoin = false;
											CarProperties._instance.Cars[k]._UnlockByIAP = false;
										}
										
									}
								}

							if(IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_mus_001")
							{
								for(int k = 0 ; k < CarProperties._instance.Cars.Length ; k++)
								{
									if(CarProperties._instance.Cars[k]._CarName == "hm_spt_025")
									{
										P31Prefs.setBool("CarIsUnlock_"+CarProperties._instance.Cars[k]._CarName, true);
										PlayerPrefs.Save();
										CarProperties._instance.Cars[k]._IsCarUnlocked = true;
										CarProperties._instance.Cars[k]._UnlockByCoin = false;
										CarProperties._instance.Cars[k]._UnlockByIAP = false;
									}
									
								}
							}

								if(IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_mus_002")
								{
									for(int k = 0 ; k < CarProperties._instance.Cars.Length ; k++)
									{
										if(CarProperties._instance.Cars[k]._CarName == "ts_mus_002")
										{
											P31Prefs.setBool("CarIsUnlock_"+CarProperties._instance.Cars[k]._CarName, true);
											PlayerPrefs.Save();
											CarProperties._instance.Cars[k]._IsCarUnlocked = true;
											CarProperties._instance.Cars[k]._UnlockByCoin = false;
											CarProperties._instance.Cars[k]._UnlockByIAP = false;
										}
										
									}
								}

								if(IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_crz_001")
								{
									for(int k = 0 ; k < CarProperties._instance.Cars.Length ; k++)
									{
										if(CarProperties._instance.Cars[k]._CarName == "ts_crz_001")
										{
											P31Prefs.setBool("CarIsUnlock_"+CarProperties._instance.Cars[k]._CarName, true);
											PlayerPrefs.Save();
											CarProperties._instance.Cars[k]._IsCarUnlocked = true;
											CarProperties._instance.Cars[k]._UnlockByCoin = false;
											CarProperties._instance.Cars[k]._UnlockByIAP = false;
										}
										
									}
								}

								// This SKU only sets the saved CarIsUnlock_gr_spt_001 flag. No
								// Cars entry is searched or changed, so the unlock shows only
								// where that pref is read.
								if(IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_cup_001")
								{
                                        MonoBehaviour.print("gr_spt unlocked 1");
                                        MonoBehaviour.print("gr_spt unlocked 3");
                                            P31Prefs.setBool("CarIsUnlock_gr_spt_001", true);
                                            PlayerPrefs.Save();
                                }

                                if (IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_mus_011")
                                {
                                    for (int k = 0; k < CarProperties._instance.Cars.Length; k++)
                                    {
                                        if (CarProperties._instance.Cars[k]._CarName == "ts_mus_011")
                                        {
                                            P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[k]._CarName, true);
                                            PlayerPrefs.Save();
                                            CarProperties._instance.Cars[k]._IsCarUnlocked = true;
                                            CarProperties._instance.Cars[k]._UnlockByCoin = false;
                                            CarProperties._instance.Cars[k]._UnlockByIAP = false;
                                        }

                                    }
                                }
                                if (IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_mus_007")
                                {
                                    for (int k = 0; k < CarProperties._instance.Cars.Length; k++)
                                    {
                                        if (CarProperties._instance.Cars[k]._CarName == "ts_mus_007")
                                        {
                                            P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[k]._CarName, true);
                                            PlayerPrefs.Save();
                                            CarProperties._instance.Cars[k]._IsCarUnlocked = true;
                                            CarProperties._instance.Cars[k]._UnlockByCoin = false;
                                            CarProperties._instance.Cars[k]._UnlockByIAP = false;
                                        }

                                    }
                                }
                                if (IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_mus_009")
                                {
                                    for (int k = 0; k < CarProperties._instance.Cars.Length; k++)
                                    {
                                        if (CarProperties._instance.Cars[k]._CarName == "ts_mus_009")
                                        {
                                            P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[k]._CarName, true);
                                            PlayerPrefs.Save();
                                            CarProperties._instance.Cars[k]._IsCarUnlocked = true;
                                            CarProperties._instance.Cars[k]._UnlockByCoin = false;
                                            CarProperties._instance.Cars[k]._UnlockByIAP = false;
                                        }

                                    }
                                }
                                if (IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_mus_006")
                                {
                                    for (int k = 0; k < CarProperties._instance.Cars.Length; k++)
                                    {
                                        // The SKU says ts_mus_006, but the car it unlocks is the
                                        // one named ua_spt_002.
                                        if (CarProperties._instance.Cars[k]._CarName == "ua_spt_002")
                                        {
                                            P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[k]._CarName, true);
                                            PlayerPrefs.Save();
                                            CarProperties._instance.Cars[k]._IsCarUnlocked = true;
                                            CarProperties._instance.Cars[k]._UnlockByCoin = false;
                                            CarProperties._instance.Cars[k]._UnlockByIAP = false;
                                        }

                                    }
                                }
                                if (IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_mus_008")
                                {
                                    for (int k = 0; k < CarProperties._instance.Cars.Length; k++)
                                    {
                                        if (CarProperties._instance.Cars[k]._CarName == "ts_mus_008")
                                        {
                                            P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[k]._CarName, true);
                                            PlayerPrefs.Save();
                                            CarProperties._instance.Cars[k]._IsCarUnlocked = true;
                                            CarProperties._instance.Cars[k]._UnlockByCoin = false;
                                            CarProperties._instance.Cars[k]._UnlockByIAP = false;
                                        }

                                    }
                                }
                                if (IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_suv_005")
                                {
                                    for (int k = 0; k < CarProperties._instance.Cars.Length; k++)
                                    {
                                        if (CarProperties._instance.Cars[k]._CarName == "ts_suv_005")
                                        {
                                            P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[k]._CarName, true);
                                            PlayerPrefs.Save();
                                            CarProperties._instance.Cars[k]._IsCarUnlocked = true;
                                            CarProperties._instance.Cars[k]._UnlockByCoin = false;
                                            CarProperties._instance.Cars[k]._UnlockByIAP = false;
                                        }

                                    }
                                }
                                if (IAP.androidPurchasedItems[j].productId == "com.ralnovan.esr.ts_suv_001")
                                {
                                    for (int k = 0; k < CarProperties._instance.Cars.Length; k++)
                                    {
                                        if (CarProperties._instance.Cars[k]._CarName == "ts_suv_001")
                                        {
                                            P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[k]._CarName, true);
                                            PlayerPrefs.Save();
                                            CarProperties._instance.Cars[k]._IsCarUnlocked = true;
                                            CarProperties._instance.Cars[k]._UnlockByCoin = false;
                                            CarProperties._instance.Cars[k]._UnlockByIAP = false;
                                        }

                                    }
                                }
                            }
				}
			}
			else
			{
				// With a null list, neither prices nor restores happen, and the price fields keep
				// their earlier values.
				Debug.Log("Product List Null!");
			}
		});
        
       
    }
	
    void billingNotSupportedEvent( string error )
    {
        // Only logs. QueryProducts is never reached on this path, so no prices are fetched and no
        // purchases are restored.
        Debug.Log("billingNotSupportedEvent: " + error);
    }



	public void ConsumeAll()
	{
        // Consumes this fixed list of SKUs. The store then no longer reports them as owned, so
        // they can be bought again and the next restore pass will not grant them. The coin packs
        // and ts_cup_001 are not in this list.
        string[] skus = { "com.ralnovan.esr.removeads", "com.ralnovan.esr.combo", "com.ralnovan.esr.combo2", "com.ralnovan.esr.fuelpump", 
        "com.ralnovan.esr.ts_mus_006",
            "com.ralnovan.esr.ts_cup_003",
            "com.ralnovan.esr.ts_suv_003",
        "com.ralnovan.esr.ts_mus_001",
        "com.ralnovan.esr.ts_mus_002",
        "com.ralnovan.esr.ts_crz_001",
        "com.ralnovan.esr.ts_mus_011",
        "com.ralnovan.esr.ts_mus_007",
        "com.ralnovan.esr.ts_mus_009",
        "com.ralnovan.esr.ts_mus_008",
        "com.ralnovan.esr.ts_suv_005",
        "com.ralnovan.esr.ts_suv_001"};

        // Indices 0 to 15 cover the whole 16-entry array one by one, so adding or removing a SKU
        // means changing these calls as well.
        GoogleIAB.consumeProduct(skus[0]);
        GoogleIAB.consumeProduct(skus[1]);
        GoogleIAB.consumeProduct(skus[2]);
        GoogleIAB.consumeProduct(skus[3]);
        GoogleIAB.consumeProduct(skus[4]);
        GoogleIAB.consumeProduct(skus[5]);
        GoogleIAB.consumeProduct(skus[6]);
        GoogleIAB.consumeProduct(skus[7]);
        GoogleIAB.consumeProduct(skus[8]);
        GoogleIAB.consumeProduct(skus[9]);
        GoogleIAB.consumeProduct(skus[10]);
        GoogleIAB.consumeProduct(skus[11]);
        GoogleIAB.consumeProduct(skus[12]);
        GoogleIAB.consumeProduct(skus[13]);
        GoogleIAB.consumeProduct(skus[14]);
        GoogleIAB.consumeProduct(skus[15]);



	}





}
