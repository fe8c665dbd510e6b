/*
 * Controls the in-level HUD and the first-play tutorial. Start hides the HUD and handles a
 * restart. In License mode level 1, it picks the starting tutorial page from the
 * "firsttimegameplay" key. NextPage moves through allPages. Past the last page it plays a police
 * siren if the car is a police car, hides the HUD, starts the camera and sets the banner.
 * StartGame records that the tutorial is done. It then opens the control selection the first time,
 * or goes straight to ContinuePressedSelectControlScreen, which repeats the ending steps and logs
 * the chosen control.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameHUD : MonoBehaviour
{
    public GameObject[] allPages;
    /// <summary>
    /// Index of the tutorial page now shown. NextPage shows the page at this index after adding
    /// one.
    /// </summary>
    int pageCounter;
    public bool isTutorial;
    public GameObject tutorialObj;
    public GameObject selectControlPanel;

    public static InGameHUD instance;

    void Start()
    {
        // Set in Start, not Awake, so other objects' Awake methods cannot yet see this instance.
        instance = this;
        // The HUD starts with zero scale and a disabled canvas, so it is not drawn.
        transform.GetComponent<RectTransform>().localScale = Vector3.zero;
        GetComponent<Canvas>().enabled = false;

        if (RALVENIXGameConstants.restartedLevel)
        {
            // The flag is cleared here, so only the first Start after a restart sees it.
            RALVENIXGameConstants.restartedLevel = false;
            Invoke("ConsumeFuel", 1f);
            // The object is deactivated, but the rest of this Start still runs.
            gameObject.SetActive(false);
        }

        RALVENIXAdHelper.ToggleBanner(false);
        if (RALVENIXGameConstants.GameMode == "License")
        {
            if (RALVENIXGameConstants.startLevelNo == 1)
            {
                // The key is missing only on the first play, so only then does the tutorial start
                // on page 0.
                if (!PlayerPrefs.HasKey("firsttimegameplay"))
                {
                    print("tut");
                    for (int i = 0; i < allPages.Length; i++)
                    {
                        allPages[i].SetActive(false);
                        // Once the loop ends, only page 0 is active.
                        allPages[0].SetActive(true);
                    }
                    // Storing the key makes later plays start on page 1.
                    PlayerPrefs.SetInt("firsttimegameplay", 0);
                }
                else
                {
                    allPages[1].SetActive(true);
                    // Keeps the counter in step with the shown page, so the next NextPage shows
                    // page 2.
                    pageCounter = 1;
                }
            }
        }
    }

    void Update()
    {
    }

    public void NextPage()
    {
        // Example with 3 pages: counter 2 becomes 3, the loop turns every page off and matches
        // none, and 3 == Length ends the tutorial below.
        pageCounter++;
        for (int i = 0; i < allPages.Length; i++)
        {
            allPages[i].SetActive(false);
            if (i == pageCounter)
            {
                allPages[i].SetActive(true);
            }

        }

        if (pageCounter == allPages.Length)
        {
            // FindObjectOfType returns the first Cars it finds. Each call here searches the scene
            // again.
            if (FindObjectOfType<Cars>() != null)
            {
                if (FindObjectOfType<Cars>().carName == "Bmw_PoliceCar" || FindObjectOfType<Cars>().carName == "Lamborghini_PoliceCar")
                {
                    FindObjectOfType<Cars>().PoliceSiren.Play();
                }
            }
            gameObject.SetActive(false);
            StartCam();

            string sceneName = SceneManager.GetActiveScene().name;

            Debug.Log("OnLevelWasLoaded sceneName " + sceneName);
            // In the listed London scenes, IsInGameBannerOn 0 hides the banner and the next block
            // shows it for 1. Any other value leaves the banner as it is.
            if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3")
            {
                if (RALVENIXGameConstants.IsInGameBannerOn == 0)
                {
                    Debug.Log("OnLevelWasLoaded sceneName " + sceneName + " hide banner");
                    RALVENIXAdHelper.ToggleBanner(false);
                }
            }

            if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3")
            {
                if (RALVENIXGameConstants.IsInGameBannerOn == 1)
                {
                    Debug.Log("OnLevelWasLoaded sceneName " + sceneName + " show banner");
                    RALVENIXAdHelper.ToggleBanner(true);
                }
            }
        }
    }

    public void StartCam()
    {
        Camera.main.GetComponent<CarCameras>().StartCam();
    }

    public void ConsumeFuel()
    {
        // Only clears the restarted-from-in-game flag. Start calls it one second after a restart.
        RALVENIXGameConstants.RestartedFromInGame = false;
    }

    public void ShowTutorial()
    {
        allPages[0].SetActive(true);
    }

    public void StartGame()
    {
        // Stored to disk through the property setter before the control choice.
        tutorialCompleted = true;
        GAHelper.LogEvent("Static Tutorial 1 (1st time game play)", "Tapped");
        // The key defaults to 0, so the control selection opens only until
        // ShowInitialControlSelection has stored 1.
        if (PlayerPrefs.GetInt("InitalControlSetup", 0) == 0)
        {
            ShowInitialControlSelection();
        }else
        {
            ContinuePressedSelectControlScreen();
        }
    }

    void ShowInitialControlSelection()
    {
        selectControlPanel.gameObject.SetActive(true);
        // The key is written before any choice is made, so the panel appears only once even if the
        // player leaves it.
        PlayerPrefs.SetInt("InitalControlSetup", 1);
        // Applies control 1 as the default until the player picks another.
        SelectControl(1);//initial control
    }

    public void SelectControl(int num)
    {
        // Saved under "drive". ContinuePressedSelectControlScreen later reads it and logs 1 as
        // "RHD" and any other value as "LHD".
        PlayerPrefs.SetInt("drive", num);

        #region Flip Controls
        // Only control 2 sets the flipped layout. Every other number clears it.
        if (num == 2)
        {
            RALVENIXGameConstants.ControlsFlipped = true;
        }
        else
        {
            RALVENIXGameConstants.ControlsFlipped = false;
        }
        #endregion
        // UIManager may not be in the scene, so refreshing the drive display is skipped when it is
        // null.
        if (UIManager.ui != null)
        {
            UIManager.ui.UpdateDrive();
        }
    }

    public void ContinuePressedSelectControlScreen()
    {
        GAHelper.LogEvent("First GPlay Controls", "Controls", PlayerPrefs.GetInt("drive") == 1 ? "RHD" : "LHD", 1);
        Camera.main.GetComponent<CarCameras>().StartCam();
        gameObject.SetActive(false);

        string sceneName = SceneManager.GetActiveScene().name;

        Debug.Log("OnLevelWasLoaded sceneName " + sceneName);
        if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3")
        {
            if (RALVENIXGameConstants.IsInGameBannerOn == 0)
            {
                Debug.Log("OnLevelWasLoaded sceneName " + sceneName + " hide banner");
                RALVENIXAdHelper.ToggleBanner(false);
            }
        }

        if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3")
        {
            if (RALVENIXGameConstants.IsInGameBannerOn == 1)
            {
                Debug.Log("OnLevelWasLoaded sceneName " + sceneName + " show banner");
                RALVENIXAdHelper.ToggleBanner(true);
            }
        }

        // Marks first play as done here too, so this path also skips page 0 next time.
        PlayerPrefs.SetInt("firsttimegameplay", 0);
    }

    /// <summary>
    /// Kept in PlayerPrefs through PlayerPrefsX, so it lasts between sessions. The setter calls
    /// Save so the value is written to disk at once.
    /// </summary>
    public static bool tutorialCompleted
    {
        get
        {
            return PlayerPrefsX.GetBool("tutorialCompleted", false);
        }
        set
        {
            PlayerPrefsX.SetBool("tutorialCompleted", value);
            PlayerPrefs.Save();
        }
    }
}
