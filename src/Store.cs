/*
 * Runs the in-game store screen. Start lays out the pack cards in the order given by
 * RALVENIXGameConstants.originalStoreOrder and fills in their amounts, prices and purchased
 * states. Each buy method logs analytics events, then calls Prime31 IAP; the reward is applied
 * only inside the purchase callback, which writes coins, fuel or unlock flags to prefs and static
 * constants and locks the matching buttons. Update redraws purchased states, balances and the
 * banner every frame from those same static flags, so a purchase made on another screen also shows
 * here. The isStoreLoaded flag is set while the store is enabled, and BackButton reads it to
 * choose between unloading this additive scene and loading LevelSelect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31;

/// <summary>
/// MonoBehaviour on the store canvas. Every UI reference is assigned in the Inspector, and Start
/// and Update write to each one without null checks, so all of them must be set.
/// </summary>
public class Store : MonoBehaviour
{
    /// <summary>
    /// Labels for the coin amount of each pack and for the localized price or "Purchased" text. The
    /// localized labels are written in Start and again every frame in Update.
    /// </summary>
    [Header("UI")]
    public Text coinPack_1, coinPack_2, coinPack_3, coinPack_4, LocalizedNoAds, LocalizedCoinPack1, LocalizedCoinPack2, LocalizedCoinPack3, localizedCombo, localizedComboAllInOne, localizedCoinPack4, localizedFuelPump;
    public Text totalCoinsText, totalCreditsText;
    public Image CarOnGarageBtn;
    /// <summary>
    /// Buttons for the one-time bundles. Each is made non-interactable once its purchased flag is
    /// true, which blocks a second purchase from this screen.
    /// </summary>
    public Button ComboButton, NoAdsButton, ComboAllInOneButton, fuelPumpButton;

    [Header("GameObjects")]
    public GameObject CarUnlockBlip, dailyRewardButton, dailyRewardBlip, unsufficientCoinsPanel;
    /// <summary>
    /// Cards of the store packs. Start moves each card to the slot its name holds in
    /// originalStoreOrder.
    /// </summary>
    public RectTransform allInOne, budget, mustHave, hotDeal, essential, bargain, bestBuy, fuelPump;

    /// <summary>
    /// Slot index of each pack in the store order, found in Start. The index is part of the
    /// analytics event names, such as "Get Store IAP 2 essential". A pack whose name is missing
    /// from the order keeps the default 0.
    /// </summary>
    private int allInOnePos, budgetPos, mustHavePos, hotDealPos, essentialPos, bargainPos, bestBuypos, fuelPumpPos;

    [SerializeField]
    public RectTransform[] originalPositions;

    void OnEnable()
    {
        // Marks the store as open. BackButton uses this flag to choose between unloading the
        // additive Store scene and loading LevelSelect.
        RALVENIXGameConstants.isStoreLoaded = true;
    }

    void OnDisable()
    {
        // Cleared when the store object is disabled or destroyed, so a later BackButton does not
        // treat the store as still open.
        RALVENIXGameConstants.isStoreLoaded = false;
    }

    // Use this for initialization
    public void Start()
    {
        // Start runs after the first OnEnable, so this only writes the value the flag already
        // holds.
        RALVENIXGameConstants.isStoreLoaded = true;
        
        // Maps each slot name to its card and records the slot index. A name that matches no case
        // leaves that slot's Inspector value in place and sets no index.
        for (int i = 0; i < originalPositions.Length; i++)
        {
            Debug.Log("Store order: " + RALVENIXGameConstants.originalStoreOrder[i]);

            switch(RALVENIXGameConstants.originalStoreOrder[i])
            {
                case "essential":
                    originalPositions[i] = essential;
                    essentialPos = i;
                    break;
                case "bargain":
                    originalPositions[i] = bargain;
                    bargainPos = i;
                    break;
                case "budget":
                    originalPositions[i] = budget;
                    budgetPos = i;
                    break;
                case "hotDeal":
                    originalPositions[i] = hotDeal;
                    hotDealPos = i;
                    break;
                case "mustHave":
                    originalPositions[i] = mustHave;
                    mustHavePos = i;
                    break;
                case "allInOne":
                    originalPositions[i] = allInOne;
                    allInOnePos = i;
                    break;
                case "bestBuy":
                    originalPositions[i] = bestBuy;
                    bestBuypos = i;
                    break;
                case "fuelPump":
                    originalPositions[i] = fuelPump;
                    fuelPumpPos = i;
                    break;
            }
        }
        
        // Layout values in canvas units. Cards sit on one row at y 35, 230 apart, with the first
        // card at x 170.5.
        float packPosY = 35f;
        float itemWidth = 230f;
        float allInOneWidthGap = 25f;

        Vector2 origPos = new Vector2(170.5f, packPosY);

        Debug.Log("all in one pos " + allInOnePos);

        // Cards are shifted right around the all-in-one card to give it extra room: 25 for the
        // card itself and 52 for every card after it. With allInOnePos 2, slot 0 sits at 170.5,
        // slot 1 at 400.5, slot 2 at 170.5 + 460 + 25 = 655.5, and slot 3 at 170.5 + 690 + 27 + 25
        // = 912.5. If allInOne is missing from the order, allInOnePos stays 0 and the shift starts
        // at slot 0.
        for(int i = 0; i < originalPositions.Length; i++)
        {
            if (i == allInOnePos)
                originalPositions[i].anchoredPosition = new Vector2((origPos.x + (i * itemWidth)) + allInOneWidthGap, packPosY);
            else if(i > allInOnePos)
                originalPositions[i].anchoredPosition = new Vector2((origPos.x + (i * itemWidth)) + 27f + allInOneWidthGap, packPosY);
            else
                originalPositions[i].anchoredPosition = new Vector2(origPos.x + (i * itemWidth), packPosY);
        }
      
        // Shows the MoPub banner with the phone or tablet ad unit chosen by DeviceSize.isPhone().
        // The same choice is repeated everywhere a banner is shown or destroyed.
        MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);

        unsufficientCoinsPanel.SetActive(false);

        // The daily reward button is hidden after day 30 or when there is no network. A missing
        // currentDay key reads as 0, which keeps the button. Otherwise the blip follows
        // isRewardAvailable, and Update only ever turns the blip off.
        if (PlayerPrefs.GetInt("currentDay") > 30 || Application.internetReachability == NetworkReachability.NotReachable)
        {
            dailyRewardButton.SetActive(false);
        }
        else
        {
            if (RALVENIXGameConstants.isRewardAvailable)
                dailyRewardBlip.SetActive(true);
            else
                dailyRewardBlip.SetActive(false);
        }

        Debug.Log("is store loaded: " + RALVENIXGameConstants.isStoreLoaded);
        
        // Sets players car icon in garage
        CarOnGarageBtn.sprite = GetSpriteFromResources((UnityEngine.Random.Range(1, 4)).ToString());

        // SetText
        {
            // The pack amounts use the "#,##0" format, which adds the culture's group separators,
            // so 12500 shows as 12,500 under an English culture.
            totalCoinsText.text = ScoreManager.GetCoinBalance().ToString();
            totalCreditsText.text = ScoreManager.CreditBalance.ToString();

            coinPack_1.text = RALVENIXGameConstants.CoinPack_1.ToString("#,##0");
            coinPack_2.text = RALVENIXGameConstants.CoinPack_2.ToString("#,##0");
            coinPack_3.text = RALVENIXGameConstants.CoinPack_3.ToString("#,##0");
            coinPack_4.text = RALVENIXGameConstants.CoinPack_4.ToString("#,##0");

            // Price labels start from the localized IAP strings. The purchased checks below then
            // overwrite some of them.
            LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;
            LocalizedCoinPack1.text = RALVENIXGameConstants.Coin_Pack_1_IAP;
            LocalizedCoinPack2.text = RALVENIXGameConstants.Coin_Pack_2_IAP;
            LocalizedCoinPack3.text = RALVENIXGameConstants.Coin_Pack_3_IAP;
            localizedCoinPack4.text = RALVENIXGameConstants.Coin_Pack_4_IAP;
            localizedFuelPump.text = RALVENIXGameConstants.Fuel_Pump_IAP;

            // Each later check also marks the earlier bundles' buttons as purchased, so the last
            // matching check decides a shared label. Combo overrides No Ads, and All in One
            // overrides both Combo and No Ads.
            if (RALVENIXGameConstants.NoAdsPurchased)
            {
                LocalizedNoAds.text = "Purchased";
                NoAdsButton.interactable = false;
            }
            else
            {
                LocalizedNoAds.text = RALVENIXGameConstants.Combo_Pack_IAP;
                NoAdsButton.interactable = true;
            }

            if (RALVENIXGameConstants.ComboPurchased)
            {
                localizedCombo.text = "Purchased";
                ComboButton.interactable = false;
                LocalizedNoAds.text = "Purchased";
                NoAdsButton.interactable = false;
            }
            else
            {
                localizedCombo.text = RALVENIXGameConstants.Combo_Pack_IAP;
                ComboButton.interactable = true;
            }

            if (RALVENIXGameConstants.ComboAllInOnePurchased)
            {
                localizedComboAllInOne.text = "Purchased";
                ComboAllInOneButton.interactable = false;

                localizedCombo.text = "Purchased";
                ComboButton.interactable = false;
                LocalizedNoAds.text = "Purchased";
                NoAdsButton.interactable = false;
            }
            else
            {
                localizedComboAllInOne.text = RALVENIXGameConstants.Combo_AllInOne_IAP;
                ComboAllInOneButton.interactable = true;
            }

            // The fuel pump is checked on its own and shares no label with the bundles.
            if (RALVENIXGameConstants.FuelPumpPurchased)
            {
                localizedFuelPump.text = "Purchased";
                fuelPumpButton.interactable = false;
            }
            else
            {
                localizedFuelPump.text = RALVENIXGameConstants.Fuel_Pump_IAP;
                fuelPumpButton.interactable = true;
            }
        }
    }

    /// <summary>
    /// Logs which screen the store was opened over, by looking for each screen's component in the
    /// loaded scenes. Each type found sends its own event, so two screens present at once send two
    /// events and no screen present sends none. FindObjectOfType only finds active objects.
    /// </summary>
    void LogIAPSource(int packNum, string packName)
    {
        if (FindObjectOfType<ChapterSelect>() != null)
        {
            GAHelper.LogEventST("Buy Store IAP Source " + packNum + " " + packName, "Source", "Chapter Select Screen", 1);
        }

        if (FindObjectOfType<BaseGarage>() != null)
        {
            GAHelper.LogEventST("Buy Store IAP Source " + packNum + " " + packName, "Source", "Garage", 1);
        }

        if (FindObjectOfType<InterimScreen>() != null)
        {
            GAHelper.LogEventST("Buy Store IAP Source " + packNum + " " + packName, "Source", "Upsell screen", 1);
        }

        if (FindObjectOfType<GameManager>() != null)
        {
            GAHelper.LogEventST("Buy Store IAP Source " + packNum + " " + packName, "Source", "Lose Screen", 1);
        }

        if (FindObjectOfType<NotEnoughFuelPop>() != null)
        {
            GAHelper.LogEventST("Buy Store IAP Source " + packNum + " " + packName, "Source", "Buy Fuel Popup", 1);
        }

        if (FindObjectOfType<NotEnoughHealthPop>() != null)
        {
            GAHelper.LogEventST("Buy Store IAP Source " + packNum + " " + packName, "Source", "Buy Health Popup", 1);
        }
    }

    /// <summary>
    /// Uses the same screen lookup as LogIAPSource, but for the "Get" events that are sent when a
    /// purchase starts rather than when it completes.
    /// </summary>
    void LogIAPGetSource(int packNum)
    {
        if (FindObjectOfType<ChapterSelect>() != null)
        {
            GAHelper.LogEventST("Get Store IAP Source " + packNum, "Source", "Chapter Select Screen", 1);
        }

        if (FindObjectOfType<BaseGarage>() != null)
        {
            GAHelper.LogEventST("Get Store IAP Source " + packNum, "Source", "Garage", 1);
        }

        if (FindObjectOfType<InterimScreen>() != null)
        {
            GAHelper.LogEventST("Get Store IAP Source " + packNum, "Source", "Upsell screen", 1);
        }

        if (FindObjectOfType<GameManager>() != null)
        {
            GAHelper.LogEventST("Get Store IAP Source " + packNum, "Source", "Lose Screen", 1);
        }

        if (FindObjectOfType<NotEnoughFuelPop>() != null)
        {
            GAHelper.LogEventST("Get Store IAP Source " + packNum, "Source", "Buy Fuel Popup", 1);
        }

        if (FindObjectOfType<NotEnoughHealthPop>() != null)
        {
            GAHelper.LogEventST("Get Store IAP Source " + packNum, "Source", "Buy Health Popup", 1);
        }
    }

    /// <summary>
    /// Logs the tap with the current ad count and reward amount, then shows a rewarded video
    /// through RALVENIXAdHelper. isRewardFromStore is set only when the device is online and
    /// IronSource reports a video ready. ShowRewardedVideo is called in every case.
    /// </summary>
    public void WatchVideoBtn()
    {
        GAHelper.LogEvent("Get IAP 1", "VideoWatched", RALVENIXGameConstants.NoOFAdsWatchedForCoins.ToString());
        GAHelper.LogEvent("Get IAP 1", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel, RALVENIXGameConstants.RewardVideo_Coins.ToString());
        GAHelper.LogRichEvent("Get IAP 1");
        if (Application.internetReachability != NetworkReachability.NotReachable && IronSource.Agent.isRewardedVideoAvailable())
            RALVENIXGameConstants.isRewardFromStore = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }

    /// <summary>
    /// Buys the non-consumable essential pack, which removes ads. The Get events and the source
    /// screen are logged before the store call. Everything after purchaseNonconsumableProduct
    /// happens in the callback, once the platform store returns a result.
    /// </summary>
    public void BuyNoAds()
    {
        // With no network, no purchase is attempted and an alert is shown instead. The same check
        // opens every buy method.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GAHelper.LogEventST("Get Store IAP " + essentialPos + " essential", "Current Played Level", RALVENIXGameConstants.startLevelNo.ToString());
            GAHelper.LogEventST("Get Store IAP " + essentialPos + " essential", "Iap name and no", "Essential " + essentialPos);
            GAHelper.LogEventST("Get Store IAP " + essentialPos + " essential", "Source", "Store");
            GAHelper.LogRichEvent("Get Store IAP " + essentialPos);
            LogIAPGetSource(essentialPos);

            Prime31.IAP.purchaseNonconsumableProduct("com.ralnovan.esr.removeads",delegate (bool didSucceed, string error)
            {
                Debug.Log("Purchasing: com.ralnovan.esr.removeads");

                if (!didSucceed)
                {
                    // This condition is true for any error value, empty or not, so every failed
                    // purchase logs and returns here and grants nothing.
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }

                GAHelper.LogEventST("Buy Store IAP - Cumulative", "Tapped");
                GAHelper.LogEventST("Buy In-App Purchase", "Tapped");

                GAHelper.LogEventST("Buy Store IAP " + essentialPos, "Current level played", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Buy Store IAP " + essentialPos, "Iap name and no", "Essential " + essentialPos);
                GAHelper.LogEventST("Buy Store IAP " + essentialPos, "Source", "Store");

                LogIAPSource(essentialPos, "essential");

                GAHelper.LogEventST("Buy Store IAP " + essentialPos, "Session - " + RALVENIXGameConstants.SessionCounter, "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogEventST("Buy Store IAP " + essentialPos, "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());

                GAHelper.LogRichEvent("Buy Essentials");

                LocalizedNoAds.text = "Purchased";
                NoAdsButton.interactable = false;

                // Start and Update read this static flag to keep the No Ads button locked from now
                // on.
                RALVENIXGameConstants.NoAdsPurchased = true;
                
                // Removes both the banner and the exit ad for the current device type.
                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

                // If an upsell screen is open under the store, tells it to disable its own
                // purchase buttons.
                if (FindObjectOfType<InterimScreen>() != null)
                {
                    FindObjectOfType<InterimScreen>().DisablePurchaseButtons();
                }
            });
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Buys the consumable bargain pack. The callback adds CoinPack_1 coins and changes no ad
    /// state.
    /// </summary>
    public void BuyCoinPack_1()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GAHelper.LogEventST("Get Store IAP "  + bargainPos + " bargain", "Current Played Level", RALVENIXGameConstants.startLevelNo.ToString());
            GAHelper.LogEventST("Get Store IAP " + bargainPos + " bargain", "Iap name and no", "Bargain " + bargainPos);
            GAHelper.LogEventST("Get Store IAP " + bargainPos + " bargain", "Source", "Store");
            GAHelper.LogRichEvent("Get Store IAP " + bargainPos);
            LogIAPGetSource(bargainPos);

            Prime31.IAP.purchaseConsumableProduct("com.ralnovan.esr.coinpacks1", delegate (bool didSucceed, string error)
            {
                Debug.Log("Purchasing: com.ralnovan.esr.coinpacks1");

                if (!didSucceed)
                {
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }

                GAHelper.LogEventST("Buy Store IAP - Cumulative", "Tapped");
                GAHelper.LogEventST("Buy Store IAP " + bargainPos, "Current level played", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Buy Store IAP " + bargainPos, "Iap name and no", "Bargain " + bargainPos);
                GAHelper.LogEventST("Buy Store IAP " + bargainPos, "Source", "Store");

                GAHelper.LogEventST("Buy Store IAP " + bargainPos, "Session - " + RALVENIXGameConstants.SessionCounter, "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogEventST("Buy Store IAP " + bargainPos, "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());

                GAHelper.LogEventST("Buy In-App Purchase", "Tapped");
                GAHelper.LogRichEvent("Buy Bargain");

                LogIAPSource(bargainPos, "bargain");

                Debug.Log("Purchase Succeed");

                GAHelper.LogEventST("Total Coins Earned", "IAP_Packs", RALVENIXGameConstants.CoinPack_1.ToString());

                // The new balance is the current balance plus the pack. For example, with 500
                // coins and a CoinPack_1 of 1000, the key is set to 1500. The purchased-coins
                // total is raised by the same amount, then PlayerPrefs.Save is called and both
                // labels are refreshed.
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_1);

                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, ScoreManager.GetPurchasedCoins() + RALVENIXGameConstants.CoinPack_1);

                PlayerPrefs.Save();

                totalCoinsText.text = ScoreManager.GetCoinBalance().ToString();
                totalCreditsText.text = ScoreManager.CreditBalance.ToString();
            });
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Buys the consumable hot deal pack. Besides adding CoinPack_2 coins, it sets
    /// NoAdsPurchasedWithCoins and destroys the banner and exit ad, which the bargain and budget
    /// packs do not do.
    /// </summary>
    public void BuyCoinPack_2()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GAHelper.LogEventST("Get Store IAP " + hotDealPos + " hotDeal", "Current Played Level", RALVENIXGameConstants.startLevelNo.ToString());
            GAHelper.LogEventST("Get Store IAP " + hotDealPos + " hotDeal", "Iap name and no", "Hot Deal " + hotDealPos);
            GAHelper.LogEventST("Get Store IAP " + hotDealPos + " hotDeal", "Source", "Store");
            GAHelper.LogRichEvent("Get Store IAP " + hotDealPos);
            LogIAPGetSource(hotDealPos);

            Prime31.IAP.purchaseConsumableProduct("com.ralnovan.esr.coinpacks2", delegate (bool didSucceed, string error)
            {
                Debug.Log("Purchasing: com.ralnovan.esr.coinpacks2");

                if (!didSucceed)
                {
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }

                Debug.Log("Purchase Succeed");

                GAHelper.LogEventST("Buy Store IAP - Cumulative", "Tapped");
                GAHelper.LogEventST("Buy Store IAP " + hotDealPos, "Current level played", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Buy Store IAP " + hotDealPos, "Iap name and no", "Hot Deal " + hotDealPos);
                GAHelper.LogEventST("Buy Store IAP " + hotDealPos, "Source", "Store");

                GAHelper.LogEventST("Buy Store IAP " + hotDealPos, "Session - " + RALVENIXGameConstants.SessionCounter, "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogEventST("Buy Store IAP " + hotDealPos, "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());

                GAHelper.LogEventST("Buy In-App Purchase", "Tapped");
                GAHelper.LogRichEvent("Buy Hot deal");

                LogIAPSource(hotDealPos, "hotdeal");
                GAHelper.LogEventST("Total Coins Earned", "IAP_Packs", RALVENIXGameConstants.CoinPack_2.ToString());

                // NoAdsPurchasedWithCoins is a separate flag from NoAdsPurchased. The No Ads
                // button that Start and Update manage only follows NoAdsPurchased.
                RALVENIXGameConstants.NoAdsPurchasedWithCoins = true;

                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

                // Same credit step as the bargain pack, using CoinPack_2. The balance is read
                // fresh inside the callback, so coins earned while the store was deciding are
                // kept.
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_2);
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, ScoreManager.GetPurchasedCoins() + RALVENIXGameConstants.CoinPack_2);
                PlayerPrefs.Save();

                totalCoinsText.text = ScoreManager.GetCoinBalance().ToString();
                totalCreditsText.text = ScoreManager.CreditBalance.ToString();
            });
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Buys the consumable best buy pack. Like the hot deal, it adds coins, sets
    /// NoAdsPurchasedWithCoins and removes the banners. It refreshes only the coin label, not the
    /// credits label.
    /// </summary>
    public void BuyCoinPack_3()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GAHelper.LogEventST("Get Store IAP " + bestBuypos + " bestBuy", "Current Played Level", RALVENIXGameConstants.startLevelNo.ToString());
            GAHelper.LogEventST("Get Store IAP " + bestBuypos + " bestBuy", "Iap name and no", "Best Buy " + bestBuypos);
            GAHelper.LogEventST("Get Store IAP " + bestBuypos + " bestBuy", "Source", "Store");
            GAHelper.LogRichEvent("Get Store IAP " + bestBuypos);
            LogIAPGetSource(bestBuypos);

            Prime31.IAP.purchaseConsumableProduct("com.ralnovan.esr.coinpacks3", delegate (bool didSucceed, string error)
            {
                Debug.Log("Purchasing: com.ralnovan.esr.coinpacks3");

                if (!didSucceed)
                {
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }
                
                // Here the coins are credited and saved before any of the logging below runs.
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_3);
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, ScoreManager.GetPurchasedCoins() + RALVENIXGameConstants.CoinPack_3);
                PlayerPrefs.Save();

                totalCoinsText.text = ScoreManager.GetCoinBalance().ToString();
                
                GAHelper.LogEventST("Buy Store IAP - Cumulative", "Tapped");
                GAHelper.LogEventST("Buy Store IAP " + bestBuypos, "Current level played", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Buy Store IAP " + bestBuypos, "Iap name and no", "Best Buy " + bestBuypos);
                GAHelper.LogEventST("Buy Store IAP " + bestBuypos, "Source", "Store");

                GAHelper.LogEventST("Buy Store IAP " + bestBuypos, "Session - " + RALVENIXGameConstants.SessionCounter, "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogEventST("Buy Store IAP " + bestBuypos, "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());

                GAHelper.LogEventST("Buy In-App Purchase", "Tapped");
                GAHelper.LogRichEvent("Buy Best Buy");
                GAHelper.LogEventST("Total Coins Earned", "IAP_Packs", RALVENIXGameConstants.CoinPack_3.ToString());

                RALVENIXGameConstants.NoAdsPurchasedWithCoins = true;
                
                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

                LogIAPSource(bestBuypos, "bestbuy");
            });
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Buys the consumable budget pack. It only adds CoinPack_4 coins and leaves the ad state
    /// unchanged.
    /// </summary>
    public void BuyCoinPack_4()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GAHelper.LogEventST("Get Store IAP " + budgetPos + " budget", "Current Played Level", RALVENIXGameConstants.startLevelNo.ToString());
            GAHelper.LogEventST("Get Store IAP " + budgetPos + " budget", "Iap name and no", "Budget " + budgetPos);
            GAHelper.LogEventST("Get Store IAP " + budgetPos + " budget", "Source", "Store");
            GAHelper.LogRichEvent("Get Store IAP " + budgetPos);
            LogIAPGetSource(budgetPos);

            Prime31.IAP.purchaseConsumableProduct("com.ralnovan.esr.coinpacks4", delegate (bool didSucceed, string error)
            {
                Debug.Log("Purchasing: com.ralnovan.esr.coinpacks4");

                if (!didSucceed)
                {
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }

                GAHelper.LogEventST("Buy Store IAP - Cumulative", "Tapped");

                GAHelper.LogEventST("Buy Store IAP " + budgetPos, "Current level played", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Buy Store IAP " + budgetPos, "Iap name and no", "Budget " + budgetPos);
                GAHelper.LogEventST("Buy Store IAP " + budgetPos, "Source", "Store");

                GAHelper.LogEventST("Buy Store IAP " + budgetPos, "Session - " + RALVENIXGameConstants.SessionCounter, "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogEventST("Buy Store IAP " + budgetPos, "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());

                GAHelper.LogEventST("Buy In-App Purchase", "Tapped");
                GAHelper.LogRichEvent("Buy Budget");
                GAHelper.LogEventST("Total Coins Earned", "IAP_Packs", RALVENIXGameConstants.CoinPack_4.ToString());

                // Balance plus CoinPack_4: for example, 1200 + 300 is written as 1500. In this
                // method PlayerPrefs.Save runs only after LogIAPSource.
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_4);
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, ScoreManager.GetPurchasedCoins() + RALVENIXGameConstants.CoinPack_4);

                LogIAPSource(budgetPos, "budget");
                
                PlayerPrefs.Save();

                totalCoinsText.text = ScoreManager.GetCoinBalance().ToString();
            });
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Buys the non-consumable fuel pump, which fills every car's fuel and locks the fuel pump
    /// button.
    /// </summary>
    public void BuyFuelPump()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GAHelper.LogEventST("Get Store IAP " + fuelPumpPos + " fuelPump", "Current Played Level", RALVENIXGameConstants.startLevelNo.ToString());
            GAHelper.LogEventST("Get Store IAP " + fuelPumpPos + " fuelPump", "Iap name and no", "Fuel Pump " + fuelPumpPos);
            GAHelper.LogEventST("Get Store IAP " + fuelPumpPos + " fuelPump", "Source", "Store");
            GAHelper.LogRichEvent("Get Store IAP " + fuelPumpPos);
            LogIAPGetSource(fuelPumpPos);

            Prime31.IAP.purchaseNonconsumableProduct("com.ralnovan.esr.fuelpump", delegate (bool didSucceed, string error)
            {
                Debug.Log("Purchasing: com.ralnovan.esr.fuelpump");

                if (!didSucceed)
                {
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }

                // Writes fuel 10 under the key car name + "currentFuel" for each car in
                // CarProperties, so cars that are not currently loaded are refuelled too.
                // CarProperties._instance must exist when the callback runs.
                for (int i = 0; i < CarProperties._instance.Cars.Length; i++)
                {
                    PlayerPrefs.SetInt(CarProperties._instance.Cars[i]._CarName + "currentFuel", 10);
                }

                GAHelper.LogEventST("Buy Store IAP - Cumulative", "Tapped");

                GAHelper.LogEventST("Buy Store IAP " + fuelPumpPos, "Current level played", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Buy Store IAP " + fuelPumpPos, "Iap name and no", "Fuel Pump " + fuelPumpPos);
                GAHelper.LogEventST("Buy Store IAP " + fuelPumpPos, "Source", "Store");

                GAHelper.LogEventST("Buy Store IAP " + fuelPumpPos, "Session - " + RALVENIXGameConstants.SessionCounter, "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogEventST("Buy Store IAP " + fuelPumpPos, "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());

                GAHelper.LogEventST("Buy In-App Purchase", "Tapped");
                GAHelper.LogRichEvent("Buy Fuel pump");

                // Start and Update read FuelPumpPurchased to show this card as purchased the next
                // time the store opens.
                RALVENIXGameConstants.FuelPumpPurchased = true;

                // The VehicleFuel instance is set to the same 10. VehicleFuel.instance must exist
                // here, because it is used without a null check.
                VehicleFuel.instance.currentFuel = 10;
                fuelPumpButton.interactable = false;
                localizedFuelPump.text = "Purchased";

                LogIAPSource(fuelPumpPos, "fuelpump");
            });
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }

    }

    /// <summary>
    /// Buys the non-consumable must have combo, which unlocks every car and removes ads. Unlike the
    /// single packs, its Get events are logged inside the callback, after the store has answered,
    /// whatever the result.
    /// </summary>
    public void IAP_Combo()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Prime31.IAP.purchaseNonconsumableProduct("com.ralnovan.esr.combo", delegate (bool didSucceed, string error)
            {
                Debug.Log("Purchasing: com.ralnovan.esr.combo");

                GAHelper.LogEventST("Get Store IAP " + mustHavePos + " mustHave", "Current Played Level", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Get Store IAP " + mustHavePos + " mustHave", "Iap name and no", "Must have " + mustHavePos);
                GAHelper.LogEventST("Get Store IAP " + mustHavePos + " mustHave", "Source", "Store");
                RALVENIXGameConstants.allInOneJustPurchased = true;
                LogIAPGetSource(mustHavePos);
                GAHelper.LogRichEvent("Get Store IAP 1");

                if (!didSucceed)
                {
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        // A failed combo purchase still sends the Buy source events through
                        // LogIAPSource before it returns.
                        LogIAPSource(mustHavePos, "musthave");
                        return;
                    }
                }

                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

                RALVENIXGameConstants.ComboPurchased = true;
                GAHelper.LogEventST("Buy In-App Purchase", "Tapped");

                // Each car is marked unlocked in memory and under "CarIsUnlock_" + its name in
                // prefs, and its IAP and coin unlock options are cleared. While a garage is open,
                // ReInit is started once per car. These coroutines run on this Store, so they stop
                // if the store object is disabled or destroyed.
                for (int i = 0; i < CarProperties._instance.Cars.Length; i++)
                {
                    CarProperties._instance.Cars[i]._IsCarUnlocked = true;
                    CarProperties._instance.Cars[i]._UnlockByIAP = false;
                    CarProperties._instance.Cars[i]._UnlockByCoin = false;
                    Prime31.P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[i]._CarName, true);
                    PlayerPrefs.Save();

                    if (BaseGarage._inst != null)
                    {
                        StartCoroutine(BaseGarage._inst.ReInit());
                    }
                }

                GAHelper.LogEventST("Buy Store IAP - Cumulative", "Tapped");

                GAHelper.LogEventST("Buy Store IAP " + mustHavePos, "Current level played", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Buy Store IAP " + mustHavePos, "Iap name and no", "Must have " + mustHavePos);
                GAHelper.LogEventST("Buy Store IAP " + mustHavePos, "Source", "Store");

                GAHelper.LogEventST("Buy Store IAP " + mustHavePos, "Session - " + RALVENIXGameConstants.SessionCounter, "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogEventST("Buy Store IAP " + mustHavePos, "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());

                GAHelper.LogRichEvent("Buy Must Have");
                localizedCombo.text = "Purchased";
                ComboButton.interactable = false;
                LocalizedNoAds.text = "Purchased";
                NoAdsButton.interactable = false;

                // Hides the combo offers on any upsell, garage or game over screen that is open at
                // this moment.
                if (FindObjectOfType<InterimScreen>() != null)
                {
                    FindObjectOfType<InterimScreen>().DisablePurchaseButtons();
                }
                if (FindObjectOfType<BaseGarage>() != null)
                {
                    FindObjectOfType<BaseGarage>().ComboButton.SetActive(false);
                }
                if (FindObjectOfType<GameOver>() != null)
                {
                    FindObjectOfType<GameOver>().ComboButton.SetActive(false);
                }

                // NoAdsPurchased is also set, so the No Ads card stays locked through its own flag
                // on later screens.
                RALVENIXGameConstants.NoAdsPurchased = true;

                LogIAPSource(mustHavePos, "musthave");
            });
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }

    }

    /// <summary>
    /// Buys the all in one bundle: everything the combo gives, plus chapters 2 to 5, free drive
    /// mode and the fuel pump refill.
    /// </summary>
    public void IAP_ComboAllInOne()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Prime31.IAP.purchaseNonconsumableProduct("com.ralnovan.esr.combo2", delegate (bool didSucceed, string error)
            {
                // The log text repeats the combo product name, while the purchase call above uses
                // combo2.
                Debug.Log("Purchasing: com.ralnovan.esr.combo");

                GAHelper.LogEventST("Get Store IAP " + allInOnePos + " allInOne", "Current Played Level", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Get Store IAP " + allInOnePos + " allInOne", "Iap name and no", "all in one " + allInOnePos);
                GAHelper.LogEventST("Get Store IAP " + allInOnePos + " allInOne", "Source", "Store");
                GAHelper.LogRichEvent("Get Store IAP 1");
                LogIAPGetSource(allInOnePos);

                if (!didSucceed)
                {
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }

                // Refuels every car with the same value of 10 that BuyFuelPump uses.
                for (int i = 0; i < CarProperties._instance.Cars.Length; i++)
                {
                    PlayerPrefs.SetInt(CarProperties._instance.Cars[i]._CarName + "currentFuel", 10);
                }

                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);


                // Setting ComboPurchased together with ComboAllInOnePurchased makes Start and
                // Update lock the combo card as well as the all in one card.
                RALVENIXGameConstants.allInOneJustPurchased = true;
                RALVENIXGameConstants.ComboPurchased = true;

                // Chapter unlocks are stored as the integer 1, not as bools.
                RALVENIXGameConstants.IsChapter2Unlocked = 1;
                RALVENIXGameConstants.IsChapter3Unlocked = 1;
                RALVENIXGameConstants.IsChapter4Unlocked = 1;
                RALVENIXGameConstants.IsChapter5Unlocked = 1;

                RALVENIXGameConstants.ComboAllInOnePurchased = true;
                RALVENIXGameConstants.FuelPumpPurchased = true;

                // Free drive is saved under IsFreeDriveUnlocked and mirrored in the constants, and
                // its unlock popup is marked as already shown.
                P31Prefs.setBool("IsFreeDriveUnlocked", true);
                RALVENIXGameConstants.IsFreeDriveModeUnlocked = 1;
                RALVENIXGameConstants.FreeDriveUnlockPopupShown = true;

                for (int i = 0; i < CarProperties._instance.Cars.Length; i++)
                {
                    CarProperties._instance.Cars[i]._IsCarUnlocked = true;
                    CarProperties._instance.Cars[i]._UnlockByIAP = false;
                    CarProperties._instance.Cars[i]._UnlockByCoin = false;
                    Prime31.P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[i]._CarName, true);
                    PlayerPrefs.Save();

                    if (BaseGarage._inst != null)
                    {
                        StartCoroutine(BaseGarage._inst.ReInit());
                    }
                }

                GAHelper.LogEventST("Buy Store IAP - Cumulative", "Tapped");

                GAHelper.LogEventST("Buy Store IAP " + allInOnePos, "Current level played", RALVENIXGameConstants.startLevelNo.ToString());
                GAHelper.LogEventST("Buy Store IAP " + allInOnePos, "Iap name and no", "All in one " + allInOnePos);
                GAHelper.LogEventST("Buy Store IAP " + allInOnePos, "Source", "Store");

                GAHelper.LogEventST("Buy Store IAP " + allInOnePos, "Session - " + RALVENIXGameConstants.SessionCounter, "Days - " + DateMaster.instance.returnDays());
                GAHelper.LogEventST("Buy Store IAP " + allInOnePos, "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());

                GAHelper.LogRichEvent("Buy all in one");

                GAHelper.LogEventST("Buy In-App Purchase", "Tapped");
                localizedCombo.text = "Purchased";
                ComboButton.interactable = false;
                LocalizedNoAds.text = "Purchased";
                NoAdsButton.interactable = false;

                // All four bundle buttons are locked in the open store now, without waiting for
                // the next Update.
                localizedComboAllInOne.text = "Purchased";
                ComboAllInOneButton.interactable = false;

                RALVENIXGameConstants.FuelPumpPurchased = true;

                // As in BuyFuelPump, VehicleFuel.instance must exist when this runs.
                VehicleFuel.instance.currentFuel = 10;
                fuelPumpButton.interactable = false;
                localizedFuelPump.text = "Purchased";

                if (FindObjectOfType<InterimScreen>() != null)
                {
                    FindObjectOfType<InterimScreen>().DisablePurchaseButtons();
                }
                if (FindObjectOfType<BaseGarage>() != null)
                {
                    FindObjectOfType<BaseGarage>().ComboButton.SetActive(false);
                }
                if (FindObjectOfType<GameOver>() != null)
                {
                    FindObjectOfType<GameOver>().ComboButton.SetActive(false);
                }

                RALVENIXGameConstants.NoAdsPurchased = true;

                LogIAPSource(allInOnePos, "allinone");
            });
        }
        else
        {
            Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Closes the low-coins panel and does nothing else.
    /// </summary>
    public void UnsufficientCoinPopupLater()
    {
        unsufficientCoinsPanel.SetActive(false);
    }

    /// <summary>
    /// Closes the low-coins panel and, if a ScrollSnapRect is present, moves it back one screen.
    /// </summary>
    public void UnsufficientCoinPopupBuyCoin()
    {
        unsufficientCoinsPanel.SetActive(false);

        if (ScrollSnapRect.inst != null)
        {
            ScrollSnapRect.inst.PreviousScreen();
        }
    }

    /// <summary>
    /// Runs every frame. It turns the banner toggle off, mirrors the car unlock blip and the
    /// purchase flags onto the UI, refreshes the balances, and shows the banner again on certain
    /// scenes. Later blocks write to the same labels as earlier ones, so the last block that
    /// matches decides each button's state.
    /// </summary>
    void Update()
    {
        RALVENIXAdHelper.ToggleBanner(false);

        // The blip follows the static flag every frame, so another screen can switch it on or off
        // while the store is open.
        if (RALVENIXGameConstants.CarUnlockBlip)
            CarUnlockBlip.SetActive(true);
        else
            CarUnlockBlip.SetActive(false);

        // Packages section
        if (RALVENIXGameConstants.ComboPurchased)
        {
            localizedCombo.text = "Purchased";
            ComboButton.interactable = false;
            LocalizedNoAds.text = "Purchased";
            NoAdsButton.interactable = false;
        }
        else
        {
            localizedCombo.text = RALVENIXGameConstants.Combo_Pack_IAP;
            ComboButton.interactable = true;
            LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;
            NoAdsButton.interactable = true;
        }

        if (RALVENIXGameConstants.NoAdsPurchased)
        {
            LocalizedNoAds.text = "Purchased";
            NoAdsButton.interactable = false;
        }
        else
        {
            LocalizedNoAds.text = RALVENIXGameConstants.No_Ads_IAP;
            NoAdsButton.interactable = true;
        }

        if (RALVENIXGameConstants.ComboAllInOnePurchased)
        {
            localizedComboAllInOne.text = "Purchased";
            ComboAllInOneButton.interactable = false;

            localizedCombo.text = "Purchased";
            ComboButton.interactable = false;
            LocalizedNoAds.text = "Purchased";
            NoAdsButton.interactable = false;
        }
        else
        {
            localizedComboAllInOne.text = RALVENIXGameConstants.Combo_AllInOne_IAP;
            ComboAllInOneButton.interactable = true;
        }

        // The daily reward blip is only ever switched off here. It is switched on only in Start.
        if (!RALVENIXGameConstants.isRewardAvailable)
        {
            dailyRewardBlip.SetActive(false);
        }

        totalCoinsText.text = ScoreManager.GetCoinBalance().ToString();

        // A negative credit balance is written back as 0 before it is shown. For example, -5
        // becomes 0.
        if (ScoreManager.CreditBalance < 0)
        {
            ScoreManager.CreditBalance = 0;
        }

        totalCreditsText.text = ScoreManager.CreditBalance.ToString();

        // These names are compared with the active scene. Loading the store additively does not
        // change which scene is active.
        if (SceneManager.GetActiveScene().name == "LevelSelect" || SceneManager.GetActiveScene().name == "LevelSelectLicenseTest" || SceneManager.GetActiveScene().name == "GameOver")
        {
            MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
        }
    }

    /// <summary>
    /// Builds a sprite at 100 pixels per unit from a Texture2D loaded by name from a Resources
    /// folder. Start passes Random.Range(1, 4), an int from 1 to 3, so textures named 1, 2 and 3
    /// must exist. A missing texture leaves tex null, and reading its width throws.
    /// </summary>
    private Sprite GetSpriteFromResources(string name)
    {
        Texture2D tex = Resources.Load(name) as Texture2D;
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(tex.width / 2, tex.height / 2), 100.0f);
        return sprite;
    }

    public static int storePanelActiveNum = 1;

    /// <summary>
    /// Leaves the store by loading Garage as a single scene, which replaces every loaded scene, the
    /// store included.
    /// </summary>
    public void GarageBtn()
    {
        GAHelper.LogEventST("Open Garage", "Source", "Store");
        SceneManager.LoadScene("Garage");
    }

    /// <summary>
    /// Opens Settings as an additive scene on top of the store.
    /// </summary>
    public void SettingsBtn()
    {
        GAHelper.LogEventST("open settings", "tapped", "store");
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Closes the store. If the store was opened additively over another scene (isStoreLoaded is
    /// true), it sets the banner for that scene and unloads Store. Otherwise it loads LevelSelect
    /// fresh.
    /// </summary>
    public void BackButton()
    {
        // If a fuel popup is open, it rechecks the coin balance first, because coins may have been
        // bought in the store.
        if(FindObjectOfType<NotEnoughFuelPop>() != null)
        {
            FindObjectOfType<NotEnoughFuelPop>().CheckIfPlayerHaveEnoughCoins();
        }

        if (RALVENIXGameConstants.isStoreLoaded)
        {
            // The listed menu and free-drive scenes pass false as the second banner argument. All
            // other scenes pass true.
            if (SceneManager.GetActiveScene().name == "ChapterSelect" || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name == "roadsigns" || SceneManager.GetActiveScene().name == "roadsigns_dusk" || SceneManager.GetActiveScene().name == "London_City1_Day" || SceneManager.GetActiveScene().name == "London_City1_Dusk" || SceneManager.GetActiveScene().name == "Stunt Island Free" || SceneManager.GetActiveScene().name == "Stunt Island Free Dusk")
            {
                MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
            }
            else
            {
                MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, true);
            }

            // Cleared before the unload. OnDisable clears it again when the scene goes away.
            RALVENIXGameConstants.isStoreLoaded = false;

            // When the rewarded no-ad timer is on, the banner is shown again with false, which
            // replaces the call above.
            if (RALVENIXGameConstants.isRewardedNoAdTimerOn)
            {
                MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
            }

            // Unloads the scene by the name Store, so the store must have been loaded under that
            // exact name.
            SceneManager.UnloadScene("Store");
        }
        else
        {
            // Fallback when the store is not marked as loaded: the game state is set to
            // LEVEL_SELECT before LevelSelect is loaded as a single scene.
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            SceneManager.LoadScene("LevelSelect");
        }
    }

    public void OpenDeals()
    {
        // Opens the deals screen additively over the store.
        SceneManager.LoadScene("Deals", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Opens daily rewards from the store. It reuses the DailyRewardsInterface canvas if one is
    /// already loaded, and otherwise loads the DailyReward scene additively. Both paths set
    /// ShowingDailyRewardsFromFreeGift, and isRewardFromStore is set before the branch.
    /// </summary>
    public void DailyRewardButton()
    {
        GAHelper.LogEvent("Select Daily Reward", "Source", "Store");
        MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
        RALVENIXGameConstants.isRewardFromStore = true;

        if (FindObjectOfType<NiobiumStudios.DailyRewardsInterface>() == null)
        {
            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
            SceneManager.LoadScene("DailyReward", LoadSceneMode.Additive);
        }
        else
        {
            FindObjectOfType<NiobiumStudios.DailyRewardsInterface>().canvas.gameObject.SetActive(true);
            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
        }
    }
}
