/*
 * Shows the end-of-level screen and its exits. Start picks the win or lose screen from
 * GameData.levelWon before clearing level data. It also hides the garage on build indices 41 to
 * 60, hides text in city test, snow and rain modes, and hides and places buttons. Update keeps the
 * share button hidden and treats Escape as GotoChapterSelect. Home and GotoChapterSelect set
 * fromScreen from the level index and mode, then load scene 0 with "Garage" added.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelEnd : MonoBehaviour
{
    public GameObject winScreen;
    public GameObject loseScreen;
    public GameObject garage;
    public GameObject rateus;
    public GameObject share;
    public GameObject[] hideText;
    public Text starCount;

    void Start()
    {
        if (GameData.levelWon)
        {
            winScreen.SetActive(true);
            rateus.SetActive(true);
        }
        else
        {
            loseScreen.SetActive(true);
            rateus.SetActive(false);
        }

        // Must come after levelWon is read. Clearing first would lose the result used above.
        GameData.ClearLevelData();

        // garage with some freeway levels go under the ramp, so it is disabled for them.
        if (Application.loadedLevel >= 41 && Application.loadedLevel <= 60)
        {
            if (garage != null)
            {
                garage.SetActive(false);
            }
        }

        if (GameConstants.constants.currentMode == GameConstants.Modes.City_test
            || GameConstants.constants.currentMode == GameConstants.Modes.Snow
            || GameConstants.constants.currentMode == GameConstants.Modes.Rain)
        {
            for (int i = 0; i < hideText.Length; i++)
            {
                hideText[i].SetActive(false);
            }
        }

        // Update also turns share off every frame, so nothing else can leave it showing.
        share.SetActive(false);

        // Gives the rate button a fixed spot and size, whether it was shown for a win or hidden
        // for a loss.
        rateus.GetComponent<RectTransform>().anchoredPosition = new Vector2(-330f, 143.3f);
        rateus.GetComponent<RectTransform>().sizeDelta = new Vector2(278.41f, 110f);
    }

    void OnEnable()
    {
        // Set each time this screen is enabled.
        UIManager.IsEscapePause = true;
    }

    void Update()
    {
        if (share.gameObject.activeSelf)
        {
            share.gameObject.SetActive(false);
        }

        // Escape counts only while this screen is really shown in the hierarchy.
        if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeInHierarchy)
        {
            GotoChapterSelect();
        }
    }

    public void Home()
    {
        GameConstants.ShowNewChapterBlip = false;

        GameConstants.fromScreen = "Home";
        // Writes 100 to "DirectToChapter" only when no NewCarUnlocked object exists in the scene.
        if (FindObjectOfType<NewCarUnlocked>() == null)
        {
            PlayerPrefs.SetInt("DirectToChapter", 100);
        }
        GameConstants.homeFromLevelEnd = true;
        GameConstants.fromScreen = string.Empty;
        // Build index above 40 takes priority over the mode checks, and free mode overrides them
        // all. Example: build index 45 in free mode ends as "free".
        if (Application.loadedLevel > 40)
        {
            GameConstants.fromScreen = "city";
        }
        else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking_garage)
        {
            GameConstants.fromScreen = "basement";
        }
        else if (GameConstants.constants.currentMode == GameConstants.Modes.Stunt1)
        {
            GameConstants.fromScreen = "parking";
        }
        if (GameManager.gameManager.isFreeMode)
        {
            GameConstants.fromScreen = "free";
            GameConstants.constants.currentMode = GameConstants.Modes.Free;
        }
        // Loads scene 0 as a single scene, then adds "Garage" on top.
        Application.LoadLevel(0);
        Application.LoadLevelAdditive("Garage");
    }

    public void Next()
    {
     
    }

    /// <summary>
    /// Same screen choice and scene loads as Home, but it also logs an analytics event. It leaves
    /// ShowNewChapterBlip, "DirectToChapter" and homeFromLevelEnd unchanged.
    /// </summary>
    public void GotoChapterSelect()
    {
        GameConstants.fromScreen = string.Empty;
        GAHelper.LogEvent("Home", "Tapped");
        if (Application.loadedLevel > 40)
        {
            GameConstants.fromScreen = "city";
        }
        else if (GameConstants.constants.currentMode == GameConstants.Modes.Parking_garage)
        {
            GameConstants.fromScreen = "basement";
        }
        else if (GameConstants.constants.currentMode == GameConstants.Modes.Stunt1)
        {
            GameConstants.fromScreen = "parking";
        }
        if (GameManager.gameManager.isFreeMode)
        {
            GameConstants.fromScreen = "free";
            GameConstants.constants.currentMode = GameConstants.Modes.Free;
        }
        Application.LoadLevel(0);
        Application.LoadLevelAdditive("Garage");
    }

    public void UpdateStars()
    {
    }
}
