using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title scene ("Intro", build index 0) and the chapter select scene as Unity loads them: their objects
/// and the inspector fields that the code reads, nothing more.
/// </summary>
public static class TitleScenes
{
	public static void Register()
	{
		EngineHost.Scenes["Intro"] = BuildIntro;
		EngineHost.Scenes["ChapterSelect"] = BuildChapterSelect;
	}

	static void BuildIntro()
	{
		// DeviceSize reads Camera.main's aspect.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		Intro intro = new GameObject("Intro").AddComponent<Intro>();
		intro.exitGamePanel = Child(intro, "ExitGamePanel", false);
		intro.CharacterSelectPanel = Child(intro, "CharacterSelectPanel", false);
		intro.ralvenixPrivacyPopup = Child(intro, "RalvenixPrivacyPopup", false);
		intro.updatePopup = Child(intro, "UpdatePopup", false);
		// The helpers that live on from here (each keeps itself; a copy that comes with a reload destroys itself).
		new GameObject("RALVENIXAdHelper").AddComponent<RALVENIXAdHelper>();
		new GameObject("RALVENIXDynamic").AddComponent<RALVENIXDynamic>();
		new GameObject("CarDynamicData").AddComponent<CarDynamicData>();
		new GameObject("LoadDynamicData").AddComponent<LoadDynamicData>();
		GameObject g2w = new GameObject("G2WHelpers");
		g2w.AddComponent<G2WIAPHelper>();
		g2w.AddComponent<G2WPNSAndroid>();
		new GameObject("RALVENIXBackButtonHelper").AddComponent<RALVENIXBackButtonHelper>();
		new GameObject("LevelDataManager").AddComponent<LevelDataManager>();
		new GameObject("LevelRequirements").AddComponent<LevelRequirements>();
		new GameObject("DeviceSize").AddComponent<DeviceSize>();
		// The global fuel reads DateMaster's clock and lives on with it.
		GameObject date = new GameObject("DateMaster");
		date.AddComponent<DateMaster>();
		date.AddComponent<VehicleFuel>();
	}

	static void BuildChapterSelect()
	{
		ChapterSelect select = new GameObject("ChapterSelect").AddComponent<ChapterSelect>();
		select.notEnoughCoinsPopUp = Child(select, "NotEnoughCoinsPopUp", false);
		select.chapterLockedPopup = Child(select, "ChapterLockedPopup", false);
		select.chapterUnlockedPopup = Child(select, "ChapterUnlockedPopup", false);
		select.updatePopup = Child(select, "UpdatePopup", false);
		// A card for each chapter or mode that has an unlock flag (the keys the purchases write); chapter 1 is open.
		foreach (string mode in new[] { "Chapter2", "Chapter3", "Chapter4", "Chapter5", "FreeDrive" })
		{
			ChapterStatus card = Child(select, mode, true).AddComponent<ChapterStatus>();
			card.playerprefs_name = mode == "FreeDrive" ? "unlockFree" : "unlock" + mode;
			card.lockImage = Child(card, "Lock", true);
			card.starImage = Child(card, "Stars", true);
			card.toast = Child(card, "Toast", true);
			card.lockStatus = Child(card, "LockStatus", true);
			card.lockcondition = new[] { Child(card, "Count", true).AddComponent<Text>(), Child(card, "Need", true).AddComponent<Text>() };
		}
	}

	static GameObject Child(Component parent, string name, bool active)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}
}
