/*
 * Tests free-drive missions, parking levels and driving props by building a level scene through
 * EngineHost and sending Unity messages to its objects. Level creates the Game Manager, a player
 * car with a body collider and a tagged wheel collider, the camera, and a UIManager whose public
 * fields are filled by reflection, then runs any extras. World adds the portals and the respawn
 * point. Mission registers a mission scene whose LevelManager sits on the finish trigger and loads
 * it additively, and Enter delivers OnTriggerEnter as if the car touched that trigger. The car,
 * colliders, UI and portals live in static fields set by these builders, so a test must build
 * before reading them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Missions, parking and the driving world, and GameManager's level rules.</summary>
public class MissionParkingTests
{
	/// <summary>
	/// Shorthands for the two challenge kinds used most.
	/// </summary>
	const LevelManager.AllChallenges STUNT = LevelManager.AllChallenges.STUNT, TIME_TRIAL = LevelManager.AllChallenges.TIME_TRIAL;
	/// <summary>
	/// Set by each Level build and read by the tests afterwards. They are static, so a test that
	/// has not rebuilt sees an earlier test's objects.
	/// </summary>
	static GameObject car;
	static Collider body, wheel;
	static UIManager ui;
	static PortalManager portals;

	// The level scene: "Game Manager", the car (root tagged "Player" with its body collider, a "Car" wheel
	// collider two levels down as the car kit holds them), the main camera, the UI with its panels, and extras.
	static void Level(params Action[] extras)
	{
		EngineHost.Scenes["Level"] = () =>
		{
			// The AudioSource goes on the Game Manager object before GameManager is added.
			new GameObject("Game Manager").AddComponent<AudioSource>().gameObject.AddComponent<GameManager>();
			car = new GameObject("Car") { tag = "Player" };
			body = car.AddComponent<BoxCollider>();
			car.AddComponent<Rigidbody>(); car.AddComponent<RCC_CarControllerV3>(); car.AddComponent<VehicleControl>();
			// The wheel collider sits two levels down under Wheel Colliders/FL and is tagged Car.
			// Tests pass it where a script reacts to a wheel rather than the body.
			wheel = Child(Child(car, "Wheel Colliders"), "FL").AddComponent<BoxCollider>();
			wheel.tag = "Car";
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			ui = new GameObject("UI").AddComponent<UIManager>();
			// Every public GameObject field of UIManager gets an inactive object named after the
			// field, and every public Component field gets a new object holding that type. So
			// panels start hidden and every text exists.
			foreach (var f in typeof(UIManager).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
				if (f.FieldType == typeof(GameObject)) { var g = new GameObject(f.Name); g.SetActive(false); f.SetValue(ui, g); }
				else if (f.FieldType.IsSubclassOf(typeof(Component))) f.SetValue(ui, new GameObject(f.Name).AddComponent(f.FieldType));
			// rccCanvas gets a Canvas so the ocean test can watch the driving controls switch off
			// and on.
			ui.rccCanvas.AddComponent<Canvas>();
			ui.happyFace = new Sprite();
			// Extras run inside the builder, so their objects belong to the Level scene.
			foreach (Action a in extras) a();
		};
		EngineHost.Start("Level");
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	// The free-drive world's own parts that missions rely on.
	static void World()
	{
		portals = new GameObject("Portals").AddComponent<PortalManager>();
		var spawn = new GameObject("Spawn");
		spawn.transform.position = new Vector3(50, 0, 50);
		// The single spawn point at (50, 0, 50) is where the ocean puts the car back.
		new GameObject("Cars").AddComponent<AllCarsContainer>().allCars = new[] { spawn };
	}

	// A mission scene loaded on top of the world as LevelSelect and Pause load one: its LevelManager is on the
	// finish, its checkpoints (a collider, the ring renderer a child) under it.
	static LevelManager Mission(LevelManager.AllChallenges challenge, int checkpoints = 0, Action<LevelManager> setup = null, bool load = true)
	{
		LevelManager lm = null;
		EngineHost.Scenes["Mission_1"] = () =>
		{
			var finish = new GameObject("Finish");
			finish.AddComponent<MeshRenderer>();
			finish.AddComponent<BoxCollider>().isTrigger = true;
			lm = finish.AddComponent<LevelManager>();
			// Defaults are mission number 1, the given challenge and a 30-second timer, and setup
			// can override them.
			lm.thisLevelNumber = 1; lm.curChallenge = challenge; lm.levelTimer = 30;
			lm.startPos = Child(finish, "Start").transform;
			// The car is expected to be placed at this start position, (10, 0, 10).
			lm.startPos.position = new Vector3(10, 0, 10);
			// Each checkpoint is a trigger with CheckTriggers and a Ring child renderer, parented
			// to the finish.
			lm.AllCheckpoints = Enumerable.Range(0, checkpoints).Select(i =>
			{
				var cp = Child(finish, "Checkpoint" + i);
				cp.AddComponent<BoxCollider>().isTrigger = true;
				cp.AddComponent<CheckTriggers>();
				Child(cp, "Ring").AddComponent<MeshRenderer>();
				return cp;
			}).ToArray();
			// setup runs after the defaults and checkpoints exist.
			setup?.Invoke(lm);
		};
		// With load false the scene is only registered, so something else in the test loads it.
		if (load) SceneManager.LoadScene("Mission_1", LoadSceneMode.Additive);
		// One frame lets the mission's start-up code run before lm is returned. lm stays null if
		// the scene was never loaded.
		EngineHost.Frame();
		return lm;
	}

	static void Enter(Component target, Collider col = null, int times = 1)
	{
		// SendMessage reaches the handler on any component of the target's GameObject. The
		// collider defaults to the car body, and times repeats the same entry.
		for (int i = 0; i < times; i++) target.SendMessage("OnTriggerEnter", col ?? body);
	}

	static bool MissionLoaded => SceneManager.GetSceneByName("Mission_1").isLoaded;

	[Fact]
	public void PortalOpensThePromptAndStaysHiddenAfterItsMission()
	{
		Player.FreshInstall();
		SelectMission p1 = null, p2 = null;
		Level(World, () =>
		{
			portals.difficulty_Portal_2 = new Material();
			portals.difficulty_Cube_2 = new Material();
			foreach (int n in new[] { 1, 2 })
			{
				var p = new GameObject("Portal" + n).AddComponent<SelectMission>();
				p.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				p.levelNum = n; p.levelToLoad = "Mission_" + n; p.thisChallenge = TIME_TRIAL; p.difficulty = LevelManager.Difficulty.Difficulty_2;
				p.outPortal = Child(p.gameObject, "out").AddComponent<MeshRenderer>();
				p.inPortal = Child(p.gameObject, "in").AddComponent<MeshRenderer>();
				p.cube = Child(p.gameObject, "cube").AddComponent<MeshRenderer>();
				if (n == 1) p1 = p; else p2 = p;
			}
		});
		// Difficulty 2 portals take PortalManager's difficulty 2 materials for the inner portal
		// and the cube.
		Assert.Same(PortalManager.instance.difficulty_Portal_2, p1.inPortal.material);
		Assert.Same(PortalManager.instance.difficulty_Cube_2, p1.cube.material);
		Enter(p1);
		Assert.True(ui.startMissionPanel.activeSelf);
		Assert.Equal("Time Trial", ui.startMissionTitle.text);
		// Entering a portal records its mission as MissionName and shows the prompt titled after
		// the challenge.
		Assert.Equal("Mission_1", RALVENIXGameConstants.MissionName);
		p1.SendMessage("OnTriggerExit", body);
		Assert.False(ui.startMissionPanel.activeSelf);

		Enter(p1);
		// The mission is only registered here; the prompt's StartMission loads it.
		Mission(TIME_TRIAL, load: false);
		ui.StartMission();
		EngineHost.Frame();
		Assert.True(MissionLoaded);
		Assert.False(ui.startMissionPanel.activeSelf);
		EngineHost.Wait(1);
		SceneManager.UnloadSceneAsync("Mission_1");
		// After the mission has ended, the portal that led to it is hidden while the other stays.
		// It comes back once PortalActiveTimer seconds have passed.
		EngineHost.Wait(6);
		Assert.False(p1.gameObject.activeSelf);
		Assert.True(p2.gameObject.activeSelf);
		EngineHost.Wait(RALVENIXGameConstants.PortalActiveTimer);
		Assert.True(p1.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void MissionPlacesAndHoldsTheCarAndCountsDownOnceTheLoadingTipsAreGone()
	{
		Player.FreshInstall();
		Level(World);
		Rigidbody rb = car.GetComponent<Rigidbody>();
		rb.velocity = Vector3.one;
		// Leftover state the mission start should clear: a moving car, broken fences and an open
		// prompt.
		RALVENIXGameConstants.numOfFencesBroken = 4;
		ui.startMissionPanel.SetActive(true);
		LoadingTips tips = null;
		// The setup adds a LoadingTips object, and the countdown is expected to wait until it is
		// gone.
		var lm = Mission(TIME_TRIAL, 2, m =>
		{
			tips = new GameObject("Loading").AddComponent<LoadingTips>();
			tips.tips = new[] { "tip" };
			tips.loadingPercentage = tips.gameObject.AddComponent<Text>();
		});
		Assert.Equal(new Vector3(10, 0, 10), car.transform.position);
		Assert.Equal(Vector3.zero, rb.velocity);
		// Only the X and Z positions are frozen, which holds the car in place on the ground plane.
		Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ, rb.constraints);
		Assert.Equal(0, RALVENIXGameConstants.numOfFencesBroken);
		Assert.False(ui.startMissionPanel.activeSelf);
		Assert.True(ui.restartButton.activeSelf);
		// Only the first checkpoint's collider is live; the second checkpoint and the finish wait
		// their turn.
		Assert.False(lm.AllCheckpoints[1].GetComponent<BoxCollider>().enabled);
		Assert.False(lm.GetComponent<BoxCollider>().enabled);
		EngineHost.Wait(1);
		Assert.Equal("", ui.countDownText.text);
		UnityEngine.Object.Destroy(tips.gameObject);
		EngineHost.Frame(2);
		// Two frames after the tips are destroyed, the countdown shows 3.
		Assert.Equal("3", ui.countDownText.text);
		EngineHost.Wait(3.1f);
		// After the three-second countdown the car is released and the timer panel runs.
		Assert.Equal(RigidbodyConstraints.None, rb.constraints);
		Assert.True(ui.timerStarted && ui.timerPanel.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void StuntMissionWinsAtTheFinishAfterEveryCheckpoint()
	{
		Player.FreshInstall();
		Level(World);
		var lm = Mission(STUNT, 3);
		GameObject[] cps = lm.AllCheckpoints;
		// Reads the _TintColor alpha of checkpoint 1's ring: 0.2 while it waits and 0.6 once it is
		// the next checkpoint.
		Func<float> ringAlpha = () => cps[1].GetComponentInChildren<MeshRenderer>().material.GetColor("_TintColor").a;
		Assert.False(cps[1].GetComponent<BoxCollider>().enabled);
		Assert.Equal(0.2f, ringAlpha());
		// A Transform works as the target because SendMessage acts on its GameObject.
		Enter(cps[0].transform);
		Assert.True(cps[1].GetComponent<BoxCollider>().enabled);
		Assert.Equal(0.6f, ringAlpha());
		Assert.False(lm.GetComponent<BoxCollider>().enabled);
		Enter(cps[1].transform);
		Enter(cps[2].transform);
		// The finish collider turns on only after all three checkpoints.
		Assert.True(lm.GetComponent<BoxCollider>().enabled);
		Enter(lm);
		// About two seconds after the finish, the reward screen shows and the mission scene is
		// unloaded, leaving Level active.
		EngineHost.Wait(2.1f);
		Assert.True(ui.rewardScreen.activeSelf);
		Assert.Equal(GameManager.AllGameStates.GAMEWIN, GameManager.gameManager.currentGameState);
		Assert.False(MissionLoaded);
		Assert.Equal("Level", SceneManager.GetActiveScene().name);
		// Its close button: back to driving, where the back key pauses.
		ui.CloseRewardScreen();
		Assert.False(ui.rewardScreen.activeSelf);
		// The back-button helper is built with an AudioManager and an AudioListener on the same
		// object.
		EngineHost.Build(() => new GameObject("Back").AddComponent<RALVENIXBackButtonHelper>().gameObject.AddComponent<AudioManager>().gameObject.AddComponent<AudioListener>());
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame(2);
		Assert.True(SceneManager.GetSceneByName("Pause").isLoaded);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Chapter 1's level 1 won with a hit taken: the bundled bonus (50) and two stars, then the next level opens.
	[Fact]
	public void AWonChapterLevelPaysItsBonusKeepsItsStarsAndOpensTheNextLevel()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.GameMode = "Chapter1";
		RALVENIXGameConstants.startLevelNo = 1;
		GarageTests.Open();
		// Fuel pref for car ts_crz_001, set to three units.
		PlayerPrefs.SetInt("ts_crz_001currentFuel", 3);
		// The level with its ad and data helpers is built offline, and the game is online again
		// before the win.
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		Level(World, () => new GameObject("Ads").AddComponent<RALVENIXAdHelper>(), () => new GameObject("Data").AddComponent<LoadDynamicData>());
		EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		int coins = ScoreManager.GetCoinBalance();
		ui.adButtons = new[] { ui.rewardScreen.AddComponent<Button>() };
		// A current damage of 2 is the hit taken that limits this win to two stars.
		GameManager.gameManager.currentDamage = 2;
		Enter(Mission(STUNT));
		EngineHost.Wait(2.1f);
		Assert.Equal(("50", coins + 50), (ui.rewardTextMissionComplete.text, ScoreManager.GetCoinBalance()));
		// The double-coins video shows 100, pays a second 50 and disables the ad button.
		ui.WatchDoubleCoinsVideo();
		EngineHost.Frame(2);
		Assert.Equal(("100", coins + 100, false), (ui.rewardTextMissionComplete.text, ScoreManager.GetCoinBalance(), ui.adButtons[0].interactable));

		LevelSelect ls = null;
		EngineHost.Scenes["LevelSelect_Chapter_1"] = () =>
		{
			ls = new GameObject("LevelSelect").AddComponent<LevelSelect>();
			// Every public Text and Image field of LevelSelect gets its own object, so every text
			// it writes exists.
			foreach (var f in typeof(LevelSelect).GetFields().Where(f => f.FieldType == typeof(Text) || f.FieldType == typeof(Image)))
				f.SetValue(ls, new GameObject(f.Name).AddComponent(f.FieldType));
			ls.CarUnlockBlip = new GameObject("Blip");
		};
		ui.LevelLoseLevelSelect();
		EngineHost.Frame(2);
		// Level 1 now counts as completed, and the chapter score reads 6.
		Assert.Equal(("1/5", "SCORE: 6/10"), (ls.completedLevelsText.text, ls.chapterScoreText.text));
		// The level end's garage: its go-on starts the next level.
		RALVENIXGameConstants.GarageFromLevelEnd = true;
		// Because the garage was opened from the level end, its select goes on to Level_1_2.
		GarageTests.Garage().SelectCar();
		EngineHost.Wait(0.15f);
		Assert.True(SceneManager.GetSceneByName("Level_1_2").isLoaded);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TimeTrialClockRunsFromTheLastCheckpointAndTimesOut()
	{
		Player.FreshInstall();
		Level(World);
		// A two-second timer, with checkpoint 0 marked as a time check.
		var lm = Mission(TIME_TRIAL, 1, m => { m.levelTimer = 2; m.AllCheckpoints[0].GetComponent<CheckTriggers>().isTimeCheck = true; });
		EngineHost.Wait(5);
		Assert.Equal("Time", ui.timerLabel.text);
		Enter(lm.AllCheckpoints[0].transform);
		// The clock is expected to run out between 5.9 and 6.1 s after the checkpoint. Then the
		// failure screen shows Time out and the mission is unloaded.
		EngineHost.Wait(5.9f);
		Assert.True(MissionLoaded);
		EngineHost.Wait(0.2f);
		Assert.True(ui.missionFailedScreen.activeSelf);
		Assert.Equal("Time out", ui.reasonToLoseText.text);
		Assert.False(MissionLoaded);
		// The loss is logged with the mission number and the reason.
		Assert.Contains(AnalyticsTracker.Events, e => e.Contains("Lose level mission1 | reason to lose | Time out"));
	}

	[Fact]
	public void CollectorWinsWhenEveryItemIsCollectedInTime()
	{
		Player.FreshInstall();
		Level(World);
		var lm = Mission(LevelManager.AllChallenges.COLLECTOR, 2);
		// Waits out the countdown before collecting.
		EngineHost.Wait(4);
		Enter(lm.AllCheckpoints[0].transform);
		EngineHost.Frame();
		// The label carries the item total, 2, and the value reads 1 after one item.
		Assert.Equal("Collector : 2", ui.timerLabel.text);
		Assert.Equal("1", ui.timerText.text);
		Enter(lm.AllCheckpoints[1].transform);
		Enter(lm);
		// The reward screen shows during the finish entry itself, and the unload follows a frame
		// later.
		Assert.True(ui.rewardScreen.activeSelf);
		EngineHost.Frame();
		Assert.False(MissionLoaded);
		Assert.Equal(GameManager.AllGameStates.GAMEWIN, GameManager.gameManager.currentGameState);
	}

	[Fact]
	public void SpeedCaptureCountsFastCheckpointsAndJudgesTheSpeedAtTheFinish()
	{
		Player.FreshInstall();
		Level(World);
		var rcc = car.GetComponent<RCC_CarControllerV3>();
		// The same level hosts two missions, one finishing at 100 and one at 160. The finish is
		// judged against 150, so only the second wins.
		foreach (float speed in new[] { 100f, 160f })
		{
			CheckTriggers check = null;
			var lm = Mission(LevelManager.AllChallenges.SPEED_CAPTURE, 0, m =>
			{
				check = Child(m.gameObject, "Speed").AddComponent<CheckTriggers>();
				check.isSpeedCheck = true; check.speedToCheck = 80;
				m.AllCheckpoints = new[] { check.gameObject };
			});
			// At 60, below the check's 80, the entry does not count and the check stays active.
			rcc.speed = 60;
			Enter(check);
			Assert.True(check.gameObject.activeSelf);
			rcc.speed = speed;
			// Above 80 the check counts once and opens the finish.
			Enter(check);
			Assert.Equal(1, lm.checkCounter);
			Assert.True(lm.GetComponent<BoxCollider>().enabled);
			Enter(lm);
			EngineHost.Wait(2.1f);
			Assert.False(MissionLoaded);
			Assert.Equal(speed > 150, ui.rewardScreen.activeSelf);
			Assert.Equal(speed > 150 ? GameManager.AllGameStates.GAMEWIN : GameManager.AllGameStates.GAMELOSE, GameManager.gameManager.currentGameState);
			Assert.Equal(speed > 150 ? "" : "Less speed", ui.reasonToLoseText.text);
			// Closing the failure screen puts the game back in INGAME for the next run.
			if (speed < 150) { ui.CloseMissionFailedScreen(); Assert.Equal(GameManager.AllGameStates.INGAME, GameManager.gameManager.currentGameState); }
		}
	}

	[Fact]
	public void BreakingTheTargetCratesWinsAndPropsResetAfterTenSeconds()
	{
		Player.FreshInstall();
		ActiveRigidbody[] crates = null;
		// Two crates tagged Crate, each with a collider and ActiveRigidbody.
		Level(World, () => crates = Enumerable.Range(0, 2).Select(i =>
		{
			var crate = new GameObject("Crate" + i) { tag = "Crate" };
			crate.AddComponent<BoxCollider>();
			return crate.AddComponent<ActiveRigidbody>();
		}).ToArray());
		Mission(LevelManager.AllChallenges.BREAK_OBJECTS, 0, m => { m.curTag = LevelManager.BreakableTags.Crate; m.numOfObjectsToBreak = 2; });
		// Crates wait as triggers until hit.
		Assert.True(crates[0].GetComponent<BoxCollider>().isTrigger);
		// Two entries into the same crate and one into the other bring the count to exactly 2, so
		// a crate counts only once.
		Enter(crates[0], body, 2);
		// The crate is moved so that the later reset can be seen returning it to its start at the
		// origin.
		crates[0].transform.position = Vector3.one;
		Enter(crates[1]);
		Assert.Equal(2, RALVENIXGameConstants.numOfCratesBroken);
		Assert.False(crates[0].GetComponent<BoxCollider>().isTrigger);
		Assert.NotNull(crates[0].GetComponent<Rigidbody>());
		EngineHost.Wait(2.1f);
		Assert.True(ui.rewardScreen.activeSelf);
		Assert.Equal(GameManager.AllGameStates.GAMEWIN, GameManager.gameManager.currentGameState);
		Assert.False(MissionLoaded);
		// About ten seconds after the hit, the crate is back at the origin, is a trigger again,
		// and has no Rigidbody.
		EngineHost.Wait(8);
		Assert.Equal(Vector3.zero, crates[0].transform.position);
		Assert.True(crates[0].GetComponent<BoxCollider>().isTrigger);
		Assert.Null(crates[0].GetComponent<Rigidbody>());
		Assert.Empty(EngineHost.Exceptions);
	}

	// Out of time: failed once (a closed screen stays closed), lost and logged once, unloaded 2 s later.
	[Fact]
	public void BreakObjectsTimeOutFailsTheMissionOnce()
	{
		Player.FreshInstall();
		Level(World);
		// One second on the clock and no crates to break.
		Mission(LevelManager.AllChallenges.BREAK_OBJECTS, 0, m => { m.levelTimer = 1; m.curTag = LevelManager.BreakableTags.Crate; });
		EngineHost.Wait(5.1f);
		Assert.True(ui.missionFailedScreen.activeSelf);
		Assert.Equal(GameManager.AllGameStates.GAMELOSE, GameManager.gameManager.currentGameState);
		// Closed at once. The screen is expected to stay closed and the loss to be logged only
		// once.
		ui.CloseMissionFailedScreen();
		EngineHost.Wait(2.1f);
		Assert.False(ui.missionFailedScreen.activeSelf);
		Assert.False(MissionLoaded);
		Assert.Single(AnalyticsTracker.Events, e => e.Contains("Lose level mission1 | reason to lose | Time out"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CrashZoneFailsTheMissionAndUnloadsIt()
	{
		Player.FreshInstall();
		Level(World);
		EndLevel cliff = null;
		// The EndLevel cliff sits inside the mission scene.
		Mission(STUNT, 0, m => cliff = Child(m.gameObject, "Cliff").AddComponent<EndLevel>());
		Enter(cliff);
		Assert.True(ui.missionFailedScreen.activeSelf);
		Assert.Equal("Crashed", ui.reasonToLoseText.text);
		// A crash hides the restart button on the failure screen.
		Assert.False(ui.restartButton.activeSelf);
		EngineHost.Wait(2.1f);
		Assert.False(MissionLoaded);
		ui.CloseMissionFailedScreen();
		Assert.False(ui.missionFailedScreen.activeSelf);
		// The next mission's timed-out checkpoint leaves no "Crashed" behind.
		Mission(STUNT, 1, m => { var cp = m.AllCheckpoints[0].GetComponent<CheckTriggers>(); cp.isTimeCheck = true; cp.timeInSec = 1; });
		EngineHost.Wait(5.2f);
		Assert.True(ui.missionFailedScreen.activeSelf);
		// The failure screen appears with an empty reason, not the earlier Crashed.
		Assert.Equal("", ui.reasonToLoseText.text);
	}

	[Fact]
	public void OceanRespawnsTheCarInFreeDriveAndFailsAMission()
	{
		Player.FreshInstall();
		Ocean ocean = null;
		Level(World, () => ocean = new GameObject("Ocean").AddComponent<Ocean>());
		Canvas controls = ui.rccCanvas.GetComponent<Canvas>();
		// In free drive the car goes back to the spawn point and the controls canvas switches off
		// for about four seconds.
		Enter(ocean);
		Assert.Equal(new Vector3(50, 0, 50), car.transform.position);
		Assert.False(controls.enabled);
		EngineHost.Wait(4.1f);
		Assert.True(controls.enabled);
		// The car's constraints are cleared when the controls come back.
		Assert.Equal(RigidbodyConstraints.None, car.GetComponent<Rigidbody>().constraints);
		Mission(STUNT);
		// With a mission loaded, the same water fails the mission instead.
		Enter(ocean);
		Assert.True(ui.missionFailedScreen.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	// A parking spot as a level holds it: MainParker on a body whose colliders are its contact points;
	// a checkpoint spot has its "CheckPoint" marker child.
	static MainParker Spot(int number, bool checkpoint, bool end = false, bool reverse = false)
	{
		var p = new GameObject("Spot" + number).AddComponent<MainParker>();
		p.gameObject.AddComponent<Rigidbody>();
		// goodText shows notificationText when the spot is parked, so each spot's text names its
		// number.
		p.myParkingNumber = number; p.notificationText = "Spot " + number; p.noVelo = true;
		p._checkpoint = checkpoint; p.isEndSpot = end; p.reverseDirection = reverse;
		if (checkpoint) Child(p.gameObject, "CheckPoint").AddComponent<Animator>();
		return p;
	}

	[Fact]
	public void EachParkedSpotIsReportedAndTheLastWinsTheLevel()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.GameMode = "Chapter1";
		MainParker[] spots = null;
		// Spot 1 is a checkpoint, spot 2 must be entered in reverse, and spot 3 ends the level.
		Level(() => spots = new[] { Spot(1, true), Spot(2, false, reverse: true), Spot(3, true, end: true) });
		spots[0].tickMark = new GameObject("Tick");
		spots[0].tickMark.SetActive(false);
		Enter(spots[0]);
		Assert.Equal("Spot 1", ui.goodText.text);
		Assert.True(spots[0].tickMark.activeSelf);
		EngineHost.Wait(5.1f);
		Assert.False(ui.goodText.gameObject.activeSelf);
		// Turned 180 degrees to match spot 2's reverse direction.
		car.transform.rotation = Quaternion.Euler(0, 180, 0);
		// Three contacts are not enough: after 0.3 s the text still shows spot 1. The fourth entry
		// parks the car.
		Enter(spots[1], body, 3);
		EngineHost.Wait(0.3f);
		Assert.Equal("Spot 1", ui.goodText.text);
		Enter(spots[1]);
		Assert.Equal("Spot 2", ui.goodText.text);
		// Parking also puts the happy face on the instructor.
		Assert.Same(ui.happyFace, ui.instructorFace.sprite);
		Enter(spots[2]);
		EngineHost.Frame();
		Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
		Assert.True(GameData.levelWon);
		Assert.Equal(GameStates.GAME_WIN, RALVENIXGameConstants.gameState);
		// A win with no damage stores three stars for chapter 1's level thisLevelNumber.
		Assert.Equal(3, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_LEVELSTARS + "Level_1_" + GameManager.gameManager.thisLevelNumber));
	}

	[Fact]
	public void ACarTooFastOnTheEndSpotDoesNotPark()
	{
		Player.FreshInstall();
		MainParker end = null;
		Level(() => end = Spot(1, true, end: true));
		// Moving at 5 along Z, the car sits on the end spot without parking. Once stopped, it
		// parks within 0.2 s.
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
		Enter(end);
		EngineHost.Wait(1);
		Assert.Equal("Level", SceneManager.GetActiveScene().name);
		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
		EngineHost.Wait(0.2f);
		Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void BayParksWithAllFourContactsInLicenseAndOneInAcademy()
	{
		Player.FreshInstall();
		MainParker[] spots = null;
		Level(() => spots = new[] { Spot(1, false), Spot(2, false), Spot(3, true, end: true) });
		// Spots out of order are ignored: the end spot wins nothing, bay 2 waits for its turn.
		RALVENIXGameConstants.GameMode = "Academy";
		Enter(spots[2]);
		Enter(spots[1]);
		EngineHost.Wait(0.2f);
		Assert.Equal("Level", SceneManager.GetActiveScene().name);
		Assert.NotEqual("Spot 2", ui.goodText.text);
		spots[1].SendMessage("OnTriggerExit", body);
		RALVENIXGameConstants.GameMode = "License";
		// In License mode three contacts leave bay 1 unparked, and the fourth parks it.
		Enter(spots[0], body, 3);
		Assert.NotEqual("Spot 1", ui.goodText.text);
		Enter(spots[0]);
		Assert.Equal("Spot 1", ui.goodText.text);
		spots[0].SendMessage("OnTriggerExit", body);
		RALVENIXGameConstants.GameMode = "Academy";
		// In Academy mode a single contact parks bay 2, which is now next in turn.
		Enter(spots[1]);
		Assert.Equal("Spot 2", ui.goodText.text);
	}

	[Fact]
	public void PedestrianHitThatTakesTheDamageToZeroLosesTheLevel()
	{
		Player.FreshInstall();
		PedestrianController walker = null;
		Level(() =>
		{
			var path = new GameObject("Path");
			// The path parent holds the minimalMove that the walker's controller stops and starts.
			path.AddComponent<Rigidbody>(); path.AddComponent<SWS.minimalMove>();
			var man = Child(path, "Walker");
			man.AddComponent<Rigidbody>(); man.AddComponent<Animator>(); man.AddComponent<TSTrafficAI>();
			walker = man.AddComponent<PedestrianController>();
		});
		var move = walker.transform.parent.GetComponent<SWS.minimalMove>();
		// The direction passed to OnUpdateAI, 0.5, becomes the walker's direction.
		walker.GetComponent<TSTrafficAI>().OnUpdateAI(0.5f, 0f, 1f, false);
		Assert.Equal(0.5f, walker.direction);
		// A wheel staying in the walker's trigger stops the walk.
		walker.SendMessage("OnTriggerStay", wheel);
		Assert.False(move.enabled);
		// A car that passes through the trigger without a hit lets the walker go on.
		walker.SendMessage("OnTriggerExit", wheel);
		Assert.True(move.enabled);
		walker.SendMessage("OnTriggerStay", wheel);
		var hit = new Collision { gameObject = wheel.gameObject };
		// A hit followed by its exit resumes the walk and brings the damage text to 2.
		walker.SendMessage("OnCollisionEnter", hit);
		walker.SendMessage("OnCollisionExit", hit);
		Assert.True(move.enabled);
		Assert.Equal("2", ui.damageText.text);
		EngineHost.Frame();
		Assert.Equal("Level", SceneManager.GetActiveScene().name);
		// Two more hits take the damage to zero, and within two frames GameOver loads with the
		// level lost.
		walker.SendMessage("OnCollisionEnter", hit);
		walker.SendMessage("OnCollisionEnter", hit);
		EngineHost.Frame(2);
		Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
		Assert.False(GameData.levelWon);
	}

	[Fact]
	public void GatesOpenAndCloseForTheCarAndAiCarsStopForIt()
	{
		Player.FreshInstall();
		GatePassScript auto = null, once = null;
		SWS.AiBehave ai = null;
		Level(() =>
		{
			auto = new GameObject("Auto").AddComponent<GatePassScript>();
			once = new GameObject("Once").AddComponent<GatePassScript>();
			auto.autoOpen = true;
			auto.exitpass = Child(auto.gameObject, "Bar"); auto.exitpass.AddComponent<Animator>();
			once.exitpass = Child(once.gameObject, "Bar"); once.exitpass.AddComponent<Animator>();
			ai = new GameObject("Traffic").AddComponent<SWS.AiBehave>();
			ai.gameObject.AddComponent<SWS.minimalMove>().speed = 5;
		});
		Animator bar = auto.exitpass.GetComponent<Animator>();
		// An auto-open gate plays the exit animation while the wheel is inside and goes back to
		// idel when it leaves.
		Assert.Equal("idel", bar.playingState);
		Enter(auto, wheel);
		Assert.Equal("Exit_Stoper_Animation", bar.playingState);
		auto.SendMessage("OnTriggerExit", wheel);
		Assert.Equal("idel", bar.playingState);
		Animator onceBar = once.exitpass.GetComponent<Animator>();
		// A gate without autoOpen plays once and is destroyed a frame later. Unity's == reports a
		// destroyed object as null.
		Enter(once, wheel);
		EngineHost.Frame();
		Assert.Equal("Exit_Stoper_Animation", onceBar.playingState);
		Assert.True(once == null);

		var move = ai.GetComponent<SWS.minimalMove>();
		// An AI car stops while the player's wheel is in its trigger.
		Enter(ai, wheel);
		Assert.Equal(0, move.speed);
		ai.SendMessage("OnTriggerExit", wheel);
		// Re-entering before the car has moved again restarts the wait. The car resumes between
		// 0.9 and 1.1 s after the last exit, not one second after the first.
		EngineHost.Wait(0.5f);
		Enter(ai, wheel);
		ai.SendMessage("OnTriggerExit", wheel);
		EngineHost.Wait(0.9f);
		Assert.Equal(0, move.speed);
		EngineHost.Wait(0.2f);
		Assert.Equal(5, move.speed);
	}

	[Fact]
	public void AnAiCarWithFixedRotationKeepsItsHeadingAndLosesItsRoll()
	{
		Player.FreshInstall();
		SWS.AiBehave ai = null;
		Level(() => (ai = new GameObject("Traffic").AddComponent<SWS.AiBehave>()).gameObject.AddComponent<SWS.minimalMove>());
		ai.fixedRotation = true;
		ai.transform.localEulerAngles = new Vector3(10, 90, 20);
		EngineHost.Frame();
		// Strings are compared because Vector3.ToString rounds, which hides float noise from the
		// Euler conversion.
		Assert.Equal(new Vector3(10, 90, 0).ToString(), ai.transform.localEulerAngles.ToString());
	}

	[Fact]
	public void BlinkersTurnOneSideOnTickAndTurnOffByTapOrAfterEightSeconds()
	{
		Player.FreshInstall();
		Blinkers left = null, right = null;
		Level(() =>
		{
			// The car gets Cars with its speedometer and tacometer, and an AudioManager with
			// blipAudio exists for the tick.
			new GameObject("Audio").AddComponent<AudioManager>().blipAudio = new AudioClip();
			var cars = car.AddComponent<Cars>();
			cars.speedometer = Child(car, "Speedometer").transform;
			cars.tacometer = Child(car, "Tacometer").transform;
			left = new GameObject("Left").AddComponent<Blinkers>();
			right = new GameObject("Right").AddComponent<Blinkers>();
			right.myType = Blinkers.BlinkerType.Right;
			foreach (Blinkers b in new[] { left, right }) { b.myChild = Child(b.gameObject, "On"); b.myChild.SetActive(false); }
			// Each blinker knows the other, so starting one turns the other off.
			left.otherBlinker = right; right.otherBlinker = left;
		});
		var lights = car.GetComponent<VehicleControl>();
		// Ticking means Cars has a PlayBlinkerAudio Invoke pending.
		Func<bool> ticking = () => car.GetComponent<Cars>().IsInvoking("PlayBlinkerAudio");
		left.StartBlinker();
		Assert.True(left.myChild.activeSelf && lights.isLeftBlinkerOn && ticking());
		EngineHost.Wait(3);
		right.StartBlinker();
		Assert.False(left.myChild.activeSelf || lights.isLeftBlinkerOn);
		Assert.True(right.myChild.activeSelf && lights.isRightBlinkerOn);
		EngineHost.Wait(5.2f);
		// 8.2 s after the left blinker started but only 5.2 s after the right one, the tick goes
		// on: switching sides restarts the eight seconds.
		Assert.True(ticking());
		right.StartBlinker();
		Assert.False(right.myChild.activeSelf || lights.isRightBlinkerOn || ticking());
		right.StartBlinker();
		EngineHost.Wait(7.8f);
		// Started again, the blinker is still on at 7.8 s and is off by 8.1 s.
		Assert.True(right.myChild.activeSelf && ticking());
		EngineHost.Wait(0.3f);
		Assert.False(right.myChild.activeSelf || lights.isRightBlinkerOn || ticking());
	}

	[Fact]
	public void BlinkerZoneShowsItsTutorialOnceAndRecordsTheSideThatIsOn()
	{
		Player.FreshInstall();
		BlinkerReward zone = null;
		Level(() => zone = new GameObject("Turn").AddComponent<BlinkerReward>());
		// The first entry shows the blinker tutorial.
		Enter(zone, wheel);
		Assert.True(ui.blinkersNotification.activeSelf);
		car.GetComponent<VehicleControl>().StartLeftBlinker(true);
		zone.SendMessage("OnTriggerStay", wheel);
		// Only the side that is on while the wheel stays in the zone is recorded.
		Assert.True(zone.leftBlinkerStarted && !zone.rightBlinkerStarted);
		zone.SendMessage("OnTriggerExit", wheel);
		Assert.False(zone.isActive);
		Player.Relaunch();
		// After Relaunch the tutorial does not show again, while the zone still becomes active.
		Level(() => zone = new GameObject("Turn").AddComponent<BlinkerReward>());
		Enter(zone, wheel);
		Assert.True(zone.isActive);
		Assert.False(ui.blinkersNotification.activeSelf);
	}

	[Fact]
	public void PropsAndStuntsReactToTheCar()
	{
		Player.FreshInstall();
		var log = Player.CaptureLog();
		AnimationTrigger ramp = null;
		DisableOnTOuch cone = null;
		WallDrive wall = null;
		PerfectStunt stunts = null;
		Level(() =>
		{
			ramp = new GameObject("Ramp").AddComponent<AnimationTrigger>();
			ramp.trigger = ramp.gameObject.AddComponent<Animator>();
			ramp.trigger.enabled = false;
			cone = new GameObject("Cone").AddComponent<DisableOnTOuch>();
			cone.gameObject.AddComponent<MeshRenderer>();
			wall = new GameObject("Wall").AddComponent<WallDrive>();
			// Two wall-drive gates sit under the wall.
			wall.allTriggers = new[] { 1, 2 }.Select(n => Child(wall.gameObject, "Gate" + n).AddComponent<WallDriveTrigger>().gameObject).ToArray();
			stunts = new GameObject("Stunts").AddComponent<PerfectStunt>();
			Child(stunts.gameObject, "Loop").AddComponent<Stunt>();
			Child(stunts.gameObject, "Jump").AddComponent<Stunt>();
			// Three Stunt children, one of them inactive, and all three are counted as stunt
			// checks.
			Child(stunts.gameObject, "Ring").AddComponent<Stunt>().gameObject.SetActive(false);
		});
		Enter(ramp, wheel);
		Assert.True(ramp.trigger.enabled);
		Enter(cone, wheel);
		Assert.False(cone.GetComponent<MeshRenderer>().enabled);
		Enter(wall);
		Enter(wall.allTriggers[0].transform);
		Enter(wall.allTriggers[1].transform);
		// The last gate hides once passed. Leaving the wall after both gates logs a perfect stunt
		// and shows the gates again.
		Assert.False(wall.allTriggers[1].activeSelf);
		wall.SendMessage("OnTriggerExit", body);
		Assert.Contains("Stunt done perfectly", log.ToString());
		Assert.True(wall.allTriggers[1].activeSelf);
		// Two entries into the same stunt count only once.
		Enter(stunts.transform.GetChild(0), body, 2);
		Assert.Equal(3, stunts.totalNumberOfStuntChecks);
		Assert.Equal(1, stunts.totalStuntsChecked);
		Assert.Empty(EngineHost.Exceptions);
	}
}
