// Stand-in for the IronSource Unity SDK (IronSource.Agent, IronSourceEvents, IronSourceAdUnits, IronSourceError, IronSourcePlacement): plain; a rewarded video is always available and is watched to the end; events come on the next frame.
#pragma warning disable CS0067 // events the stand-in never raises
using System;

public class IronSource
{
	static readonly IronSource agent = new IronSource();

	public static IronSource Agent
	{
		get { return agent; }
	}

	bool interstitialReady;

	public void setUserId(string userId)
	{
	}

	/// <summary>
	/// The app key and ad units are ignored here, and rewarded availability turns true one frame
	/// later whatever is passed, unlike the SDK, which reports availability only once a video has
	/// loaded.
	/// </summary>
	public void init(string appKey, params string[] adUnits)
	{
		AdCallbackRunner.NextFrame(() => IronSourceEvents.RewardedVideoAvailabilityChanged(true));
	}

	public void validateIntegration()
	{
	}

	public void onApplicationPause(bool isPaused)
	{
	}

	public void loadInterstitial()
	{
		AdCallbackRunner.NextFrame(() =>
		{
			interstitialReady = true;
			IronSourceEvents.InterstitialReady();
		});
	}

	public bool isInterstitialReady()
	{
		return interstitialReady;
	}

	public void showInterstitial()
	{
		if (!interstitialReady)
		{
			AdCallbackRunner.NextFrame(() => IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "Show Fail - No ads to show")));
			return;
		}
		interstitialReady = false;
		AdCallbackRunner.NextFrame(IronSourceEvents.InterstitialShownAndClosed);
	}

	/// <summary>
	/// Always true in this stub, unlike the SDK, which gives false while no video is loaded.
	/// </summary>
	public bool isRewardedVideoAvailable()
	{
		return true;
	}

	/// <summary>
	/// The placement name is ignored, an empty placement is passed on, and every show ends
	/// rewarded.
	/// </summary>
	public void showRewardedVideo(string placementName)
	{
		AdCallbackRunner.NextFrame(() => IronSourceEvents.RewardedVideoWatched(new IronSourcePlacement()));
	}
}

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo";
	public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError
{
	readonly int code;
	readonly string description;

	public IronSourceError(int errorCode, string errorDescription)
	{
		code = errorCode;
		description = errorDescription;
	}

	public int getCode()
	{
		return code;
	}

	public string getDescription()
	{
		return description;
	}
}

public class IronSourcePlacement
{
}

public static class IronSourceEvents
{
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action onRewardedVideoAdStartedEvent;
	public static event Action onRewardedVideoAdEndedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action onInterstitialAdReadyEvent;
	public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
	public static event Action onInterstitialAdShowSucceededEvent;
	public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
	public static event Action onInterstitialAdClickedEvent;
	public static event Action onInterstitialAdOpenedEvent;
	public static event Action onInterstitialAdClosedEvent;

	internal static void RewardedVideoAvailabilityChanged(bool available)
	{
		if (onRewardedVideoAvailabilityChangedEvent != null)
			onRewardedVideoAvailabilityChangedEvent(available);
	}

	// Opened, rewarded and closed, in that order, as a user who watches to the end.
	internal static void RewardedVideoWatched(IronSourcePlacement placement)
	{
		if (onRewardedVideoAdOpenedEvent != null)
			onRewardedVideoAdOpenedEvent();
		if (onRewardedVideoAdRewardedEvent != null)
			onRewardedVideoAdRewardedEvent(placement);
		if (onRewardedVideoAdClosedEvent != null)
			onRewardedVideoAdClosedEvent();
	}

	internal static void InterstitialReady()
	{
		if (onInterstitialAdReadyEvent != null)
			onInterstitialAdReadyEvent();
	}

	internal static void InterstitialShowFailed(IronSourceError error)
	{
		if (onInterstitialAdShowFailedEvent != null)
			onInterstitialAdShowFailedEvent(error);
	}

	internal static void InterstitialShownAndClosed()
	{
		if (onInterstitialAdOpenedEvent != null)
			onInterstitialAdOpenedEvent();
		if (onInterstitialAdShowSucceededEvent != null)
			onInterstitialAdShowSucceededEvent();
		if (onInterstitialAdClosedEvent != null)
			onInterstitialAdClosedEvent();
	}
}
