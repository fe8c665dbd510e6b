// Stand-in for the MoPub Unity SDK (MoPubAndroid, MoPubManager, MoPubBase): plain; keeps banner and interstitial state and raises its events on the next frame.
#pragma warning disable CS0067 // events the stand-in never raises
using System;
using System.Collections.Generic;

public class MoPubBase
{
	public enum AdPosition { TopCenter }

	public static class Consent
	{
		public enum Status { Unknown }
	}
}

public static class MoPubAndroid
{
	// Ad unit id -> shown.
	public static readonly Dictionary<string, bool> Banners = new Dictionary<string, bool>();
	public static readonly HashSet<string> LoadedInterstitials = new HashSet<string>();

	public static bool IsSdkInitialized { get; private set; }

	// Known (not applicable) once the SDK is initialised.
	public static bool? IsGdprApplicable
	{
		get { return IsSdkInitialized ? false : (bool?)null; }
	}

	public static MoPubBase.Consent.Status CurrentConsentStatus
	{
		// Always Unknown here, and OnConsentStatusChangedEvent is never raised, so consent never
		// changes, unlike the SDK, which reports the user's actual status.
		get { return MoPubBase.Consent.Status.Unknown; }
	}

	public static void InitializeSdk(string anyAdUnitId)
	{
		AdCallbackRunner.NextFrame(() =>
		{
			IsSdkInitialized = true;
			MoPubManager.SdkInitialized(anyAdUnitId);
		});
	}

	// Ad unit ids whose plugins are loaded.
	public static readonly HashSet<string> PluginUnits = new HashSet<string>();

	public static void LoadBannerPluginsForAdUnits(string[] adUnitIds)
	{
		PluginUnits.UnionWith(adUnitIds);
	}

	public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
	{
		PluginUnits.UnionWith(adUnitIds);
	}

	/// <summary>
	/// This and ShowConsentDialog do nothing here, unlike the SDK, which loads and shows a consent
	/// dialog.
	/// </summary>
	public static void LoadConsentDialog()
	{
	}

	public static void ShowConsentDialog()
	{
	}

	public static void CreateBanner(string adUnitId, MoPubBase.AdPosition position)
	{
		Banners[adUnitId] = true;
		AdCallbackRunner.NextFrame(() =>
		{
			if (Banners.ContainsKey(adUnitId))
				MoPubManager.AdLoaded(adUnitId, 50f);
		});
	}

	public static void ShowBanner(string adUnitId, bool shouldShow)
	{
		if (Banners.ContainsKey(adUnitId))
			Banners[adUnitId] = shouldShow;
	}

	public static void DestroyBanner(string adUnitId)
	{
		Banners.Remove(adUnitId);
	}

	/// <summary>
	/// The keywords are ignored, and every request loads one frame later; OnInterstitialFailedEvent
	/// is never raised.
	/// </summary>
	public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
	{
		AdCallbackRunner.NextFrame(() =>
		{
			LoadedInterstitials.Add(adUnitId);
			MoPubManager.InterstitialLoaded(adUnitId);
		});
	}

	// The user watches the ad and closes it.
	public static void ShowInterstitialAd(string adUnitId)
	{
		if (!LoadedInterstitials.Remove(adUnitId))
			return;
		AdCallbackRunner.NextFrame(() => MoPubManager.InterstitialShownAndDismissed(adUnitId));
	}
}

public static class MoPubManager
{
	public static event Action<string> OnSdkInitalizedEvent;
	public static event Action<string, float> OnAdLoadedEvent;
	public static event Action<string, string> OnAdFailedEvent;
	public static event Action<string> OnAdClickedEvent;
	public static event Action<string> OnAdExpandedEvent;
	public static event Action<string> OnAdCollapsedEvent;
	public static event Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
	public static event Action<string> OnInterstitialLoadedEvent;
	public static event Action<string, string> OnInterstitialFailedEvent;
	public static event Action<string> OnInterstitialShownEvent;
	public static event Action<string> OnInterstitialClickedEvent;
	public static event Action<string> OnInterstitialDismissedEvent;
	public static event Action<string> OnInterstitialExpiredEvent;

	internal static void SdkInitialized(string adUnitId)
	{
		if (OnSdkInitalizedEvent != null)
			OnSdkInitalizedEvent(adUnitId);
	}

	internal static void AdLoaded(string adUnitId, float height)
	{
		if (OnAdLoadedEvent != null)
			OnAdLoadedEvent(adUnitId, height);
	}

	internal static void InterstitialLoaded(string adUnitId)
	{
		if (OnInterstitialLoadedEvent != null)
			OnInterstitialLoadedEvent(adUnitId);
	}

	internal static void InterstitialShownAndDismissed(string adUnitId)
	{
		if (OnInterstitialShownEvent != null)
			OnInterstitialShownEvent(adUnitId);
		if (OnInterstitialDismissedEvent != null)
			OnInterstitialDismissedEvent(adUnitId);
	}
}
