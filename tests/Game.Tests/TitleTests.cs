/*
 * Drives the title scene and chapter select through a simulated engine host, and checks the
 * results through logs, analytics events, panel visibility, scene names and saved flags. Each test
 * starts with Player.FreshInstall, launches the Intro scene with Launch, then acts through Intro
 * and ChapterSelect methods, key presses, and frame or time advances. Player.Relaunch starts a
 * second run on the same install, which is how the tests check that sign-in, the privacy popup and
 * the FTUE event happen only on the first run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The title scene and chapter select, started as the example starts them (example/TitleScenes.cs).
public class TitleTests
{
	[Fact]
	public void SignInIsTriedOncePerInstallAndNotUsedUpOffline()
	{
		Player.FreshInstall();
		var log = Player.CaptureLog();
		Launch(online: true);
		// The first online launch tries sign-in and logs its result, here False.
		Assert.Contains("Game Services sign-in: False", log.ToString());
		Player.Relaunch();
		log = Player.CaptureLog();
		Launch(online: true);
		// A second launch on the same install logs nothing about sign-in.
		Assert.DoesNotContain("sign-in", log.ToString());

		Player.FreshInstall();
		log = Player.CaptureLog();
		Launch(online: false);
		Assert.DoesNotContain("sign-in", log.ToString());
		Player.Relaunch();
		Launch(online: true);
		// This log had no sign-in line when checked after the offline launch, so this line comes
		// from the relaunch: an offline first run leaves the attempt for the next online launch.
		Assert.Contains("Game Services sign-in: False", log.ToString());
	}

	[Fact]
	public void TapToContinueShowsThePrivacyPopupOnceThenGoesStraightOn()
	{
		Player.FreshInstall();
		var log = Player.CaptureLog();
		Intro intro = Launch(online: false);
		intro.TapToContinue();
		// The popup is checked only after two frames have run.
		EngineHost.Frame(2);
		Assert.True(intro.ralvenixPrivacyPopup.activeSelf);
		Assert.Equal("Intro", Scene);
		intro.AcceptRALVENIXPrivayPolicy();
		// Accepting does not switch scene at once; 1.1 seconds pass before the scene must be
		// ChapterSelect.
		EngineHost.Wait(1.1f);
		Assert.Equal("ChapterSelect", Scene);
		Assert.Equal(GameStates.CHAPTER_SELECT, RALVENIXGameConstants.gameState);
		Assert.Contains("[permission request] android.permission.ACCESS_COARSE_LOCATION", log.ToString());
		Assert.Single(AnalyticsTracker.Events, e => e.Contains("FTUE"));

		Player.Relaunch();
		intro = Launch(online: false);
		intro.TapToContinue();
		// On the second run, one frame after the tap is enough to reach ChapterSelect without the
		// popup.
		EngineHost.Frame();
		Assert.False(intro.ralvenixPrivacyPopup.activeSelf);
		Assert.Equal("ChapterSelect", Scene);
		Assert.DoesNotContain(AnalyticsTracker.Events, e => e.Contains("FTUE"));
	}

	[Fact]
	public void BackKeyClosesTheTopmostTitlePanelElseAsksToExit()
	{
		Player.FreshInstall();
		Intro intro = Launch(online: false);
		intro.CharacterSelectPanel.SetActive(true);
		Back();
		Assert.False(intro.CharacterSelectPanel.activeSelf);
		Back();
		Assert.True(intro.exitGamePanel.activeSelf);
		// Opening the exit panel adds a banner whose key starts with exit-ad; its value is checked
		// true while the panel is open, and its key must be gone once the panel closes.
		string exitAd = MoPubAndroid.Banners.Keys.Single(k => k.StartsWith("exit-ad"));
		intro.updatePopup.SetActive(true);
		intro.CharacterSelectPanel.SetActive(true);
		// With the update popup, exit panel and character panel all open, each Back closes only
		// one: the update popup first, then the exit panel, leaving the character panel.
		Back();
		Assert.False(intro.updatePopup.activeSelf);
		Assert.True(intro.exitGamePanel.activeSelf);
		Assert.True(MoPubAndroid.Banners[exitAd]);
		Back();
		Assert.False(intro.exitGamePanel.activeSelf);
		Assert.False(MoPubAndroid.Banners.ContainsKey(exitAd));
		Assert.True(intro.CharacterSelectPanel.activeSelf);
		// The first Back closes the character panel; the second opens the exit panel again.
		Back();
		Back();
		intro.ExitGameNo();
		Assert.False(intro.exitGamePanel.activeSelf || MoPubAndroid.Banners.ContainsKey(exitAd));
		Assert.False(EngineHost.QuitRequested);
		intro.ExitGameYes();
		Assert.True(EngineHost.QuitRequested);

		// The privacy popup closes before the exit prompt, and back counts as accepting it.
		Back();
		intro.TapToContinue();
		Back();
		EngineHost.Frame();
		Assert.Equal("ChapterSelect", Scene);
		Assert.True(RALVENIXGameConstants.G2WGDPRPopupShown);
	}

	[Fact]
	public void LinksOpenTheirUrlOnlineElseTheNoInternetAlert()
	{
		Player.FreshInstall();
		Intro intro = Launch(online: true);
		System.Action[] links = { intro.UpdateNow, intro.StaticExitAd, intro.TermsOfService, intro.PrivacyPolicy };
		// Each link is called in order and the URL it opened is collected; four distinct non-null
		// URLs mean every link opens a different one.
		Assert.Equal(4, links.Select(link => { link(); return EngineHost.LastOpenedURL; }).Distinct().Count(url => url != null));
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		string opened = EngineHost.LastOpenedURL;
		var log = Player.CaptureLog();
		foreach (System.Action link in links.Reverse())
			link();
		Assert.Equal(opened, EngineHost.LastOpenedURL);
		// Splitting on the alert text gives one more piece than there are matches, so minus one
		// counts the alerts: one per link.
		Assert.Equal(4, log.ToString().Split("[alert] NO INTERNET CONNECTION.").Length - 1);
	}

	[Fact]
	public void ChapterCardsFollowTheirSavedFlagAndAModeOpensItsLevelSelect()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.IsChapter3Unlocked = 1;
		foreach (string level in new[] { "Level_3_1", "Level_3_2", "Level_2_1" })
			PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_LEVELSTARS + level, 2);
		Intro intro = Launch(online: false);
		intro.TapToContinue();
		intro.AcceptRALVENIXPrivayPolicy();
		EngineHost.Frame();
		ChapterStatus locked = GameObject.Find("Chapter2").GetComponent<ChapterStatus>();
		ChapterStatus open = GameObject.Find("Chapter3").GetComponent<ChapterStatus>();
		// One more frame runs before the cards are checked.
		EngineHost.Frame();
		Assert.True(locked.lockImage.activeSelf && !locked.starImage.activeSelf);
		Assert.True(open.starImage.activeSelf && !open.lockImage.activeSelf);
		// Only the two Level_3 entries at two stars each count toward this card, giving 4; the
		// Level_2_1 stars are left out.
		Assert.Equal("4/60", open.lockcondition[0].text);
		locked.toastedMsg();
		open.toastedMsg();
		Assert.True(locked.toast.activeSelf);
		Assert.False(open.toast.activeSelf);
		// The toast must be hidden again within 1.05 seconds.
		EngineHost.Wait(1.05f);
		Assert.False(locked.toast.activeSelf);

		// A locked mode stays here and shows its card's toast; a bought one, or one with no card, opens.
		ChapterSelect select = Object.FindObjectOfType<ChapterSelect>();
		select.SelectMode("Chapter2");
		select.SelectMode("FreeDrive");
		EngineHost.Frame();
		Assert.Equal("ChapterSelect", Scene);
		Assert.True(locked.toast.activeSelf && GameObject.Find("FreeDrive").GetComponent<ChapterStatus>().toast.activeSelf);
		select.SelectMode("Chapter3");
		EngineHost.Frame();
		Assert.Equal("LevelSelect_Chapter_3", Scene);
		Assert.Equal("Chapter3", RALVENIXGameConstants.GameMode);
		// After returning to ChapterSelect, the component is looked up again rather than reusing
		// select.
		Back();
		EngineHost.Frame();
		Assert.Equal("ChapterSelect", Scene);
		Object.FindObjectOfType<ChapterSelect>().SelectMode("Chapter1");
		EngineHost.Frame();
		Assert.Equal("LevelSelect_Chapter_1", Scene);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Harmless mistake: tapping to continue while offline still goes on, and is logged as such.
	[Fact]
	public void TapWhileOfflineStillGoesOn()
	{
		Player.FreshInstall();
		Intro intro = Launch(online: false);
		intro.TapToContinue();
		Back();
		EngineHost.Frame();
		Assert.Equal("ChapterSelect", Scene);
		Assert.Contains(AnalyticsTracker.Events, e => e.Contains("Internet Off"));
		Assert.Empty(EngineHost.Exceptions);
	}

	static Intro Launch(bool online)
	{
		// Only the offline case changes reachability; the online case leaves it as the host has
		// it.
		if (!online)
			EngineHost.SetReachability(NetworkReachability.NotReachable);
		// Scenes are registered before the host starts Intro, and the Intro component is found
		// only after starting.
		TitleScenes.Register();
		EngineHost.Start("Intro");
		return Object.FindObjectOfType<Intro>();
	}

	static void Back()
	{
		// One frame runs after the key press so the press is handled before the caller checks
		// anything.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
	}

	static string Scene => SceneManager.GetActiveScene().name;
}
