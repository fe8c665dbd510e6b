/*
 * Runs the title screen. Start activates the Play Games platform and makes at most one online
 * sign-in attempt. Escape closes whichever popup is on top, or opens the exit panel with a banner
 * ad when none is open. TapToContinue logs analytics and then either shows the privacy popup or
 * loads ChapterSelect. The exit panel's open state lives in isExitGamePopupActive, and its banner
 * is created when the panel opens and destroyed by both of its close paths, Escape and ExitGameNo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
	public GameObject exitGamePanel;

	public GameObject CharacterSelectPanel;

	public bool UnlockEveryCar;

	public GameObject ralvenixPrivacyPopup;

	public GameObject updatePopup;

	private void Awake()
	{
		// The stored UnlockEveryCar preference is reset to false on every wake; the inspector
		// field of the same name is not read here.
		PlayerPrefsX.SetBool("UnlockEveryCar", false);
		print("version : " + 1.1f);
		print("version : " + RALVENIXGameConstants.latest_version);
		print("version : " + RALVENIXGameConstants.UpdateReminderCounter);
	}

	private IEnumerator Start()
	{
		GooglePlayGames.PlayGamesPlatform.Activate();
		// The one sign-in attempt is used up only when it is tried, online.
		if (!GameServicesHelper.isAuthenticated() && !RALVENIXGameConstants.HasBeenAskedToLogin)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				RALVENIXGameConstants.HasBeenAskedToLogin = true;
				GameServicesHelper.authenticate();
			}
		}
		yield return new WaitForSeconds(1f);
	}

	public void UpdateNow()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL(RALVENIXGameConstants.RateUsLink);
		}
		else
		{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	private void Update()
	{
		// Escape checks the popups in a fixed order: update popup, privacy popup, exit panel, then
		// character panel. Only when none is open does it open the exit panel. The first two use
		// activeSelf, while the last two use activeInHierarchy, so a panel under an inactive
		// parent counts as closed.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (updatePopup.activeSelf)
			{
				updatePopup.SetActive(false);
			}
			else if (ralvenixPrivacyPopup.activeSelf)
			{
				// Pressing Escape on the privacy popup counts as accepting it, which also leaves
				// for ChapterSelect.
				AcceptRALVENIXPrivayPolicy();
			}
			else if (exitGamePanel.activeInHierarchy)
			{
				RALVENIXGameConstants.isExitGamePopupActive = false;
				exitGamePanel.SetActive(false);
				// The ad ID is picked by device size with the same expression used to create the
				// banner, so the banner destroyed is the one that was shown.
				MoPubAndroid.DestroyBanner((!DeviceSize.isPhone()) ? RALVENIXGameConstants.mopubExitAdTabID : RALVENIXGameConstants.mopubExitAdPhoneID);
			}
			else if (CharacterSelectPanel.activeInHierarchy)
			{
				CharacterSelectPanel.gameObject.SetActive(false);
			}
			else
			{
				MoPubAndroid.CreateBanner((!DeviceSize.isPhone()) ? RALVENIXGameConstants.mopubExitAdTabID : RALVENIXGameConstants.mopubExitAdPhoneID, MoPubBase.AdPosition.TopCenter);
				RALVENIXGameConstants.isExitGamePopupActive = true;
				exitGamePanel.SetActive(true);
			}
		}
	}

	public void TapToContinue()
	{
		print("No of days : " + DateMaster.instance.returnDays());
		GAHelper.LogEventST("Start Game", "Tapped");
		GAHelper.LogEventST("CSE", "Tapped");
		GAHelper.LogRichEvent("Start Game");
		// Session count and install day are logged on every tap, not only the first.
		GAHelper.LogEventST("Session Count", "Count", RALVENIXGameConstants.SessionCounter.ToString(), 1L);
		GAHelper.LogEventST("Install Day", "Day", DateMaster.instance.returnDays().ToString(), 1L);
		// The intrologged key persists in PlayerPrefs, so the FTUE event is sent once per install.
		if (!PlayerPrefs.HasKey("intrologged"))
		{
			GAHelper.LogEventST("FTUE", "tap", "Intro screen", 1L);
			PlayerPrefs.SetInt("intrologged", 1);
		}
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			GAHelper.LogEventST("Internet On", "Tapped");
		}
		else
		{
			GAHelper.LogEventST("Internet Off", "Tapped");
		}
		// The character is overwritten here on each tap; CharacterSelectContinue later logs
		// whatever value is stored.
		RALVENIXGameConstants.CurrentlyChosenCharacter = "Amelia";
		Debug.Log("GDPR  - Consent status " + MoPubAndroid.CurrentConsentStatus);
		// On the first tap the scene does not change. The player stays here until
		// AcceptRALVENIXPrivayPolicy sets G2WGDPRPopupShown.
		if (!RALVENIXGameConstants.G2WGDPRPopupShown)
		{
			ralvenixPrivacyPopup.SetActive(true);
		}
		// Before the privacy popup has been accepted, the consent dialog is only loaded, ready to
		// be shown from AcceptRALVENIXPrivayPolicy. Once it has been accepted, the dialog is shown
		// straight away.
		if (RALVENIXAdHelper.IsGDPRApplicable() && MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown && !RALVENIXGameConstants.G2WGDPRPopupShown)
		{
			Debug.Log("GDPR  - Applicable");
			Debug.Log("GDPR  - Load Consent Dialog");
			MoPubAndroid.LoadConsentDialog();
		}
		else if (RALVENIXAdHelper.IsGDPRApplicable() && MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown && RALVENIXGameConstants.G2WGDPRPopupShown)
		{
			Debug.Log("GDPR  - Show Consent Dialog - Ralvenix shown");
			MoPubAndroid.ShowConsentDialog();
		}
		// Here the permission check runs before the scene load, whereas AcceptRALVENIXPrivayPolicy
		// calls it after LoadScene.
		if (RALVENIXGameConstants.G2WGDPRPopupShown)
		{
			RALVENIXAdHelper.instance.CheckPermission();
		}
		if (RALVENIXGameConstants.G2WGDPRPopupShown)
		{
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
		}
	}

	public void AcceptRALVENIXPrivayPolicy()
	{
		// Setting the flag first means a later TapToContinue skips the popup and goes straight to
		// ChapterSelect.
		RALVENIXGameConstants.G2WGDPRPopupShown = true;
		ralvenixPrivacyPopup.SetActive(false);
		GAHelper.LogEventST("GDPR Popup Shown", "Closed");
		if (RALVENIXAdHelper.IsGDPRApplicable() && MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown)
		{
			MoPubAndroid.ShowConsentDialog();
			Debug.Log("GDPR  - Show consent dialog");
		}
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		SceneManager.LoadScene("ChapterSelect");
		// LoadScene finishes on a later frame, so this call still runs on the current scene's
		// objects.
		RALVENIXAdHelper.instance.CheckPermission();
	}

	public void ExitGameNo()
	{
		// Mirrors the exit-panel branch of Update: clear the flag, hide the panel, destroy the
		// matching banner.
		RALVENIXGameConstants.isExitGamePopupActive = false;
		exitGamePanel.SetActive(false);
		MoPubAndroid.DestroyBanner((!DeviceSize.isPhone()) ? RALVENIXGameConstants.mopubExitAdTabID : RALVENIXGameConstants.mopubExitAdPhoneID);
	}

	public void ExitGameYes()
	{
		// Application.Quit has no effect in the editor.
		Application.Quit();
	}

	public void CharacterSelectContinue()
	{
		GAHelper.LogEvent("Select Instructor", "Instructor Name", RALVENIXGameConstants.CurrentlyChosenCharacter, 1L);
		RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
		SceneManager.LoadScene("ChapterSelect");
	}

	public void StaticExitAd()
	{
		// Opens a fixed store listing with an exit-ad referrer, but only when the device reports a
		// network.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.ralnovan.drivingacademy&referrer=utm_source%3Dexit_ad");
		}
		else
		{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	public void TermsOfService()
	{
		// Unlike the other handlers, this one and PrivacyPolicy test the IsInternetAvailable flag
		// rather than Application.internetReachability.
		if (RALVENIXGameConstants.IsInternetAvailable)
		{
			GAHelper.LogEventST("GDPR Popup Shown", "TOS Clicked");
			Application.OpenURL("http://www.studio.example/corporate/terms-of-service.asp");
		}
		else
		{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	public void PrivacyPolicy()
	{
		if (RALVENIXGameConstants.IsInternetAvailable)
		{
			GAHelper.LogEventST("GDPR Popup Shown", "PP Clicked");
			Application.OpenURL("http://www.studio.example/corporate/privacy-policy.asp");
		}
		else
		{
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}
}
