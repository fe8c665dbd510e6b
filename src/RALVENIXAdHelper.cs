/*
 * Keeps one ad controller alive across scenes: it reads the Android advertising id, starts
 * IronSource and MoPub, and decides for each scene whether MoPub banners show. Interstitials from
 * both networks share one pair of flags in RALVENIXGameConstants, isInterstitialRequested and
 * isInterstitialLoaded. The SDK callbacks set and clear these flags, and CheckForInterstitial,
 * ShowInterStitial and CheckForInterstitialSuperSonic read them to choose between requesting,
 * showing or waiting. A static timer counts up in FixedUpdate and sets how soon a loaded
 * interstitial may appear. Rewarded videos go through IronSource: ShowRewardedVideo picks a
 * placement from game state, and RewardedVideoAdRewardedEvent pays out by checking the same flags
 * and any open popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Prime31;
using TapjoyUnity;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker.Actions;
using TMPro;
using UnityEngine.SceneManagement;

public class RALVENIXAdHelper : MonoBehaviour
{
    /// <summary>
    /// The single surviving helper. Awake sets it and nothing here clears it, so any later copy
    /// finds it set and destroys itself.
    /// </summary>
    public static RALVENIXAdHelper instance = null;

    /// <summary>
    /// Seconds counted up in FixedUpdate since the last reset to 0. It resets when an interstitial
    /// is dismissed or closed and when a rewarded video pays. CheckForInterstitial and
    /// CheckForInterstitialSuperSonic show a loaded ad only once this reaches
    /// RALVENIXGameConstants.InterstitialTimer.
    /// </summary>
    public static float interstitialTimer = 0;

    /// <summary>
    /// Ad_ID fills this during Awake, and in the macOS editor it is replaced with a fixed label.
    /// Start and InitializeMopub copy it into PlayerPrefs under "adid" and into
    /// RALVENIXGameConstants.advertising_ID.
    /// </summary>
    public static string advertisingID;
    /// <summary>
    /// Holds the isLimitAdTrackingEnabled result read in Ad_ID.
    /// </summary>
    private bool limitTracking;

    /// <summary>
    /// Under the one key "MoPub": the phone and tablet banner units, then the phone and tablet
    /// exit-ad units. InitializeMopub passes the whole array, so plugins for all four load whatever
    /// the device size.
    /// </summary>
    private Dictionary<string, string[]> _bannerDict = new Dictionary<string, string[]>
    {
        { "MoPub", new string[] { RALVENIXGameConstants.mopubBannerPhoneID, RALVENIXGameConstants.mopubBannerTabID, RALVENIXGameConstants.mopubExitAdPhoneID, RALVENIXGameConstants.mopubExitAdTabID } }
    };

    /// <summary>
    /// Phone and tablet interstitial units under the same key, loaded together in InitializeMopub.
    /// The request and show calls later pick one of them with DeviceSize.isPhone.
    /// </summary>
    private Dictionary<string, string[]> _interstitialDict = new Dictionary<string, string[]>
    {
        { "MoPub", new string[] { RALVENIXGameConstants.mopubInterstitialPhoneID, RALVENIXGameConstants.mopubInterstitialTabID } }
    };

    public static bool GA_ReviveUsed = false;
    

    /// <summary>
    /// Handlers are attached to static SDK events, so each must be removed again in OnDisable.
    /// Otherwise the events would keep calling into a disabled or destroyed helper. Every
    /// subscription here has a matching removal below.
    /// </summary>
    void OnEnable()
    {
        MoPubManager.OnAdLoadedEvent += onAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += onAdFailedEvent;
        MoPubManager.OnAdClickedEvent += onAdClickedEvent;
        MoPubManager.OnAdExpandedEvent += onAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent += onAdCollapsedEvent;
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnSdkInitalizedEvent += OnSDKInitialised;
        MoPubManager.OnInterstitialLoadedEvent += onInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += onInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += onInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += onInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += onInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += onInterstitialExpiredEvent;

        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += VideoStartEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += VideoEndEvent;
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialShowSuccessEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
    }

    /// <summary>
    /// Mirrors OnEnable line for line. While the helper is disabled, no MoPub or IronSource
    /// callback reaches it and it stops updating the shared interstitial flags.
    /// </summary>
    void OnDisable()
    {
        MoPubManager.OnAdLoadedEvent -= onAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= onAdFailedEvent;
        MoPubManager.OnAdClickedEvent -= onAdClickedEvent;
        MoPubManager.OnAdExpandedEvent -= onAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent -= onAdCollapsedEvent;
        MoPubManager.OnConsentStatusChangedEvent -= OnConsentStatusChangedEvent;
        MoPubManager.OnSdkInitalizedEvent -= OnSDKInitialised;
        MoPubManager.OnInterstitialLoadedEvent -= onInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= onInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= onInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= onInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= onInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= onInterstitialExpiredEvent;

        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= VideoStartEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= VideoEndEvent;
        IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialShowSuccessEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
    }

    // Use this for initialization
    void Awake()
    {
        // Singleton guard. A second helper, for example one in a scene that is loaded again,
        // destroys its own GameObject and returns before Ad_ID or anything else runs, so instance
        // keeps pointing at the first helper.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        // Keeps the helper, its timer and its SDK subscriptions alive across scene loads, which
        // the scene handlers and the interstitial timer rely on.
        DontDestroyOnLoad(this.gameObject);

        // Runs before Start, so advertisingID is filled by the time Start logs it and hands it to
        // the SDKs.
        Ad_ID();

        #region Ads_Code

        // In the macOS editor the id is overwritten with a fixed label, so everything after this
        // gets that value instead of a device id.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            advertisingID = "macbook";
        }

        #endregion
    }

    

    
    /// <summary>
    /// Removes the scene-change handler added in Start. The SDK handlers are removed in OnDisable
    /// instead.
    /// </summary>
    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= OnLevelLoaded;
    }

    void Start()
    {

        //For Supersonic

        Debug.Log("advertisingID " + advertisingID);
        // The id goes to analytics and storage before either SDK starts, so IronSource and the
        // MoPub coroutine both see the same value.
        GAHelper.LogEventST("Advertising ID", "ID", advertisingID, 1);
        PlayerPrefs.SetString("adid", advertisingID);
        RALVENIXGameConstants.advertising_ID = advertisingID;

        // The user id is set before init, so IronSource starts with it already attached.
        IronSource.Agent.setUserId(advertisingID);
        // Only the rewarded video and interstitial units start here. Banners come from MoPub
        // instead.
        IronSource.Agent.init(RALVENIXGameConstants.SUPERSONIC_APPLICATION_KEY, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
        // From here on, each change of active scene runs the banner rules. The scene that was
        // already active before Start does not trigger this event.
        SceneManager.activeSceneChanged += OnLevelLoaded;

        // Asks IronSource to check its own integration of the listed units.
        IronSource.Agent.validateIntegration();

        // MoPub setup has to wait for the SDK, so it runs as a coroutine and Start returns at
        // once.
        StartCoroutine(InitializeMopub());
    }

    /// <summary>
    /// Starts MoPub with the phone banner id and waits until the SDK reports it is initialised.
    /// Then it loads the adapter plugins for every unit in the two dictionaries and stores the
    /// advertising id again.
    /// </summary>
    IEnumerator InitializeMopub()
    {
        MoPubAndroid.InitializeSdk(RALVENIXGameConstants.mopubBannerPhoneID);

        // Plugins are loaded only after the SDK reports it is initialised. MoPub is always started
        // with the phone banner id; the phone and tablet units are all loaded here.
        yield return new WaitUntil(() => MoPubAndroid.IsSdkInitialized);
        

        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerDict["MoPub"]);
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialDict["MoPub"]);

        //for mopub
        PlayerPrefs.SetString("adid", advertisingID);
        // These are the same values Start already stored. They are written again once MoPub is
        // ready.
        RALVENIXGameConstants.advertising_ID = advertisingID;
    }

    /// <summary>
    /// Static handler for MoPub consent changes. It reads the SDK's current status instead of the
    /// newStatus argument. While that status is still Unknown nothing changes; any other status
    /// marks consent as done. Nothing in this handler sets the flag back to false.
    /// </summary>
    public static void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        Debug.Log("GDPR  - Consent changed event " + MoPubAndroid.CurrentConsentStatus + " OLD:" + oldStatus + " NEW:" + newStatus);
        if (MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown)
            return;
        
        RALVENIXGameConstants.MopubGDPRConsentDone = true;
    }


    // Get AdvertisingID
    private void Ad_ID()
    {

        // Reads the device advertising id through JNI. The current Android activity is passed to
        // Google Play services' AdvertisingIdClient.getAdvertisingIdInfo. The returned info object
        // gives both the id string and the limit-tracking setting.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");


        AndroidJavaClass client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
        AndroidJavaObject adInfo = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);

        // getId returns a Java string, which Call<string> already converts. ToString is then
        // applied to that result.
        advertisingID = adInfo.Call<string>("getId").ToString();

        limitTracking = adInfo.Call<bool>("isLimitAdTrackingEnabled");

    }


    /// <summary>
    /// Passes every pause and resume of the app on to IronSource.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name == "Intro")
            {
            }
        }
    }

    /// <summary>
    /// Shows or hides the main MoPub banner. DeviceSize.isPhone picks the phone or tablet unit, the
    /// same choice CreateBanner uses, so the call reaches the banner that was created.
    /// </summary>
    public static void ToggleBanner(bool isOn)
    {
        if (DeviceSize.isPhone())
        {
            MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubBannerPhoneID, isOn);
        }
        else
        {
            MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubBannerTabID, isOn);
        }
    }

    
    /// <summary>
    /// Picks the phone or tablet exit-ad unit by device size, the same way ToggleBanner picks the
    /// main unit.
    /// </summary>
    public static void ToggleExitBanner(bool isOn)
    {
        if (DeviceSize.isPhone())
        {
            print("Banner show");
            MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubExitAdPhoneID, false);
        }
        else
        {
            print("Banner show");
            MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubExitAdTabID, false);
        }
    }


    /// <summary>
    /// Unity's scene-load message. It applies the same banner rules as OnLevelLoaded to the active
    /// scene.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        // Any bought no-ads or combo option, or a running reward no-ads window, skips every rule
        // below. Banners are then neither created nor toggled.
        if (RALVENIXGameConstants.ComboPurchased || RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.ComboAllInOnePurchased || RALVENIXGameConstants.NoAdsPurchasedWithCoins || RALVENIXGameConstants.isRewardedNoAdTimerOn) 
             {
            return;
        }


        // The banner is created only in ChapterSelect, at the top centre, using the unit that
        // matches the device size.
        if (SceneManager.GetActiveScene().name == "ChapterSelect")
        {
            print("Banner create");
            MoPubAndroid.CreateBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, MoPubBase.AdPosition.TopCenter);
        }


        // Menu scenes hide both banner units. ChapterSelect is also in this list, so the banner
        // created just above starts hidden.
        if (SceneManager.GetActiveScene().name == "Intro" || SceneManager.GetActiveScene().name == "ChapterSelect" || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name == "Deals" || SceneManager.GetActiveScene().name == "DealsCarsView" || SceneManager.GetActiveScene().name == "QuickUpgrade" || SceneManager.GetActiveScene().name == "Store")
        {
            ToggleBanner(false);
            ToggleExitBanner(false);
        }

        else if (SceneManager.GetActiveScene().name.Contains("LevelSelect_") || ((SceneManager.GetActiveScene().name == "GameOver" || SceneManager.GetActiveScene().name == "InterimScreen")))
        {
            ToggleBanner(true);
            ToggleExitBanner(true);
        }

        string sceneName = SceneManager.GetActiveScene().name;
        print("OnLevelWasLoaded sceneName " + sceneName);
        // Driving scenes follow IsInGameBannerOn: 0 hides, 1 shows, and any other value leaves the
        // banner as the previous scene set it. Scenes in none of these lists also leave it
        // unchanged.
        if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3" || sceneName == "Stunt Island Free" || sceneName == "Stunt Island Free Dusk")
        {
            if (RALVENIXGameConstants.IsInGameBannerOn == 0)
            {
                print("OnLevelWasLoaded sceneName " + sceneName + " hide banner");
                ToggleBanner(false);
                ToggleExitBanner(false);
            }
         }
        if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3" || sceneName == "Stunt Island Free" || sceneName == "Stunt Island Free Dusk")
        {
            if (RALVENIXGameConstants.IsInGameBannerOn == 1)
            {
                print("OnLevelWasLoaded sceneName " + sceneName + " show banner");
                ToggleBanner(true);
                ToggleExitBanner(true);
            }
        }


    }

    /// <summary>
    /// Handler for SceneManager.activeSceneChanged, subscribed in Start. It ignores both scene
    /// arguments and reads the active scene, which by now is the new one. Its rules are the same as
    /// OnLevelWasLoaded's.
    /// </summary>
    void OnLevelLoaded(Scene scn0,Scene scn1)
    {
        // Same early return for buyers and for the reward no-ads window.
        if (RALVENIXGameConstants.ComboPurchased || RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.ComboAllInOnePurchased || RALVENIXGameConstants.NoAdsPurchasedWithCoins || RALVENIXGameConstants.isRewardedNoAdTimerOn)
             {
            return;
        }


        // Example: moving from Intro to ChapterSelect on a phone creates the phone banner here,
        // and the menu-scene list below then hides it.
        if (SceneManager.GetActiveScene().name == "ChapterSelect")
        {
            print("Banner create");
            MoPubAndroid.CreateBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, MoPubBase.AdPosition.TopCenter);
        }


        // Scenes whose names contain "LevelSelect_", plus GameOver and InterimScreen, show both
        // units. The listed menu scenes hide them.
        if (SceneManager.GetActiveScene().name == "Intro" || SceneManager.GetActiveScene().name == "ChapterSelect" || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name == "Deals" || SceneManager.GetActiveScene().name == "DealsCarsView" || SceneManager.GetActiveScene().name == "QuickUpgrade" || SceneManager.GetActiveScene().name == "Store")
        {
            ToggleBanner(false);
            ToggleExitBanner(false);
        }
        
        else if (SceneManager.GetActiveScene().name.Contains("LevelSelect_") || ((SceneManager.GetActiveScene().name == "GameOver" || SceneManager.GetActiveScene().name == "InterimScreen")))
        {
            ToggleBanner(true);
            ToggleExitBanner(true);
        }

        string sceneName = SceneManager.GetActiveScene().name;
        print("OnLevelWasLoaded sceneName " + sceneName);
        // Example: with IsInGameBannerOn at 1, entering "London_License2" shows the banner, and at
        // 0 hides it. At 2, neither of the two blocks runs.
        if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3" || sceneName == "Stunt Island Free" || sceneName == "Stunt Island Free Dusk")
        {
            if (RALVENIXGameConstants.IsInGameBannerOn == 0)
            {
                print("OnLevelWasLoaded sceneName " + sceneName + " hide banner");
                ToggleBanner(false);
                ToggleExitBanner(false);
            }
        }
        if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3" || sceneName == "Stunt Island Free" || sceneName == "Stunt Island Free Dusk")
        {
            if (RALVENIXGameConstants.IsInGameBannerOn == 1)
            {
                print("OnLevelWasLoaded sceneName " + sceneName + " show banner");
                ToggleBanner(true);
                ToggleExitBanner(true);
            }
        }


    }

    #region INTERSTITIAL
    /// <summary>
    /// Requests or shows a MoPub interstitial, with no no-ads check and no timer check. If nothing
    /// is requested or loaded and the device is online, it marks a request and asks for the unit
    /// matching the device size. If an ad is loaded, it shows it at once. While a request is
    /// pending, it does nothing.
    /// </summary>
    public void ShowInterStitial()
    {
        if (!RALVENIXGameConstants.isInterstitialRequested && !RALVENIXGameConstants.isInterstitialLoaded)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                RALVENIXGameConstants.isInterstitialRequested = true;
                Debug.Log("RALVENIXAdHelper - request interstitial");
                MoPubAndroid.RequestInterstitialAd(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubInterstitialPhoneID : RALVENIXGameConstants.mopubInterstitialTabID);
            }
        }
        else if (RALVENIXGameConstants.isInterstitialLoaded)
        {
            // Before the ad shows, the throttle is released and DropTheAnchor is called on the
            // player car. This assumes UIManager.ui exists whenever GameManager.gameManager does.
            if (GameManager.gameManager != null)
            {
                UIManager.ui.Accelerator(0f);
                GameManager.gameManager.myCar.DropTheAnchor();
            }
            
            Debug.Log("RALVENIXAdHelper - Show interstitial");
            MoPubAndroid.ShowInterstitialAd(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubInterstitialPhoneID : RALVENIXGameConstants.mopubInterstitialTabID);
        }
    }

    /// <summary>
    /// Static entry point for timed MoPub interstitials, with three states. If nothing is requested
    /// or loaded, it sends a request. If a request is pending, it does nothing. If an ad is loaded,
    /// it shows it only once interstitialTimer has reached the threshold; otherwise it logs the
    /// elapsed time.
    /// </summary>
    public static void CheckForInterstitial()
    {
        // Buyers of any no-ads option, and players inside the reward no-ads window, get no
        // requests or shows through this method.
        if (RALVENIXGameConstants.ComboPurchased || RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.ComboAllInOnePurchased || RALVENIXGameConstants.NoAdsPurchasedWithCoins || RALVENIXGameConstants.isRewardedNoAdTimerOn)
        {
            return;
        }

        Debug.Log("RALVENIXAdHelper  - CheckForInterstitial " + RALVENIXGameConstants.isInterstitialRequested + "  " + RALVENIXGameConstants.isInterstitialLoaded);
        // The request is sent, and isInterstitialRequested set, only when the network can be
        // reached; offline calls send nothing.
        if (!RALVENIXGameConstants.isInterstitialRequested && !RALVENIXGameConstants.isInterstitialLoaded)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                RALVENIXGameConstants.isInterstitialRequested = true;
                Debug.Log("RALVENIXAdHelper - request interstitial");
                MoPubAndroid.RequestInterstitialAd(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubInterstitialPhoneID : RALVENIXGameConstants.mopubInterstitialTabID);
            }
        }
        else if (RALVENIXGameConstants.isInterstitialLoaded)
        {


            // Example: with InterstitialTimer at 60 and 45 seconds counted, the ad stays loaded
            // and is tried again on the next call. Showing does not reset the timer; only the
            // dismiss, close and reward handlers do.
            if (interstitialTimer >= RALVENIXGameConstants.InterstitialTimer)
            {
                Debug.Log("RALVENIXAdHelper - Show interstitial");
                MoPubAndroid.ShowInterstitialAd(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubInterstitialPhoneID : RALVENIXGameConstants.mopubInterstitialTabID);
                
            }
            else
            {
                Debug.Log("RALVENIXAdHelper -  Timer : " + interstitialTimer);
            }
        }
    }

    /// <summary>
    /// IronSource version of CheckForInterstitial, with no no-ads return. loadInterstitial is
    /// called whenever neither flag is set. A loaded ad is shown only when IronSource also reports
    /// it ready and the timer has reached the threshold.
    /// </summary>
    public static void CheckForInterstitialSuperSonic()
    {
        Debug.Log("CheckForInterstitial");
        if (!RALVENIXGameConstants.isInterstitialRequested && !RALVENIXGameConstants.isInterstitialLoaded)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                RALVENIXGameConstants.isInterstitialRequested = true;
            }
            Debug.Log("Supersonic  request interstitial");
            IronSource.Agent.loadInterstitial();

        }

        else if (RALVENIXGameConstants.isInterstitialLoaded)
        {
            // The shared loaded flag can also be set by MoPub's loaded event, so IronSource's own
            // readiness is checked too.
            if (IronSource.Agent.isInterstitialReady())
            {
                if (interstitialTimer >= RALVENIXGameConstants.InterstitialTimer)
                {

                    Debug.Log("Supersonic  Show interstitial");
                    IronSource.Agent.showInterstitial();
                }
                else
                {
                    Debug.Log("Timer : " + interstitialTimer);
                }
            }
        }
    }
    #endregion

    #region REWARDED VIDEO
    /// <summary>
    /// Plays an IronSource rewarded video and names the offer through its placement string.
    /// Offline, or when no video is available, it shows an alert instead, and game audio stays on.
    /// </summary>
    public static void ShowRewardedVideo()
    {
        
        if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (IronSource.Agent.isRewardedVideoAvailable())
                {
                    // Game audio is turned off before the video plays; the video's closed event
                    // turns it back on.
                    if (GameManager.gameManager != null)
                        GameManager.gameManager.GetComponent<AudioSource>().enabled = false;
                    // The placement is chosen in this order: the no-ads offer first, then coin
                    // doubling when coinsToDouble is not 0, then fuel when a NotEnoughFuelPop is
                    // open, and health otherwise.
                    if (RALVENIXGameConstants.isShowingAdForNoAds)
                    {
                        print("ads interim screen");
                        IronSource.Agent.showRewardedVideo("NoAds");
                    }
                    else if (RALVENIXGameConstants.coinsToDouble != 0)
                    {
                        print("ads interim screen");
                        // Example: with coinsToDouble at 40 and an InterimScreen or UIManager in
                        // the scene, "Collect_Now" plays. With neither present, "DoubleBonus"
                        // plays.
                        if (FindObjectOfType<InterimScreen>() != null)
                        {
                            IronSource.Agent.showRewardedVideo("Collect_Now");
                        }
                        else if (FindObjectOfType<UIManager>() != null )
                        {
                            IronSource.Agent.showRewardedVideo("Collect_Now");
                        }

                        else
                        {
                            IronSource.Agent.showRewardedVideo("DoubleBonus");
                        }
                    }
                    else
                    {
                        print("ads interim screen");
                        if (FindObjectOfType<NotEnoughFuelPop>() != null)
                        {
                            IronSource.Agent.showRewardedVideo("Fuel_Stats");
                        }
                        else
                        {
                            IronSource.Agent.showRewardedVideo("Health_Stats");
                        }
                    }
                }
                else
                {
                    EtceteraAndroid.showAlert("No Video Available.", "Please Try Again Later.", "OK");
                }

            }
        else
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
    }
    #endregion

    #region Supersonic Event Functions

    /// <summary>
    /// Drives interstitialTimer. Inside FixedUpdate, Time.deltaTime returns the fixed step, so the
    /// count is in scaled seconds and does not advance while Time.timeScale is 0.
    /// </summary>
    void FixedUpdate()
    {
        interstitialTimer += Time.deltaTime;
    }

    #endregion

    #region Ad Events

    /// <summary>
    /// Runs when a MoPub banner loads. During the reward no-ads window it hides both units and
    /// stops. Otherwise the active scene decides, and this hide list includes "GamePlay" but not
    /// "QuickUpgrade", unlike the scene-change handlers.
    /// </summary>
    void onAdLoadedEvent(string s, float height)
    {
        if (RALVENIXGameConstants.isRewardedNoAdTimerOn)
        {
            ToggleBanner(false);
            ToggleExitBanner(false);
            return;
        }
        Debug.Log("onAdLoadedEvent. height: " + height);
        // These two lists show or hide only the main banner. The exit-ad unit is changed only in
        // the driving-scene checks below.
        if (SceneManager.GetActiveScene().name == "Intro" || SceneManager.GetActiveScene().name == "GamePlay" || SceneManager.GetActiveScene().name == "ChapterSelect" || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name == "Deals" || SceneManager.GetActiveScene().name == "DealsCarsView" || SceneManager.GetActiveScene().name == "Store")
        {
            MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID,false);
        }
        
        else if (SceneManager.GetActiveScene().name.Contains("LevelSelect_") || ((SceneManager.GetActiveScene().name == "GameOver" || SceneManager.GetActiveScene().name == "InterimScreen") && !RALVENIXGameConstants.isRewardedNoAdTimerOn ))
        {
            MoPubAndroid.ShowBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID,true);
        }

        string sceneName = SceneManager.GetActiveScene().name;
        print("OnLevelWasLoaded sceneName " + sceneName);
        // Same driving-scene rule as the scene handlers: IsInGameBannerOn 0 hides both units, 1
        // shows them, and other values change nothing.
        if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3" || sceneName == "Stunt Island Free" || sceneName == "Stunt Island Free Dusk")
        {
            if (RALVENIXGameConstants.IsInGameBannerOn == 0)
            {
                print("OnLevelWasLoaded sceneName " + sceneName + " hide banner");
                ToggleBanner(false);
                ToggleExitBanner(false);
            }
        }
        if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3" || sceneName == "Stunt Island Free" || sceneName == "Stunt Island Free Dusk")
        {
            if (RALVENIXGameConstants.IsInGameBannerOn == 1)
            {
                print("OnLevelWasLoaded sceneName " + sceneName + " show banner");
                ToggleBanner(true);
                ToggleExitBanner(true);
            }
        }
        
    
    }
    void onAdFailedEvent(string errorMsg, string s)
    {
        Debug.Log("onAdFailedEvent: " + errorMsg);
    }
    void onAdClickedEvent(string adUnitId)
    {
        Debug.Log("onAdClickedEvent: " + adUnitId);
    }
    void onAdExpandedEvent(string adUnitId)
    {
        Debug.Log("onAdExpandedEvent: " + adUnitId);
    }
    void onAdCollapsedEvent(string adUnitId)
    {
        Debug.Log("onAdCollapsedEvent: " + adUnitId);
    }
    /// <summary>
    /// MoPub has an interstitial ready. Clearing the request flag ends the pending state, so the
    /// next check may show the ad.
    /// </summary>
    void onInterstitialLoadedEvent(string adUnitId)
    {
        Debug.Log("onInterstitialLoadedEvent: " + adUnitId);
        RALVENIXGameConstants.isInterstitialLoaded = true;
        RALVENIXGameConstants.isInterstitialRequested = false;
    }
    void onInterstitialFailedEvent(string errorMsg, string s)
    {
        Debug.Log("onInterstitialFailedEvent: " + errorMsg);
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        // Both flags are cleared first so that CheckForInterstitial sends a new request at once
        // after a failure. With no network nothing is requested until a later call is online.
        CheckForInterstitial();
        // Once CheckForInterstitial has marked a new request, this call finds it pending and does
        // nothing. If a no-ads flag made CheckForInterstitial return early, this call still sends
        // the request.
        ShowInterStitial();
    }
    void onInterstitialShownEvent(string adUnitId)
    {
        Debug.Log("onInterstitialShownEvent: " + adUnitId);
    }
    void onInterstitialClickedEvent(string adUnitId)
    {
        Debug.Log("onInterstitialClickedEvent: " + adUnitId);
    }
    /// <summary>
    /// Runs after the player closes a MoPub interstitial. The timer restarts from 0, the flags are
    /// cleared and a new ad is requested as after a failure, and then the game state is restored.
    /// </summary>
    void onInterstitialDismissedEvent(string adUnitId)
    {
        Debug.Log("onInterstitialDismissedEvent: " + adUnitId);
        interstitialTimer = 0;
        // Set to true after every dismissal; nothing in this file clears it.
        RALVENIXGameConstants.dontPause = true;
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        CheckForInterstitial();
        ShowInterStitial();

        // In FreeDrive mode the car is anchored and every control is zeroed. The accelerator and
        // brake are pushed to 1 and back to 0, gas, gear and steering are set to 0 directly, and
        // the rewarded-ad panel is shown. This block assumes GameManager.gameManager exists
        // whenever UIManager.ui does.
        if (UIManager.ui != null)
        {
            if (RALVENIXGameConstants.GameMode == "FreeDrive")
            {
                GameManager.gameManager.myCar.DropTheAnchor();
                UIManager.ui.Accelerator(1.0f);
                UIManager.ui.Brake(1.0f);
                UIManager.ui.Accelerator(0f);
                UIManager.ui.Brake(0f);
                GameManager.gameManager.myCar.gasInput = 0;
                GameManager.gameManager.myCar.currentGear = 0;
                GameManager.gameManager.myCar.steerInput = 0;
                UIManager.ui.ShowHideRewardedAdPanel(true);
            }
        }
        // Any pause menu in the scene is resumed last, after the car has been reset.
        if (Pause.pause != null)
        {
            Pause.pause.Resume();
        }
    }
    void onInterstitialExpiredEvent(string adUnitId)
    {
        Debug.Log("onInterstitialExpiredEvent: " + adUnitId);
        // The expired ad can no longer be shown, so it is requested again as after a failure.
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        CheckForInterstitial();
        ShowInterStitial();
    }
    void onRewardedVideoLoadedEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoLoadedEvent: " + adUnitId);
    }
    void onRewardedVideoFailedEvent(string errorMsg)
    {
        Debug.Log("onRewardedVideoFailedEvent: " + errorMsg);
    }
    void onRewardedVideoExpiredEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoExpiredEvent: " + adUnitId);
    }
    void onRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoShownEvent: " + adUnitId);
    }
    void onRewardedVideoFailedToPlayEvent(string errorMsg)
    {
        Debug.Log("onRewardedVideoFailedToPlayEvent: " + errorMsg);
    }
    void onRewardedVideoClosedEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoClosedEvent: " + adUnitId);
    }
    void onRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }

    #region REWARED VIDEO
    void RewardedVideoInitSuccessEvent()
    {
        Debug.Log("Init rewarded video Success ");
    }

    void RewardedVideoInitFailEvent(IronSourceError error)
    {
        Debug.Log("Init rewarded video error ");
    }


    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("RewardedVideoAdOpenedEvent");
    }

    /// <summary>
    /// Invoked from RewardedVideoAdRewardedEvent when the no-ads period ends. It reopens ads by
    /// clearing the flag. Banners are not shown again here, but by the next scene change or banner
    /// load. The ad timer display appears only outside levels, when there is no LevelManager but
    /// UIManager.ui exists.
    /// </summary>
    void TurnOnNormalAds()
    {
        RALVENIXGameConstants.isRewardedNoAdTimerOn = false;
        if (FindObjectOfType<LevelManager>() == null && UIManager.ui != null)
        {
            UIManager.ui.ShowAdTimer();
        }
    }

    /// <summary>
    /// Turns back on the game audio muted in ShowRewardedVideo and resumes any pause menu. This
    /// happens whether or not the video paid out.
    /// </summary>
    void RewardedVideoAdClosedEvent()
    {
        if (GameManager.gameManager != null)
            GameManager.gameManager.GetComponent<AudioSource>().enabled = true;
        if (Pause.pause != null)
        {
            Pause.pause.Resume();
        }

    }
    void VideoAvailabilityChangedEvent(bool available)
    {
        Debug.Log("VideoAvailabilityChangedEvent");
    }

    void VideoStartEvent()
    {
        Debug.Log("VideoStartEvent");
    }

    void VideoEndEvent()
    {
        Debug.Log("VideoEndEvent");
    }

    /// <summary>
    /// Pays for a finished IronSource video, checking in a fixed order. A store reward returns
    /// early; an open NotEnoughFuelPop refuels and returns. Otherwise the no-ads offer starts its
    /// window, or else an open NotEnoughHealthPop repairs. Coin doubling is checked afterwards, so
    /// it can run alongside the no-ads or health branch, but never after a store or fuel reward.
    /// </summary>
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {

        Debug.Log("RewardedVideoAdRewardedEvent");
        GAHelper.LogEventST("watch a video", "Tapped");
        // A rewarded video counts as an ad view, so the interstitial wait starts again from 0.
        interstitialTimer = 0;
        if (Pause.pause != null)
        {
            Pause.pause.Resume();
        }
        // The store's video button (Store.WatchVideoBtn) earns RewardVideo_Coins; clearing the flag
        // lets the back key close the store again.
        if (RALVENIXGameConstants.isRewardFromStore)
        {
            // The flag is cleared before paying, so a second reward event for the same video falls
            // through to the later checks and does not pay the store coins again.
            RALVENIXGameConstants.isRewardFromStore = false;
            // Example: a balance of 200 with RewardVideo_Coins at 50 is saved as 250.
            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.RewardVideo_Coins);
            return;
        }
        if (FindObjectOfType<NotEnoughFuelPop>() != null)
        {

            FindObjectOfType<NotEnoughFuelPop>().RefuelUsingAds();
            GAHelper.LogEventST("refuel", "mission_" + RALVENIXGameConstants.startLevelNo, "video", 1);
            // Each source screen that exists is logged, so one refuel can produce several source
            // events.
            if (InterimScreen.instance != null)
            {
                GAHelper.LogEventST("refuel", "source", "interim screen", 1);

            }
            if (GameOver._inst != null)
            {
                GAHelper.LogEventST("refuel", "source", "end game", 1);

            }
            if (BaseGarage._inst != null)
            {
                GAHelper.LogEventST("refuel", "source", "garage", 1);

            }
            if (LevelSelect.instance != null)
            {
                GAHelper.LogEventST("refuel", "source", "level select", 1);

            }
            return;

        }
        else if (RALVENIXGameConstants.isShowingAdForNoAds)
        {

            RALVENIXGameConstants.isShowingAdForNoAds = false;

            // Starts the ad-free window and hides both banners now. While the flag is set, the
            // scene handlers, onAdLoadedEvent and CheckForInterstitial return early. Invoke then
            // calls TurnOnNormalAds after RewardedAdNoAdsTimer seconds on this persistent object.
            RALVENIXGameConstants.isRewardedNoAdTimerOn = true;
            ToggleBanner(false);
            ToggleExitBanner(false);
            Invoke("TurnOnNormalAds", RALVENIXGameConstants.RewardedAdNoAdsTimer);

            if (UIManager.ui != null)
            {
                GAHelper.LogEventST("Stuntcity Adfree Video", "Tapped");
            }



        }
        else if (FindObjectOfType<NotEnoughHealthPop>() != null)
        {
            FindObjectOfType<NotEnoughHealthPop>().RepairUsingAds();
        }
        // isDoubleCoin is cleared before the paying branches, so each time the flag is set it pays
        // at most once. coinsToDouble is zeroed at the end of this block whichever branch ran,
        // even if none did.
        if (RALVENIXGameConstants.isDoubleCoin)
        {

            RALVENIXGameConstants.isDoubleCoin = false;
            if (UIManager.ui != null)
            {
                // Example: with coinsToDouble at 50, the win screen shows 100, totalCoinsEarned
                // becomes 100, and 50 is added to the saved balance.
                UIManager.ui.rewardTextMissionComplete.text = (RALVENIXGameConstants.coinsToDouble * 2).ToString();
                GameManager.gameManager.totalCoinsEarned = RALVENIXGameConstants.coinsToDouble * 2;
                UIManager.ui.DisableAdButtons();
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.coinsToDouble);

                GAHelper.LogEventST("Stunt city Double coins", "mission-" + RALVENIXGameConstants.startLevelNo.ToString(), RALVENIXGameConstants.coinsToDouble.ToString(), 1);
                GAHelper.LogEventST("Stunt city Double coins", "Source", "win screen", 1);


            }

            // Only the first screen found pays, so the bonus is doubled once even when several
            // of these screens exist.
            else if (InterimScreen.instance != null)
            {
                // Same numbers as the win-screen branch: the text and totalCoinsEarned become
                // twice coinsToDouble, and coinsToDouble is added to the balance.
                InterimScreen.instance.earnedCoinsText.text = (RALVENIXGameConstants.coinsToDouble * 2).ToString();
                InterimScreen.instance.AlignTheUIAfterVideo();
                GameManager.gameManager.totalCoinsEarned = RALVENIXGameConstants.coinsToDouble * 2;

                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.coinsToDouble);
                GAHelper.LogEventST("Double coins", "mission-" + RALVENIXGameConstants.startLevelNo, "Interim Screen", 1);
                GAHelper.LogEventST("Double coins", "Source", "Interim Screen", 1);
            }

            // On the game-over screen the balance grows by the whole totalCoinsEarned while the
            // text shows twice that value.
            else if (GameOver._inst != null)
            {
                // Unlike the two branches above, this one reads totalCoinsEarned instead of
                // coinsToDouble and leaves totalCoinsEarned unchanged.
                GameOver._inst.totalEarnedCoinTextAfterAd.text = (GameManager.gameManager.totalCoinsEarned * 2).ToString();
                GameOver._inst.AlignUIAfterVideo();
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + GameManager.gameManager.totalCoinsEarned);
                GAHelper.LogEventST("Double coins", "mission-" + RALVENIXGameConstants.startLevelNo, "win screen", 1);
                GAHelper.LogEventST("Double coins", "Source", "win screen", 1);

            }
            RALVENIXGameConstants.coinsToDouble = 0;
        }
    }
    #endregion

    #region Interstitial Functions

    void InterstitialInitSuccessEvent()
    {
        Debug.Log("InterstitialInitSuccessEvent");

    }

    /// <summary>
    /// An IronSource interstitial load failure clears both shared flags and the no-ads offer flag.
    /// If the SDK reports that loading was tried before its interstitial unit finished
    /// initialising, that unit is initialised again. No new load starts here; a later check call
    /// has to request one.
    /// </summary>
    void InterstitialLoadFailedEvent(IronSourceError error)
    {
        Debug.Log("InterstitialLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());

        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        RALVENIXGameConstants.isShowingAdForNoAds = false;

        if (error.getDescription().Contains("loadInterstitial can't be called before the Interstitial ad unit initialization completed successfully"))
        {
            Debug.Log("initialization completed successfully");
            IronSource.Agent.init(RALVENIXGameConstants.SUPERSONIC_APPLICATION_KEY, IronSourceAdUnits.INTERSTITIAL);
        }

    }

    void InterstitialShowSuccessEvent()
    {
        Debug.Log("InterstitialShowSuccessEvent");

    }

    /// <summary>
    /// When IronSource cannot show its ad, the flags are cleared and a replacement is requested
    /// through the MoPub path, CheckForInterstitial and then ShowInterStitial.
    /// </summary>
    void InterstitialShowFailEvent(IronSourceError error)
    {
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        CheckForInterstitial();
        ShowInterStitial();
        Debug.Log("Supersonic InterstitialShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }
    void ISAvailability(bool available)
    {

    }

    void InterstitialAdClickedEvent()
    {
        Debug.Log("InterstitialAdClickedEvent");


    }

    /// <summary>
    /// Same reset as the MoPub dismiss handler, without the car and pause handling: flags cleared,
    /// timer back to 0, and a MoPub request sent.
    /// </summary>
    void InterstitialAdClosedEvent()
    {
        Debug.Log("Supersonic InterstitialAdClosedEvent");
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        interstitialTimer = 0;
        CheckForInterstitial();
        ShowInterStitial();
    }

    void InterstitialInitFailEvent(IronSourceError error)
    {
        Debug.Log("InterstitialInitFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }

    /// <summary>
    /// Sets the same shared flags as onInterstitialLoadedEvent. Which network then shows an ad
    /// depends on which check method runs next.
    /// </summary>
    void InterstitialReadyEvent()
    {

        RALVENIXGameConstants.isInterstitialLoaded = true;
        RALVENIXGameConstants.isInterstitialRequested = false;
        Debug.Log("Supersonic  InterstitialReadyEvent");
    }

    void InterstitialAdOpenedEvent()
    {
        Debug.Log("InterstitialAdOpenedEvent");




    }
    #endregion
    #endregion

    #region GDPR API
    /// <summary>
    /// Public entry point that starts the location permission coroutine on this helper.
    /// </summary>
    public void CheckPermission()
    {
        StartCoroutine(RequestPermission());
    }
    /// <summary>
    /// Static, so it is true only for the rest of the current run after either branch has asked.
    /// </summary>
    public static bool HasAskedForPermission = false;
    IEnumerator RequestPermission()
    {

        // A real-time wait, so the prompt still comes after one second when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);
        Debug.Log("GDPR  - Permission");

        var locationPermission = "android.permission.ACCESS_COARSE_LOCATION";



        // The first branch asks once per install: the PlayerPrefs key is written before the
        // request and lasts across launches. The second covers a permission the user has already
        // denied, where Android reports that a rationale should be shown. It asks at most once per
        // launch.
        if (!EtceteraAndroid.checkSelfPermission(locationPermission) && !PlayerPrefs.HasKey("LocationPermissionAsked"))
        {
            Debug.Log("GDPR  - Permission 1");
            PlayerPrefs.SetInt("LocationPermissionAsked", 1);
            HasAskedForPermission = true;
            EtceteraAndroid.requestPermissions(new string[] { "android.permission.ACCESS_COARSE_LOCATION" }, 575757);

        }
        else if (!EtceteraAndroid.checkSelfPermission(locationPermission) && EtceteraAndroid.shouldShowRequestPermissionRationale(locationPermission) && !HasAskedForPermission)
        {
            Debug.Log("GDPR  - Permission 2");
            HasAskedForPermission = true;
            EtceteraAndroid.requestPermissions(new string[] { "android.permission.ACCESS_COARSE_LOCATION" }, 575757);
        }

    }

    /// <summary>
    /// Null from the SDK, meaning applicability is not yet known, counts as not applicable.
    /// </summary>
    public static bool IsGDPRApplicable()
    {
        if (MoPubAndroid.IsGdprApplicable.HasValue)
        {
            if (MoPubAndroid.IsGdprApplicable.Value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
   

   
    #region SDK Events
    /// <summary>
    /// When MoPub finishes initialising, the consent dialog is loaded only if GDPR applies. This
    /// handler only loads it.
    /// </summary>
    private void OnSDKInitialised (string s)
    {
        if (RALVENIXAdHelper.IsGDPRApplicable())
        {
            MoPubAndroid.LoadConsentDialog();
        }
    }
    #endregion
    #endregion
}
