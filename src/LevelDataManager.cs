/*
 * Keeps one lasting instance that starts, restarts and moves through levels by loading sets of
 * scenes. Chapter1 restarts and LoadNextLevel first add the "Loading" scene. After a 0.1 s wait,
 * LoadFreeDriveScenesMissions replaces everything with "Stunt Island Free" and adds "Level_Free"
 * and the level scene. RestartLevel refuses to start when the current car has no fuel.
 * RestartFreeDrive loads "Missions" instead of a level scene. StartNextLevel either sends the
 * player back to scene 0 or loads "roadsigns" with the level added by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelDataManager : MonoBehaviour
{
    public static LevelDataManager instance;
    [HideInInspector]
    public int[] levelBGScene;
    [HideInInspector]
    public int[] levelsToRedirectToChapterSelect;

    /// <summary>
    /// The first instance survives scene loads. Any later copy destroys itself, so instance always
    /// points at the first one.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Index 0 holds 0 and every later index holds 3. The arrays are set here rather than in
        // the Inspector, so they stay null until Start has run.
        levelBGScene = new int[] {0,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3};
        // Finishing level 5 or 10 sends the player to scene 0 instead of the next level.
        levelsToRedirectToChapterSelect = new int[] { 5, 10 };
    }

    /// <summary>
    /// Works like RestartLevel but skips the fuel check and the second GetFuelByName call.
    /// </summary>
    public void RestartFromGameOver(int levelNum)
    {
        RALVENIXAdHelper.CheckForInterstitial();

        RALVENIXGameConstants.numberOfRestarts++;
        // InGameHUD.Start reads this flag on the restarted level, clears it and hides itself.
        RALVENIXGameConstants.restartedLevel = true;
        // The level's scene name, as LevelSelect.StartLevel writes it: from levelNum first, then
        // from startLevelNo inside the Chapter1 branch.
        RALVENIXGameConstants.DirectLevel_FromCarUnlock = "Level_" + RALVENIXGameConstants.ChapterName() + "_" + levelNum;
        RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;

        // The analytics label uses startLevelNo, not levelNum.
        string levelNo = RALVENIXGameConstants.startLevelNo.ToString();

        #region Chapter Mode
        // In other game modes only the flags, counters and state above change, and no scene is
        // loaded.
        if (RALVENIXGameConstants.GameMode == "Chapter1")
        {
            print("to Show " + LevelRequirements._inst.CheckIfPopUpToShow());

            RALVENIXGameConstants.levelStartSource = "Level select";
            GAHelper.LogEvent("Start Level " + RALVENIXGameConstants.GameMode + " " + levelNo, "Source", "Level Select", 1);
            GAHelper.LogEvent("Start Level " + RALVENIXGameConstants.GameMode + " " + levelNo, "Opening Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1);
            GAHelper.LogEvent("Start Level " + RALVENIXGameConstants.GameMode + " " + levelNo, "Opening Credit Balance", ScoreManager.CreditBalance.ToString(), 1);

            SceneManager.LoadScene("Loading", LoadSceneMode.Additive);

            RALVENIXGameConstants.DirectLevel_FromCarUnlock = "Level_1_" + RALVENIXGameConstants.startLevelNo;
            RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
            // Example: startLevelNo 4 gives the level scene "Level_1_4". Starting the coroutine by
            // string name requires the method to be on this component.
            StartCoroutine("LoadFreeDriveScenesMissions", "Level_1_" + RALVENIXGameConstants.startLevelNo);
        }
        #endregion
    }

    public void RestartLevel(int levelNum)
    {
        RALVENIXAdHelper.CheckForInterstitial();

        RALVENIXGameConstants.numberOfRestarts++;
        RALVENIXGameConstants.restartedLevel = true;
        RALVENIXGameConstants.DirectLevel_FromCarUnlock = "Level_" + RALVENIXGameConstants.ChapterName() + "_" + levelNum;
        RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;

        string levelNo = RALVENIXGameConstants.startLevelNo.ToString();

        #region Chapter Mode
        if (RALVENIXGameConstants.GameMode == "Chapter1")
        {
            // With false, the value is only compared. At 0 or below, the "NotEnoughFuel" scene is
            // added and the method returns before any flag or scene change below.
            if (DateMaster.instance.GetFuelByName(PlayerPrefs.GetString("CurrentCar"), false) <= 0)
            {
                print("not enough fuel!!!!");
                SceneManager.LoadScene("NotEnoughFuel", LoadSceneMode.Additive);
                return;
            }
            print("to Show " + LevelRequirements._inst.CheckIfPopUpToShow());

            RALVENIXGameConstants.levelStartSource = "Level select";
            GAHelper.LogEvent("Start Level " + RALVENIXGameConstants.GameMode + " " + levelNo, "Source", "Level Select", 1);
            GAHelper.LogEvent("Start Level " + RALVENIXGameConstants.GameMode + " " + levelNo, "Opening Coin Balance", ScoreManager.GetCoinBalance().ToString(), 1);
            GAHelper.LogEvent("Start Level " + RALVENIXGameConstants.GameMode + " " + levelNo, "Opening Credit Balance", ScoreManager.CreditBalance.ToString(), 1);

            SceneManager.LoadScene("Loading", LoadSceneMode.Additive);

            RALVENIXGameConstants.DirectLevel_FromCarUnlock = "Level_1_" + RALVENIXGameConstants.startLevelNo;
            RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
            // Called again with true only after the fuel check has passed and the loading scene
            // has been added.
            DateMaster.instance.GetFuelByName(PlayerPrefs.GetString("CurrentCar"), true);
            StartCoroutine("LoadFreeDriveScenesMissions", "Level_1_" + RALVENIXGameConstants.startLevelNo);
        }
        #endregion
    }

    /// <summary>
    /// After 0.1 s, the single-mode load replaces every open scene. The two additive loads then add
    /// the free-drive base and the level on top, in call order.
    /// </summary>
    IEnumerator LoadFreeDriveScenesMissions(string levelName)
    {
        yield return new WaitForSeconds(0.1f);
        GAHelper.LogEvent("Select Free Drive - Day", "Tapped");
        SceneManager.LoadScene("Stunt Island Free");
        SceneManager.LoadScene("Level_Free", LoadSceneMode.Additive);
        SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
    }

    public void RestartFreeDrive()
    {
        // Set before loading so the new HUD sees the restart.
        RALVENIXGameConstants.restartedLevel = true;
        RALVENIXAdHelper.CheckForInterstitial();
        StartCoroutine(RestartFreedrive());
    }

    IEnumerator RestartFreedrive()
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene("Stunt Island Free");

        SceneManager.LoadScene("Level_Free", LoadSceneMode.Additive);
        SceneManager.LoadScene("Missions", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Example: levelNum 3 loads the scene "Level_" + ChapterName() + "_3" on top of the free-drive
    /// base.
    /// </summary>
    public void LoadNextLevel(int levelNum)
    {
        // The next level's GameManager reads startLevelNo as its own number.
        RALVENIXGameConstants.startLevelNo = levelNum;
        Application.LoadLevelAdditive("Loading");
        StartCoroutine("LoadFreeDriveScenesMissions", "Level_" + RALVENIXGameConstants.ChapterName() + "_" + levelNum);
    }

    /// <summary>
    /// Example: GameMode "Chapter2" with levelNum 7 loads "London_City1_Day" and then adds
    /// "Level_2_7". With levelNum 0 nothing loads. Modes outside Chapter1 to Chapter10 get only the
    /// city scene.
    /// </summary>
    IEnumerator StartSceneCo(int levelNum)
    {
        yield return new WaitForSeconds(.1f);
        string condition = "_Day";
        if (levelNum != 0)
        {
            ChooseAcademyCityScene(levelNum, condition);
        }

        for (int i = 1; i < 11; i++)
        {
            if (RALVENIXGameConstants.GameMode == "Chapter" + i)
            {
                if (levelNum != 0)
                {
                    SceneManager.LoadScene("Level_" + i + "_" + levelNum, LoadSceneMode.Additive);
                }
            }
        }
    }

    /// <summary>
    /// Levels in the first list load License1 and levels in the second load License2. Every other
    /// number, including 0 and negatives, loads License3.
    /// </summary>
    void ChooseLicenseTestCityScene(int lvlNum)
    {
        if (lvlNum == 1 || lvlNum == 4 || lvlNum == 6 || lvlNum == 16 || lvlNum == 18 || lvlNum == 22 || lvlNum == 23 || lvlNum == 24 || lvlNum == 25)
        {
            SceneManager.LoadScene("London_License1");
        }
        else if (lvlNum == 2 || lvlNum == 3 || lvlNum == 5 || lvlNum == 8 || lvlNum == 13 || lvlNum == 19 || lvlNum == 20 || lvlNum == 21)
        {
            SceneManager.LoadScene("London_License2");
        }
        else
        {
            SceneManager.LoadScene("London_License3");
        }
    }

    /// <summary>
    /// With condition "_Day" this loads "London_City1_Day" as a single scene, replacing the open
    /// ones.
    /// </summary>
    void ChooseAcademyCityScene(int lvlNum, string condition)
    {
        if (lvlNum == 1 || lvlNum == 3 || lvlNum == 5 || lvlNum == 9 || lvlNum == 10 || lvlNum == 11 || lvlNum == 15 || lvlNum == 17 || lvlNum == 19 || lvlNum == 20 || lvlNum == 22 || lvlNum == 25 || lvlNum == 26 || lvlNum == 27 || lvlNum == 29 || lvlNum == 30 || lvlNum == 37 || lvlNum == 38 || lvlNum == 39 || lvlNum == 40 || lvlNum == 41 || lvlNum == 42 || lvlNum == 49)
        {
            SceneManager.LoadScene("London_City1" + condition);
        }
        else
        {
            SceneManager.LoadScene("London_City1" + condition);
        }
    }

    public void StartNextLevel(int level)
    {
        // The loop checks every entry, so a level listed more than once still just sets the flag.
        bool shouldRedirectToChapterSelect = false;
        for (int i = 0; i < levelsToRedirectToChapterSelect.Length; i++)
        {
            if (level == levelsToRedirectToChapterSelect[i])
            {
                shouldRedirectToChapterSelect = true;
            }
        }
        if (shouldRedirectToChapterSelect)
        {
            // Records mode select as the current screen before going back to build index 0.
            GameConstants.constants.currentScene = GameConstants.Scenes.MODE_SELECT;
            SceneManager.LoadScene(0);
        }
        else
        {
            StartCoroutine(StartLevelDelayed(level, "roadsigns"));
        }
    }

    IEnumerator StartLevelDelayed(int level, string baseScene)
    {
        yield return new WaitForSeconds(0.01f);
        // The non-async load on the next line makes this single-mode async load complete first,
        // so the level is added on top of it.
        Application.LoadLevelAsync(baseScene);
        // Adds the level by its build index, so level must match a scene's place in the build
        // settings.
        Application.LoadLevelAdditive(level);
    }
}
