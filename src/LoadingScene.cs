/*
 * Keeps a loading object alive across scene loads. Three seconds after the next level finishes
 * loading, it tells InGameHUD to move to its next page and destroys itself. HandleLog watches log
 * messages for the scene-not-in-build error and offers the player an Android alert that sends them
 * back to chapter select.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public string output = string.Empty;
    public string stack = string.Empty;
    void Start()
    {
        // Without this the object would be destroyed by the load it is meant to outlive.
        DontDestroyOnLoad(this.gameObject);
        print("Loading added ");
        // Invoke runs on scaled time, so a game left paused at time scale 0 would never reach
        // Destruct.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Runs after each scene load while this object lives; the three-second delay gives the new
    /// scene time to set up its HUD.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        Invoke("Destruct", 3f);
    }

    public void Destruct()
    {
        if (FindObjectOfType<InGameHUD>() != null)
        {
            FindObjectOfType<InGameHUD>().NextPage();
        }
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Has the signature of Unity's log callback and keeps the last message and stack trace in the
    /// public fields.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        output = logString;
        stack = stackTrace;
        Debug.Log("HandleLog output " + output + "stack " + stack);
        if (output.Contains("couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."))
        {
            // The handler is attached before the alert is shown and removed in the handler, so
            // each alert answers one click.
            Prime31.EtceteraAndroidManager.alertButtonClickedEvent += TakeUserToTheChapterSelect;
            Prime31.EtceteraAndroid.showAlert("Oops! We’re stuck in a traffic jam.", "This can happen if there is insufficient space on your device, or there is an error with the downloads. \n Tap Reset to clear downloads and try again.", "Not Now", "Reset");
        }
    }

    void TakeUserToTheChapterSelect(string text)
    {
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= TakeUserToTheChapterSelect;
        // Both buttons return to ChapterSelect; only Reset changes stored data first.
        if (text == "Not Now")
        {
            SceneManager.LoadSceneAsync("ChapterSelect");
        }
        else if (text == "Reset")
        {
            // The stored version defaults to 1 when missing, so the first Reset stores 2.
            int version = PlayerPrefs.GetInt("assetBundleVersion", 1);
            version++;
            PlayerPrefs.SetInt("assetBundleVersion", version);
            SceneManager.LoadSceneAsync("ChapterSelect");
        }
    }

    private void OnDestroy()
    {
    }
}
