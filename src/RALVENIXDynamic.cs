/*
 * Downloads a JSON settings document once per app run and copies the values that parse into the
 * static fields of RALVENIXGameConstants, so the rest of the game reads the remote values in place
 * of the built-in defaults. Awake keeps a single instance alive across scene loads, and Start
 * seeds the store order before the LoadDynamicData coroutine runs. The coroutine waits for Unity's
 * cache, skips the request when there is no network, and decodes the response with MiniJSON for
 * scalar values and again with SimpleJSON for the store order array. Besides the constants, it
 * writes a one-time coin grant, the upsell order and the two daily reward lists to player
 * preferences.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using System;
using System.Globalization;
using SimpleJSON;

/// <summary>
/// Fetches the remote settings once at startup and copies each value that parses into
/// RALVENIXGameConstants, persisting the store order, the upsell order and the daily reward lists.
/// </summary>
public class RALVENIXDynamic : MonoBehaviour {

	/// <summary>
	/// The surviving instance; static so every RALVENIXDynamic created in a later scene can see it
	/// and remove itself.
	/// </summary>
	private static RALVENIXDynamic instance;

	/// <summary>
	/// The first instance is marked DontDestroyOnLoad and kept. Any other copy, such as one placed
	/// in a scene that is loaded again, destroys its own GameObject, so the settings load from the
	/// kept instance.
	/// </summary>
	void Awake() {
		
		if (instance == null) {
			DontDestroyOnLoad(this.gameObject);
			instance = this;
		} else if (instance != this) {
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Seeding originalStoreOrder from the saved order comes before the download. If the request
	/// fails or never runs, the game keeps using the last saved order.
	/// </summary>
	void Start () {

        RALVENIXGameConstants.originalStoreOrder = RALVENIXGameConstants.SavedStoreOrder;
        StartCoroutine (LoadDynamicData ());
	}

    /// <summary>
    /// Runs as a coroutine, so each yield hands control back to Unity until the next frame or until
    /// the download completes. On any early exit (no network, request error, no "result" object),
    /// every constant keeps whatever value it already had.
    /// </summary>
    IEnumerator LoadDynamicData () {
        // Polls once per frame until Unity reports its cache system as ready.
        while (!Caching.ready) {
            yield return null;
        }

        // No request is made when the device reports no reachability; the defaults stand for the
        // whole session.
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {

			WWW req=new WWW(RALVENIXGameConstants.dynamicDataLink);

            // Yielding the WWW object resumes the coroutine only after the download has finished,
            // with or without an error.
            yield return req;

            if (req.error == null) {
                // MiniJSON yields nested Hashtables, so "result", "extras" and "prizes" are each
                // reached by a key lookup followed by an as-cast that gives null when the shape
                // differs.
                Hashtable data = (Hashtable) MiniJSON.jsonDecode (req.text);
				Hashtable result = data ["result"] as Hashtable;

				if (result != null) {

                    // Each local is filled from the current constant, but TryParse always
                    // overwrites its out argument and sets it to 0 on failure. The constant is
                    // written back only when TryParse returns true, so a bad value such as "abc"
                    // leaves the existing setting in place.
                    int timer=RALVENIXGameConstants.InterstitialTimer;
                    int coin1 = RALVENIXGameConstants.CoinPack_1;
                    int coin2 = RALVENIXGameConstants.CoinPack_2;
                    int coin3 = RALVENIXGameConstants.CoinPack_3;
                    int coin4 = RALVENIXGameConstants.CoinPack_4;
                    int timer_reward=RALVENIXGameConstants.RewardedAdNoAdsTimer;
					int ts_crz_001Coins=RALVENIXGameConstants.ts_crz_001Coins;
					int gr_spt_001Coins=RALVENIXGameConstants.gr_spt_001Coins;
					int ts_cup_003Coins=RALVENIXGameConstants.ts_cup_003Coins;
					int hm_suv_011Coins=RALVENIXGameConstants.hm_suv_011Coins;
					int ts_mus_002Coins=RALVENIXGameConstants.ts_mus_002Coins;
					int hm_spt_025Coins=RALVENIXGameConstants.hm_spt_025Coins;
					int ts_mus_007Coins=RALVENIXGameConstants.ts_mus_007Coins;
					int ts_mus_008Coins=RALVENIXGameConstants.ts_mus_008Coins;
					int ts_mus_009Coins=RALVENIXGameConstants.ts_mus_009Coins;
					int ts_mus_011Coins=RALVENIXGameConstants.ts_mus_011Coins;
					int ts_suv_001Coins=RALVENIXGameConstants.ts_suv_001Coins;
					int ua_spt_002Coins=RALVENIXGameConstants.ua_spt_002Coins;
					int ts_suv_005Coins=RALVENIXGameConstants.ts_suv_005Coins;
					float latest_version=RALVENIXGameConstants.latest_version;
					int unlock_on_retries=RALVENIXGameConstants.UnlockOnRetries;
					int is_also_play_on=RALVENIXGameConstants.isAlsoPlayOn;

					int defaultCoinsBalance=RALVENIXGameConstants.DefaultCoinBalance;
					int rewardVideo_Coins=RALVENIXGameConstants.RewardVideo_Coins;
                    int free_drive_ad_timer=RALVENIXGameConstants.free_drive_ad_timer;
                    int portal_timer = RALVENIXGameConstants.PortalActiveTimer;
                    int UnlockFreeDriveCoins=RALVENIXGameConstants.UnlockFreeDrive_Coins;
                    int stunt_city_multiplier=RALVENIXGameConstants.stunt_city_coin_multiplier;
                    int InGameBannerOn=RALVENIXGameConstants.IsInGameBannerOn;
                    int reviveCoins1=RALVENIXGameConstants.Revive_Coins_1;
                    int reviveCoins2=RALVENIXGameConstants.Revive_Coins_2;
                    int reviveCoins3=RALVENIXGameConstants.Revive_Coins_3;
                    int InterimScreenCarPriceRange=RALVENIXGameConstants.InterimScreenCarPriceRange;
                    int grace_plays = RALVENIXGameConstants.Grace_plays;
                    int refuelTimes = RALVENIXGameConstants.RefuelTimeInSec ;
                    int refuelCost = RALVENIXGameConstants.RefuelCostPerFuel;
                    int chapter2UnlockReq = RALVENIXGameConstants.chapter_2_unlock_req;
                    int chapter3UnlockReq = RALVENIXGameConstants.chapter_3_unlock_req;
                    int chapter4UnlockReq = RALVENIXGameConstants.chapter_4_unlock_req;
                    int chapter5UnlockReq = RALVENIXGameConstants.chapter_5_unlock_req;
                    int reward_fuel = RALVENIXGameConstants.RewardFuel;
                    int reward_health = RALVENIXGameConstants.RewardHealth;



					// interstitial_timer sits directly under "result", unlike the other settings,
					// which live under "extras".
					if (result["interstitial_timer"]!=null)
                    {
                        bool success = int.TryParse(result["interstitial_timer"].ToString().Trim(), out timer);
						if (success)
                        {
                            RALVENIXGameConstants.InterstitialTimer = timer;
						}
					}
                    



                    // Every value from here to the upsell order is read from the "extras" object.
                    // If it is absent, the whole block is skipped and only the prizes below are
                    // processed.
                    Hashtable extra = result["extras"] as Hashtable;

                    if (extra != null)
                    {
                        // Each key is read as an object, turned into text and trimmed, so a JSON
                        // number 300 and a string " 300 " both parse to 300.
                        bool success = int.TryParse(extra["coin_pack_1"].ToString().Trim(), out coin1);
                        if (success)
                        {
                            RALVENIXGameConstants.CoinPack_1 = coin1;
                        }
                        bool success_1 = int.TryParse(extra["coin_pack_2"].ToString().Trim(), out coin2);
                        if (success_1)
                        {
                            RALVENIXGameConstants.CoinPack_2 = coin2;
                        }
                        bool success_2 = int.TryParse(extra["coin_pack_3"].ToString().Trim(), out coin3);
                        if (success_2)
                        {
                            RALVENIXGameConstants.CoinPack_3 = coin3;
                        }
                        bool success_3 = int.TryParse(extra["coin_pack_4"].ToString().Trim(), out coin4);
                        if (success_3)
                        {
                            RALVENIXGameConstants.CoinPack_4 = coin4;
                        }
						bool success_4 = int.TryParse(extra["rewarded_ad_no_ads_timer"].ToString().Trim(), out timer_reward);
						if (success_4)
						{
							RALVENIXGameConstants.RewardedAdNoAdsTimer = timer_reward;
						}
                        // Logs the value actually in effect after the parse, whether it came from
                        // the server or is the old default.
                        print("rewareded ads timer " + RALVENIXGameConstants.RewardedAdNoAdsTimer);
						bool success_5 = int.TryParse(extra["ts_crz_001_coins"].ToString().Trim(), out ts_crz_001Coins);
						if (success_5)
						{
							RALVENIXGameConstants.ts_crz_001Coins = ts_crz_001Coins;
						}
						bool success_6 = int.TryParse(extra["gr_spt_001_coins"].ToString().Trim(), out gr_spt_001Coins);
						if (success_6)
						{
							RALVENIXGameConstants.gr_spt_001Coins = gr_spt_001Coins;
						}
						bool success_7 = int.TryParse(extra["ts_cup_003_coins"].ToString().Trim(), out ts_cup_003Coins);
						if (success_7)
						{
							RALVENIXGameConstants.ts_cup_003Coins = ts_cup_003Coins;
						}
						bool success_8 = int.TryParse(extra["hm_suv_011_coins"].ToString().Trim(), out hm_suv_011Coins);
						if (success_8)
						{
							RALVENIXGameConstants.hm_suv_011Coins = hm_suv_011Coins;
						}
						bool success_9 = int.TryParse(extra["ts_mus_002_coins"].ToString().Trim(), out ts_mus_002Coins);
						if (success_9)
						{
							RALVENIXGameConstants.ts_mus_002Coins = ts_mus_002Coins;
						}
						bool success_10 = int.TryParse(extra["hm_spt_025_coins"].ToString().Trim(), out hm_spt_025Coins);
						if (success_10)
						{
							RALVENIXGameConstants.hm_spt_025Coins = hm_spt_025Coins;
						}
						bool success_11 = int.TryParse(extra["ts_mus_007_coins"].ToString().Trim(), out ts_mus_007Coins);
						if (success_11)
						{
							RALVENIXGameConstants.ts_mus_007Coins = ts_mus_007Coins;
						}
						bool success_12 = int.TryParse(extra["ts_mus_008_coins"].ToString().Trim(), out ts_mus_008Coins);
						if (success_12)
						{
							RALVENIXGameConstants.ts_mus_008Coins = ts_mus_008Coins;
						}
						bool success_13 = int.TryParse(extra["ts_mus_009_coins"].ToString().Trim(), out ts_mus_009Coins);
						if (success_13)
						{
							RALVENIXGameConstants.ts_mus_009Coins = ts_mus_009Coins;
						}
						bool success_14 = int.TryParse(extra["ts_mus_011_coins"].ToString().Trim(), out ts_mus_011Coins);
						if (success_14)
						{
							RALVENIXGameConstants.ts_mus_011Coins = ts_mus_011Coins;
						}

						bool success_15 = int.TryParse(extra["ts_suv_001_coins"].ToString().Trim(), out ts_suv_001Coins);
						if (success_15)
						{
							RALVENIXGameConstants.ts_suv_001Coins = ts_suv_001Coins;
						}
						bool success_16 = int.TryParse(extra["ua_spt_002_coins"].ToString().Trim(), out ua_spt_002Coins);
						if (success_16)
						{
							RALVENIXGameConstants.ua_spt_002Coins = ua_spt_002Coins;
						}
						bool success_17 = int.TryParse(extra["ts_suv_005_coins"].ToString().Trim(), out ts_suv_005Coins);
						if (success_17)
						{
							RALVENIXGameConstants.ts_suv_005Coins = ts_suv_005Coins;
						}
						// latest_version is written and parsed in the invariant culture, so "1.5"
						// reads the same on a device that uses a comma as the decimal separator.
						bool success_18 = float.TryParse(Convert.ToString(extra["latest_version"], CultureInfo.InvariantCulture).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out latest_version);
						if (success_18)
						{
							RALVENIXGameConstants.latest_version = latest_version;
						}
						print ("latestVersion "+RALVENIXGameConstants.latest_version);
						bool success_19 = int.TryParse(extra["unlock_on_retries"].ToString().Trim(), out unlock_on_retries);
						if (success_19)
						{
							RALVENIXGameConstants.UnlockOnRetries = unlock_on_retries;
							// Logged only when the remote value parsed and was applied.
							print(RALVENIXGameConstants.UnlockOnRetries+" --------------------");
						}
						bool success_20 = int.TryParse(extra["is_also_play_on"].ToString().Trim(), out is_also_play_on);
						if (success_20)
						{
							RALVENIXGameConstants.isAlsoPlayOn = is_also_play_on;
						}


						// DefaultCoins_balance is not copied into DefaultCoinBalance. It only
						// feeds the one-time coin top-up below.
						bool success_21 = int.TryParse(extra["DefaultCoins_balance"].ToString().Trim(), out defaultCoinsBalance);
					
						// diff is positive only when the remote starting balance exceeds the
						// built-in one. With a built-in balance of 500 and a remote value of 750,
						// diff is 250. A remote value of 400, or one that fails to parse, leaves
						// diff at 0.
						int diff=0;
						if (success_21) {
							if(RALVENIXGameConstants.DefaultCoinBalance<defaultCoinsBalance)
							{
								diff=defaultCoinsBalance-RALVENIXGameConstants.DefaultCoinBalance;
								print ("diff : " + diff);
								print ("diff  new : " + defaultCoinsBalance);
                            }
						}

						// The DefaultCoinsGiven flag makes this block run on the first successful
						// load only. The flag is set even when diff is 0, so later runs add
						// nothing, whatever the remote value then says.
						if (PlayerPrefs.GetInt ("DefaultCoinsGiven", 0) == 0) {
							PlayerPrefs.SetInt ("DefaultCoinsGiven", 1);
							print ("diff : " + diff);
							print ("diff  new : " + defaultCoinsBalance);
							// Adds diff to the stored coin balance through P31Prefs, starting from
							// 0 when no balance is stored. In the 500/750 example, a player
							// holding 500 coins ends up with 750.
							P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, P31Prefs.getInt (RALVENIXGameConstants.KEY_COINBALANCE, 0) + diff);
                        }
                        

                        bool success_22 = int.TryParse(extra["RewardVideo_coins"].ToString().Trim(), out rewardVideo_Coins);
						if (success_22)
						{
							RALVENIXGameConstants.RewardVideo_Coins = rewardVideo_Coins;
						}

						bool success_23 = int.TryParse(extra["portal_active_timer"].ToString().Trim(), out portal_timer);
						if (success_23)
						{
							RALVENIXGameConstants.PortalActiveTimer = portal_timer;
						}
                        print("portal active timer : " + RALVENIXGameConstants.PortalActiveTimer);

                        bool success_24 = int.TryParse(extra["free_drive_ad_timer"].ToString().Trim(), out free_drive_ad_timer);
						if (success_24)
						{
							RALVENIXGameConstants.free_drive_ad_timer = free_drive_ad_timer;
                        }

                        bool success_25 = int.TryParse(extra["refuel_time_in_sec"].ToString().Trim(), out refuelTimes);
						if (success_25)
						{
							RALVENIXGameConstants.RefuelTimeInSec = refuelTimes;
						}
						print ("refuel time in sec "+RALVENIXGameConstants.RefuelTimeInSec);

						bool success_26 = int.TryParse(extra["refuel_cost_per_fuel"].ToString().Trim(), out refuelCost);
						if (success_26)
						{
							RALVENIXGameConstants.RefuelCostPerFuel = refuelCost;
						}
                        bool success_27 = int.TryParse(extra["UnlockFreeDrive_coins"].ToString().Trim(), out UnlockFreeDriveCoins);
						if (success_27)
						{
							RALVENIXGameConstants.UnlockFreeDrive_Coins = UnlockFreeDriveCoins;
						}
						bool success_28 = int.TryParse(extra["stunt_city_coin_multiplier"].ToString().Trim(), out stunt_city_multiplier);
						if (success_28)
						{
							RALVENIXGameConstants.stunt_city_coin_multiplier = stunt_city_multiplier;
						}
						bool success_29 = int.TryParse(extra["interimscreencarpricerange"].ToString().Trim(), out InterimScreenCarPriceRange);
						if (success_29)
						{
							RALVENIXGameConstants.InterimScreenCarPriceRange = InterimScreenCarPriceRange;
						}
						bool success_30 = int.TryParse(extra["InGameBanner"].ToString().Trim(), out InGameBannerOn);
						if (success_30)
						{
							RALVENIXGameConstants.IsInGameBannerOn = InGameBannerOn;
						}


                        bool success_33 = int.TryParse(extra["reward_fuel"].ToString().Trim(), out reward_fuel);
                        if (success_33)
                        {
                            RALVENIXGameConstants.RewardFuel = reward_fuel;
                        }
                        bool success_34 = int.TryParse(extra["reward_health"].ToString().Trim(), out reward_health);
                        if (success_34)
                        {
                            RALVENIXGameConstants.RewardHealth = reward_health;
                        }
                        bool success_31 = int.TryParse(extra["revive_coins_1"].ToString().Trim(), out reviveCoins1);
                        if (success_31)
                        {
                            RALVENIXGameConstants.Revive_Coins_1 = reviveCoins1;
                        }
                        bool success_32 = int.TryParse(extra["revive_coins_2"].ToString().Trim(), out reviveCoins2);
                        if (success_32)
                        {
                            RALVENIXGameConstants.Revive_Coins_2 = reviveCoins2;
                        }
                        bool success_301 = int.TryParse(extra["revive_coins_3"].ToString().Trim(), out reviveCoins3);
                        if (success_301)
                        {
                            RALVENIXGameConstants.Revive_Coins_3 = reviveCoins3;
                        }

                        // The chapter URL is stored as the text of the value, without Trim, unlike
                        // the numeric settings.
                        string chapter1DataURL = extra["Chapter1_dynamic_data_url"].ToString();
                        if(chapter1DataURL!=null)
                        {
                            Debug.Log("academyDynamicDataURL "+chapter1DataURL);
                            RALVENIXGameConstants.Chapter1DynamicLevelDataURL = chapter1DataURL;
                        }
                      

                        bool success_35 = int.TryParse(extra["grace_plays"].ToString().Trim(), out grace_plays);
                        if (success_35)
                        {
                            RALVENIXGameConstants.Grace_plays = grace_plays;
                        }

                        // grace_message is copied as text with no parsing, so any value, including
                        // a number, becomes the message.
                        string grace_message = extra["grace_message"].ToString();
                        if(grace_message != null)
                        {
                            RALVENIXGameConstants.Grace_plays_message = grace_message;
                        }
                        bool success_36 = int.TryParse(extra["chapter_2_unlock_req"].ToString().Trim(), out chapter2UnlockReq);
                        if (success_36)
                        {
                            RALVENIXGameConstants.chapter_2_unlock_req = chapter2UnlockReq;
                        }
                        bool success_37 = int.TryParse(extra["chapter_3_unlock_req"].ToString().Trim(), out chapter3UnlockReq);
                        if (success_37)
                        {
                            RALVENIXGameConstants.chapter_3_unlock_req = chapter3UnlockReq;
                        }
                        bool success_38 = int.TryParse(extra["chapter_4_unlock_req"].ToString().Trim(), out chapter4UnlockReq);
                        if (success_38)
                        {
                            RALVENIXGameConstants.chapter_4_unlock_req = chapter4UnlockReq;
                        }
                        bool success_39 = int.TryParse(extra["chapter_5_unlock_req"].ToString().Trim(), out chapter5UnlockReq);
                        if (success_39)
                        {
                            RALVENIXGameConstants.chapter_5_unlock_req = chapter5UnlockReq;
                        }

                      



						// The response is parsed a second time with SimpleJSON because store_order
						// is a JSON array, which this code indexes by position rather than reading
						// through the Hashtable from MiniJSON.
						var myObject = JSON.Parse(req.text);
						var dynamicValue=myObject["result"]["extras"]["store_order"];


						Debug.Log("Stooooor "+RALVENIXGameConstants.SavedStoreOrder.Length);
						// Exactly eight entries, positions 0 to 7, are copied into
						// originalStoreOrder, overwriting the array that Start seeded from the
						// saved order.
						for(int i=0; i< 8; ++i)
						{
							Debug.Log("game "+i);
							RALVENIXGameConstants.originalStoreOrder[i]=(string)dynamicValue[i];
							Debug.Log("Stoor order "+ (string)dynamicValue[i]);
						}


						// Assigning originalStoreOrder back to SavedStoreOrder stores the order
						// that was just received, so the next launch starts from it.
						RALVENIXGameConstants.SavedStoreOrder=RALVENIXGameConstants.originalStoreOrder;






                        // The upsell order comes as an object keyed "iap0", "iap1" and so on, not
                        // as an array.
                        Hashtable interScreenUpsellOrder = extra["intermscreencomboupsellorder"] as Hashtable;

                        // The number of entries read is set by the length of the built-in
                        // intermScreenComboUpsellOrder, not by how many keys the server sends.
                        int[] intScreenUpsell = new int[RALVENIXGameConstants.intermScreenComboUpsellOrder.Length];

                        for(int i=0;i<RALVENIXGameConstants.intermScreenComboUpsellOrder.Length;i++)
                        {
                            // int.Parse, unlike the TryParse calls above, throws on text that is
                            // not an integer. That exception ends the coroutine before the prizes
                            // are read.
                            intScreenUpsell[i] = int.Parse(interScreenUpsellOrder["iap"+i].ToString());
                        }

                        // The array is saved in player preferences under
                        // GetintermScreenComboUpsellOrder;
                        // RALVENIXGameConstants.intermScreenComboUpsellOrder itself is not
                        // assigned here.
                        PlayerPrefsX.SetIntArray("GetintermScreenComboUpsellOrder", intScreenUpsell);

					}

                    // Prizes are read from "result" independently of "extras", so daily rewards
                    // still update when the extras object is missing.
                    Hashtable rewards = result["prizes"] as Hashtable;

                    

                    if (rewards != null)
                    {
                        Hashtable dailyRewardsByDay = rewards["dailyrewards"] as Hashtable ;


                        // The number of days follows the length of the built-in dailyRewards
                        // array. The stored list therefore always has that many slots, whatever
                        // the server sends.
                        string[] dailiyrewards = new string[RALVENIXGameConstants.dailyRewards.Length];
                        for (int i=0;i<RALVENIXGameConstants.dailyRewards.Length; ++i)
                        {
                            // Server keys are 1-based while the array is 0-based: i = 0 reads
                            // "day1" and i = 6 reads "day7".
                            string rewardRes = dailyRewardsByDay["day" + (i + 1)].ToString();
                            if(rewardRes!=null)
                            {
                                dailiyrewards[i] = rewardRes ;
                                print("rewards =============================== "+dailiyrewards[i]);
                            }
                        }

                        // The reward strings are saved in player preferences as DailyRewards; the
                        // constants array is only used for its length.
                        PlayerPrefsX.SetStringArray("DailyRewards", dailiyrewards);


                        // The alternate list follows the same day-key scheme and is stored
                        // separately as DailyRewardsAlternate, sized by dailyRewards_alternate.
                        Hashtable alternateRewardsByDay = rewards["dailyrewards_alternate"] as Hashtable;
                        string[] dailiyrewardsAlternate = new string[RALVENIXGameConstants.dailyRewards_alternate.Length];
                        for (int i = 0; i < RALVENIXGameConstants.dailyRewards_alternate.Length; ++i)
                        {
                           string rewardRes = alternateRewardsByDay["day" + (i + 1)].ToString();
                            if (rewardRes!=null)
                            {
                                dailiyrewardsAlternate[i] = rewardRes;
                                print("rewards alt =============================== " + dailiyrewardsAlternate[i]);
                            }
                        }

                        PlayerPrefsX.SetStringArray("DailyRewardsAlternate", dailiyrewardsAlternate);

                    }

			
				}
			} else {
				// A failed request is only logged. It is not retried during this run, so the
				// defaults and the last saved values stay in effect.
				Debug.Log (req.error);
			}
		}
	}
    /// <summary>
    /// Nothing happens per frame; all of the work is done once by the coroutine started in Start.
    /// </summary>
    void Update () {
	
	}
}
