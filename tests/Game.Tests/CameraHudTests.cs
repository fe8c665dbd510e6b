/*
 * Drives level scenes built in code through EngineHost and checks the chase camera, its intro
 * fly-by and the HUD, tutorial and gauges around it. Level registers a scene builder that fills
 * the shared fields, so each test reads the objects of the scene loaded last, and a later Level
 * call replaces them. Each test starts from Player.FreshInstall and sets saved prefs and static
 * game settings before the scene loads. It then advances time with Wait and Frame and checks state
 * at set moments. Every test ends by asserting that the host recorded no exceptions.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The chase camera and its intro fly-by, the camera helpers, the in-level intro, the first-play tutorial and the car HUD.</summary>
public class CameraHudTests
{
	/// <summary>
	/// Set by the builder in Level each time the scene loads, so after a relaunch these point at
	/// the new scene's objects.
	/// </summary>
	CarCameras cam;
	Animator anim;
	Cars cars;
	/// <summary>
	/// introProp is the one object handed to HideObjects; hud, controls and tutorial start hidden
	/// or disabled and are checked as the intro hands over.
	/// </summary>
	GameObject introProp, hud, controls, tutorial;

	// A level as its scene holds it: the main camera (intro Animator and HideObjects off), the player's car with its
	// gauges, the game manager, the level UI (HUD, driving controls) and the Chapter 1 tutorial canvas (off).
	void Level(string scene = "Level", Action more = null, bool load = true)
	{
		// The builder runs whenever the scene with this name loads, including reloads through
		// SceneManager.LoadScene; more runs last so it can use cam, cars and the rest and add its
		// own objects.
		EngineHost.Scenes[scene] = () =>
		{
			GameObject c = new GameObject("Main Camera") { tag = "MainCamera" };
			c.AddComponent<Camera>();
			anim = c.AddComponent<Animator>();
			// Off until StartCam, which the first test expects to enable it and play the level's
			// state.
			anim.enabled = false;
			HideObjects hide = c.AddComponent<HideObjects>();
			hide.objects = new[] { introProp = new GameObject("IntroProp") };
			// Left off so the intro prop stays visible; the first test expects it enabled and the
			// prop hidden once the fly-by ends.
			hide.enabled = false;
			cam = c.AddComponent<CarCameras>();
			cam.rotationDamping = 3f;
			cam.heightDamping = 2f;
			GameObject car = new GameObject("Player") { tag = "Player" };
			car.AddComponent<Rigidbody>();
			car.AddComponent<RCC_CarControllerV3>();
			cars = car.AddComponent<Cars>();
			cars.speedometer = new GameObject("Speedometer").transform;
			cars.tacometer = new GameObject("Tachometer").transform;
			cars.interiorPoint = new GameObject("Interior").transform;
			GameObject gm = new GameObject("Game Manager");
			gm.AddComponent<GameManager>();
			AudioManager audio = gm.AddComponent<AudioManager>();
			// Both clips are set so the gauges test can find AudioSources on the car carrying
			// honkAudio and blipAudio.
			audio.honkAudio = new AudioClip();
			audio.blipAudio = new AudioClip();
			GameObject ui = new GameObject("UI");
			UIManager m = ui.AddComponent<UIManager>();
			// All four layouts start hidden; choosing control 2 in the tutorial is expected to
			// show steeringControlsFlipped and keep steeringControls hidden.
			m.steeringControls = Off("Steering");
			m.buttonControls = Off("Buttons");
			m.steeringControlsFlipped = Off("SteeringFlipped");
			m.buttonControlsFlipped = Off("ButtonsFlipped");
			// The HUD's only element starts off and must be on by 3.1 seconds into the intro,
			// while the controls wait until the fly-by ends.
			ui.AddComponent<HUDManager>().hudElements = new[] { hud = Off("Hud") };
			ui.AddComponent<UIController>().controls = controls = Off("Controls");
			tutorial = new GameObject("Tutorial");
			// Disabled at load; the first test expects it enabled after the fly-by.
			tutorial.AddComponent<Canvas>().enabled = false;
			tutorial.AddComponent<Tutorial>();
			more?.Invoke();
		};
		// With load false the scene is only registered, so another scene, such as the loading
		// screen, can load it by name.
		if (load) EngineHost.Start(scene);
	}

	static GameObject Off(string name)
	{
		// Creates the object and deactivates it, the state the scene's hidden UI starts in.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Page0 to Page(n−1), all inactive, so a test sees which page the intro or tutorial turns on;
	/// Pages(2) gives two.
	/// </summary>
	static GameObject[] Pages(int n) => Enumerable.Range(0, n).Select(i => Off("Page" + i)).ToArray();

	InGameHUD TutorialHud(GameObject[] pages, GameObject selectPanel = null)
	{
		// Meant to be called from a Level builder's more action so the HUD belongs to that scene;
		// selectPanel may stay null, as in the returning-player test, which never reaches the
		// control choice.
		GameObject go = new GameObject("InGameHUD");
		go.AddComponent<RectTransform>();
		go.AddComponent<Canvas>();
		InGameHUD h = go.AddComponent<InGameHUD>();
		h.allPages = pages;
		h.selectControlPanel = selectPanel;
		return h;
	}

	[Fact]
	public void StartCamPlaysTheFlyByThenHandsOverToHudAndControlsWhileTheCameraFollowsTheBus()
	{
		Player.FreshInstall();
		// This saved car is expected to give the BUS vehicle type.
		PlayerPrefs.SetString("CurrentCar", "monster_bus");
		// Chapter1 with level 3 makes the intro play the animator state named Level_1_3.
		RALVENIXGameConstants.GameMode = "Chapter1";
		RALVENIXGameConstants.startLevelNo = 3;
		Level();
		Assert.Equal(CarCameras.VehicleTypes.BUS, cam.curVehicleType);
		cam.StartCam();
		Assert.True(anim.enabled);
		Assert.Equal("Level_1_3", anim.playingState);
		// At 2.9 seconds nothing has handed over yet; the 0.2 seconds after cross the 3-second
		// point where camStart, the HUD and the engine start are expected.
		EngineHost.Wait(2.9f);
		Assert.False(GameManager.gameManager.camStart || hud.activeSelf);
		EngineHost.Wait(0.2f);
		Assert.True(GameManager.gameManager.camStart && hud.activeSelf && UIManager.ui.engineStarted);
		Assert.Equal(1500f, cam.GetComponent<Camera>().farClipPlane);
		Assert.False(controls.activeSelf);
		// Two more seconds, 5.1 in all, end the fly-by: the animator stops, and the controls, the
		// tutorial canvas and HideObjects take over.
		EngineHost.Wait(2f);
		Assert.False(anim.enabled);
		Assert.True(controls.activeSelf && tutorial.GetComponent<Canvas>().enabled && cam.GetComponent<HideObjects>().enabled);
		Assert.False(introProp.activeSelf);
		// Free follow: behind the car (facing +z) at the bus height; strict follow rides on the car.
		Assert.InRange(cam.transform.position.z, -10.5f, -10f);
		Assert.InRange(cam.transform.position.y, 5.4f, 5.6f);
		// Strict follow needs one frame to parent the camera to the car.
		cam.isStrictFollow = true;
		EngineHost.Frame();
		Assert.Same(cars.transform, cam.transform.parent);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void NormalCamTurnsToTheFrontAndBackCamCyclesViewsKeptForTheNextLevel()
	{
		Player.FreshInstall();
		// This saved car is expected to give the MUSCLE vehicle type.
		PlayerPrefs.SetString("CurrentCar", "ts_mus_001");
		// Dash view at the interior point (its interior shown), bonnet view at the second point, both held on the
		// moving car; the bonnet view is kept for the next level; far and normal are the chase camera again.
		Action points = () =>
		{
			cars.interior = Off("Dash");
			cars.interiorPoint.parent = cars.transform;
			cars.interiorPoint.localPosition = new Vector3(-0.4f, 1.2f, 0.3f);
			cars.interiorPoint2 = new GameObject("Bonnet").transform;
			cars.interiorPoint2.parent = cars.transform;
			cars.interiorPoint2.localPosition = new Vector3(0.5f, 1f, 1.5f);
		};
		Level(more: points);
		Assert.Equal(CarCameras.VehicleTypes.MUSCLE, cam.curVehicleType);
		// The first NormalCam turns the view to the car's front (z past 3 after 3 seconds); the
		// second turns it back behind (z below −3), and each switch logs an analytics event.
		cam.NormalCam();
		EngineHost.Wait(3f);
		Assert.True(cam.transform.position.z > 3f);
		cam.NormalCam();
		EngineHost.Wait(3f);
		Assert.True(cam.transform.position.z < -3f);
		Assert.Contains(AnalyticsTracker.Events, e => e.Contains("Reverse View"));
		Assert.Contains(AnalyticsTracker.Events, e => e.Contains("Third Person View"));
		// BackCam steps camCounter through 1 dash, 2 bonnet, 3 far and 0 normal, each matched by
		// currentCamPos.
		cam.BackCam();
		Assert.Equal((1, Cars.allCamPos.interior), (GameConstants.camCounter, cars.currentCamPos));
		// Moving the unrotated car shows the view rides on it: the dash point (−0.4, 1.2, 0.3)
		// lands at (5 − 0.4, 0 + 1.2, 20 + 0.3) = (4.6, 1.2, 20.3).
		cars.transform.position = new Vector3(5, 0, 20);
		EngineHost.Wait(1f);
		cam.SendMessage("Update"); // Unity runs the camera's and the car's Update in no set order
		// Compared as the vector's text, so each coordinate is checked to one decimal.
		Assert.Equal("(4.6, 1.2, 20.3)", cam.transform.position.ToString());
		Assert.True(cars.interior.activeSelf);
		cam.BackCam();
		Assert.Equal((2, Cars.allCamPos.bonet), (GameConstants.camCounter, cars.currentCamPos));
		EngineHost.Frame();
		cam.SendMessage("Update");
		// The bonnet view is expected at the second point's height and depth (1, 20 + 1.5 = 21.5)
		// with the car's own x of 5.0.
		Assert.Equal("(5.0, 1.0, 21.5)", cam.transform.position.ToString());
		Assert.False(cars.interior.activeSelf);
		// Relaunch keeps saved prefs, so the next level opens in the bonnet view with no BackCam
		// press and no manual Update.
		Player.Relaunch();
		Level(more: points);
		Assert.Equal(Cars.allCamPos.bonet, cars.currentCamPos);
		cars.transform.position = new Vector3(5, 0, 20);
		EngineHost.Wait(1f);
		Assert.Equal("(5.0, 1.0, 21.5)", cam.transform.position.ToString());
		cam.BackCam();
		Assert.Equal((3, Cars.allCamPos.far), (GameConstants.camCounter, cars.currentCamPos));
		EngineHost.Wait(3f);
		// The far view sits behind the car, which is at z 20, so z stays below 17.
		Assert.True(cam.transform.position.z < 17f);
		cam.BackCam();
		Assert.Equal((0, Cars.allCamPos.normal), (GameConstants.camCounter, cars.currentCamPos));
		// A car with no interior point goes 1, 2, 4 and on round; the 1 it keeps opens the next level in the chase view.
		cars.interiorPoint = null;
		int[] seen = new int[5];
		for (int i = 0; i < 5; i++) { cam.BackCam(); seen[i] = GameConstants.camCounter; }
		Assert.Equal(new[] { 1, 2, 4, 0, 1 }, seen);
		Player.Relaunch();
		// more clears interiorPoint while the scene builds, before the camera's first frame.
		Level(more: () => cars.interiorPoint = null);
		EngineHost.Wait(1f);
		Assert.True(cam.transform.position.z < -3f);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CameraHelpersDuckInObstaclesStopTheHintFollowOnTheMapAndPoint()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.GameMode = "Chapter1";
		Animator hint = null;
		Transform mapCam = null, mark = null;
		Compass compass = null;
		DisplayPointer pointer = null;
		PlayAnimOnEnable blink = null;
		Level(more: () =>
		{
			// CameraDuck on the car reacts to triggers from objects tagged Obstacle by moving the
			// chase camera's distance between 6 and 13.33.
			cars.gameObject.AddComponent<CameraDuck>();
			cars.gameObject.AddComponent<VehicleControl>();
			hint = new GameObject("CamButton").AddComponent<Animator>();
			hint.gameObject.AddComponent<CamAutoStop>();
			Map map = new GameObject("Map").AddComponent<Map>();
			map.playerCam = mapCam = new GameObject("MapCam").transform;
			map.playerMark = mark = new GameObject("Mark").transform;
			// The map camera starts 50 up; it is expected to follow the car's x and z and keep
			// that height.
			mapCam.position = new Vector3(0, 50, 0);
			compass = new GameObject("Compass").AddComponent<Compass>();
			compass.distance = new GameObject("Distance").AddComponent<Text>();
			compass.target = new GameObject("Goal").transform;
			compass.target.position = new Vector3(4, 3.47f, 5.885f);
			pointer = new GameObject("Pointer").AddComponent<DisplayPointer>();
			pointer.pointingArrows = new GameObject("Arrows");
			GameObject icon = new GameObject("Icon");
			icon.AddComponent<Image>().sprite = new Sprite { name = "on" };
			icon.AddComponent<Animator>();
			blink = icon.AddComponent<PlayAnimOnEnable>();
			// The blink component compares the icon's sprite name with enabledName: a match keeps
			// the Animator on, and another name turns it off a frame later.
			blink.enabledName = "on";
		});
		GameObject wall = new GameObject("Wall") { tag = "Obstacle" };
		// Triggers are sent straight to the car: the distance is 6 inside the obstacle and back at
		// 13.33 after the exit.
		cars.SendMessage("OnTriggerEnter", wall.AddComponent<BoxCollider>());
		Assert.Equal(6f, cam.distance);
		cars.SendMessage("OnTriggerExit", wall.GetComponent<BoxCollider>());
		Assert.Equal(13.33f, cam.distance);
		Assert.Equal(new Vector3(0, 0.47f, 1.885f), compass.transform.localPosition);
		Assert.True(compass.gameObject.activeSelf);
		// One frame after moving the car to (30, 0, −40), the map camera is at (30, 50, −40).
		cars.transform.position = new Vector3(30, 0, -40);
		EngineHost.Frame();
		Assert.Equal(new Vector3(30, 50, -40), mapCam.position);
		Assert.Equal(new Vector3(0, 45, 0).ToString(), compass.transform.eulerAngles.ToString());
		Assert.Equal("6", compass.distance.text);
		Assert.Equal(90f, mark.eulerAngles.x, 3);
		Assert.True(blink.GetComponent<Animator>().enabled);
		blink.GetComponent<Image>().sprite = new Sprite { name = "off" };
		EngineHost.Frame();
		Assert.False(blink.GetComponent<Animator>().enabled);
		// Pointing at the wall shows the arrows. They stay until the hint timer, due between 4.8
		// and 5.1 seconds, plays Empty on the camera button and hides them.
		pointer.EnablePointer(wall.transform);
		Assert.True(pointer.pointingArrows.activeSelf);
		EngineHost.Wait(4.8f);
		Assert.Null(hint.playingState);
		Assert.True(pointer.pointingArrows.activeSelf);
		EngineHost.Wait(0.3f);
		Assert.Equal("Empty", hint.playingState);
		Assert.False(pointer.pointingArrows.activeSelf);
		// Replaying the reverse-camera hint and restarting its timer by message gives Empty again
		// about 5 seconds later.
		hint.Play("reverse cam anim");
		hint.SendMessage("StartIenumeratoe");
		EngineHost.Wait(5.1f);
		Assert.Equal("Empty", hint.playingState);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CompassIsHiddenInLicenseLevels()
	{
		Player.FreshInstall();
		// In License mode the compass is expected to hide itself as the scene loads.
		RALVENIXGameConstants.GameMode = "License";
		Compass compass = null;
		Level(more: () => compass = new GameObject("Compass").AddComponent<Compass>());
		Assert.False(compass.gameObject.activeSelf);
	}

	[Fact]
	public void IntroPagesShowLevelTextAndInstructorThenStartTheCameraAndTheBanner()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.GameMode = "Chapter1";
		// Level 2 selects the second intro text; the chosen character is expected to give the
		// portrait at index 2 of four.
		RALVENIXGameConstants.startLevelNo = 2;
		RALVENIXGameConstants.CurrentlyChosenCharacter = "Emma";
		RALVENIXGameConstants.IsInGameBannerOn = 1;
		// Both banners start false, so the later check shows that closing the intro turns one on.
		MoPubAndroid.Banners[RALVENIXGameConstants.mopubBannerPhoneID] = MoPubAndroid.Banners[RALVENIXGameConstants.mopubBannerTabID] = false;
		Sprite[] faces = { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		InGameIntro intro = null;
		Level("London_License1", () =>
		{
			intro = new GameObject("Intro").AddComponent<InGameIntro>();
			intro.allPages = Pages(2);
			intro.characterImage = new GameObject("Face").AddComponent<Image>();
			intro.levelIntroText = new GameObject("Text").AddComponent<Text>();
			intro.characterImages = faces;
			intro.levelIntroTexts = new[] { "Park it", "Mind the gap" };
		});
		Assert.Equal("Mind the gap", intro.levelIntroText.text);
		Assert.Same(faces[2], intro.characterImage.sprite);
		Assert.True(intro.allPages[0].activeSelf && !intro.allPages[1].activeSelf);
		// The first Continue only turns the page: the camera animator stays off and no banner
		// shows.
		intro.Continue();
		Assert.True(!intro.allPages[0].activeSelf && intro.allPages[1].activeSelf);
		Assert.False(anim.enabled);
		Assert.DoesNotContain(true, MoPubAndroid.Banners.Values);
		// The last Continue hides the intro, starts the Level_1_2 fly-by and shows a banner, and
		// camStart follows after 3.1 seconds.
		intro.Continue();
		Assert.False(intro.gameObject.activeSelf);
		Assert.Equal("Level_1_2", anim.playingState);
		Assert.Contains(true, MoPubAndroid.Banners.Values);
		EngineHost.Wait(3.1f);
		Assert.True(GameManager.gameManager.camStart);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FirstPlayShowsTheTutorialThenTheControlChoiceThenStartsTheCamera()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.GameMode = "License";
		// A fresh install on License level 1 counts as first play: the tutorial opens on its first
		// page, its HUD's local scale is expected to be zero, and firsttimegameplay is saved.
		RALVENIXGameConstants.startLevelNo = 1;
		InGameHUD tut = null;
		GameObject panel = null;
		Level(more: () => tut = TutorialHud(Pages(2), panel = Off("SelectControl")));
		Assert.Equal(Vector3.zero, tut.transform.localScale);
		Assert.True(tut.allPages[0].activeSelf && !tut.allPages[1].activeSelf);
		Assert.True(PlayerPrefs.HasKey("firsttimegameplay"));
		tut.NextPage();
		Assert.True(tut.allPages[1].activeSelf);
		// StartGame marks the tutorial done, shows the control choice and stores
		// InitalControlSetup 1, with drive 1 as the default.
		tut.StartGame();
		Assert.True(InGameHUD.tutorialCompleted && panel.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("InitalControlSetup"));
		Assert.Equal(1, PlayerPrefs.GetInt("drive"));
		// Choice 2 saves drive 2, sets ControlsFlipped and swaps the visible steering layout for
		// its flipped one.
		tut.SelectControl(2);
		Assert.Equal(2, PlayerPrefs.GetInt("drive"));
		Assert.True(RALVENIXGameConstants.ControlsFlipped);
		Assert.True(UIManager.ui.steeringControlsFlipped.activeSelf);
		Assert.False(UIManager.ui.steeringControls.activeSelf);
		// Continuing hides the tutorial HUD and logs the choice; the camera intro then reaches
		// camStart after 3.1 seconds.
		tut.ContinuePressedSelectControlScreen();
		Assert.False(tut.gameObject.activeSelf);
		Assert.Contains(AnalyticsTracker.Events, e => e.Contains("First GPlay Controls | Controls | LHD"));
		EngineHost.Wait(3.1f);
		Assert.True(GameManager.gameManager.camStart);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ReturningPlayerGoesOnWhenTheLoadingScreenEndsAndARestartSkipsTheTutorial()
	{
		Player.FreshInstall();
		RALVENIXGameConstants.GameMode = "License";
		RALVENIXGameConstants.startLevelNo = 1;
		// firsttimegameplay 0 marks a returning player, for whom the tutorial opens on its second
		// page.
		PlayerPrefs.SetInt("firsttimegameplay", 0);
		InGameHUD tut = null;
		EngineHost.Scenes["Loading"] = () => new GameObject("Loading").AddComponent<LoadingScene>();
		// The level is only registered here; it is loaded from the loading scene to show the
		// tutorial waits for the loading screen to end.
		Level(more: () => tut = TutorialHud(Pages(2)), load: false);
		EngineHost.Start("Loading");
		SceneManager.LoadScene("Level");
		EngineHost.Frame();
		Assert.True(tut.allPages[1].activeSelf && !tut.allPages[0].activeSelf);
		// 3.1 seconds later the tutorial has closed by itself, the loading object is gone and the
		// intro animator runs; camStart comes 3.1 seconds after that.
		EngineHost.Wait(3.1f);
		Assert.False(tut.gameObject.activeSelf);
		Assert.Null(GameObject.Find("Loading"));
		Assert.True(anim.enabled);
		EngineHost.Wait(3.1f);
		Assert.True(GameManager.gameManager.camStart);
		// After a restart from in game, two frames leave the tutorial hidden and restartedLevel
		// cleared, and RestartedFromInGame is cleared within 1.1 seconds.
		RALVENIXGameConstants.restartedLevel = true;
		RALVENIXGameConstants.RestartedFromInGame = true;
		SceneManager.LoadScene("Level");
		EngineHost.Frame(2);
		Assert.False(tut.gameObject.activeSelf || RALVENIXGameConstants.restartedLevel);
		EngineHost.Wait(1.1f);
		Assert.False(RALVENIXGameConstants.RestartedFromInGame);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void GaugesFollowTheCarAndTheTachometerWakesWithTheEngineHornAndBlinkerSound()
	{
		Player.FreshInstall();
		Level();
		RCC_CarControllerV3 rcc = cars.GetComponent<RCC_CarControllerV3>();
		// Needles are read from localEulerAngles.z, which runs from 0 to 360: speed 40 is expected
		// to give 250 and speed 200 to give 140.
		rcc.speed = 40f;
		rcc.engineRPM = 1000f;
		EngineHost.Frame();
		Assert.Equal(250f, cars.speedometer.localEulerAngles.z, 2);
		// The tachometer stays at 0 before the engine starts; after the intro's 3.1 seconds the
		// same 1000 rpm reads 250.
		Assert.Equal(0f, cars.tacometer.localEulerAngles.z, 2);
		cam.StartCam();
		EngineHost.Wait(3.1f);
		Assert.Equal(250f, cars.tacometer.localEulerAngles.z, 2);
		rcc.speed = 200f;
		EngineHost.Frame();
		Assert.Equal(140f, cars.speedometer.localEulerAngles.z, 2);
		cars.Honk();
		Assert.Contains(cars.GetComponents<AudioSource>(), s => s.clip == AudioManager.aud.honkAudio);
		// StartBlinker repeats PlayBlinkerAudio by Invoke; 1.1 seconds is enough for a blip, and
		// StopBlinker cancels the repeat.
		cars.StartBlinker();
		EngineHost.Wait(1.1f);
		Assert.True(cars.IsInvoking("PlayBlinkerAudio"));
		Assert.Contains(cars.GetComponents<AudioSource>(), s => s.clip == AudioManager.aud.blipAudio);
		cars.StopBlinker();
		Assert.False(cars.IsInvoking("PlayBlinkerAudio"));
		Assert.Empty(EngineHost.Exceptions);
	}

	// A stray exit (the car starts inside a zone) must not leave the count negative: with two obstacles entered
	// and one left, the camera stays ducked.
	[Fact]
	public void AStrayObstacleExitDoesNotUnduckTheCameraEarly()
	{
		Player.FreshInstall();
		Level(more: () => cars.gameObject.AddComponent<CameraDuck>());
		Collider a = new GameObject("A") { tag = "Obstacle" }.AddComponent<BoxCollider>();
		Collider b = new GameObject("B") { tag = "Obstacle" }.AddComponent<BoxCollider>();
		// Trace: exit a with nothing entered, enter a, enter b, then exit a leaves b inside, so
		// the distance stays 6; exit b leaves none and it returns to 13.33.
		cars.SendMessage("OnTriggerExit", a);
		cars.SendMessage("OnTriggerEnter", a);
		cars.SendMessage("OnTriggerEnter", b);
		cars.SendMessage("OnTriggerExit", a);
		Assert.Equal(6f, cam.distance);
		cars.SendMessage("OnTriggerExit", b);
		Assert.Equal(13.33f, cam.distance);
		Assert.Empty(EngineHost.Exceptions);
	}

	// An obstacle entered while the camera still eases to its normal framing keeps the camera ducked.
	[Fact]
	public void AnObstacleEnteredWhileTheCameraSettlesKeepsItDucked()
	{
		Player.FreshInstall();
		GameConstants.camCounter = 1; // the dash view leaves distance and height to the duck
		Level(more: () => cars.gameObject.AddComponent<CameraDuck>());
		// 0.1 seconds in, the camera is still easing; an obstacle entered then must hold distance
		// at 6 and height between 2 and 3 half a second later.
		EngineHost.Wait(0.1f);
		cars.SendMessage("OnTriggerEnter", new GameObject("Wall") { tag = "Obstacle" }.AddComponent<BoxCollider>());
		EngineHost.Wait(0.5f);
		Assert.Equal(6f, cam.distance);
		Assert.InRange(cam.height, 2f, 3f);
	}

	// Until the player's car is there, the camera waits without faults; then it follows the car.
	[Fact]
	public void TheCameraWaitsForTheCarThenFollowsIt()
	{
		Player.FreshInstall();
		// The car stays inactive for three frames, then is activated; one second later the camera
		// is behind it, below z −3.
		Level(more: () => cars.gameObject.SetActive(false));
		EngineHost.Frame(3);
		Assert.Empty(EngineHost.Exceptions);
		cars.gameObject.SetActive(true);
		EngineHost.Wait(1f);
		Assert.True(cam.transform.position.z < -3f);
		Assert.Empty(EngineHost.Exceptions);
	}
}
