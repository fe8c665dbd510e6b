/*
 * Keeps one lasting loading overlay that shows a percentage while a scene loads.
 * LoadLevelWithPercentage shows all child objects and starts a single-mode async load. Each frame
 * the coroutine writes progress times 100 to the text. When the load is done it hides the children
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI; 

public class Loading : MonoBehaviour
{
    public static Loading load = null;
    public Text loadingPercent;

    /// <summary>
    /// The first instance survives scene loads and later copies destroy themselves, so the overlay
    /// is still there after the scene it waits for has loaded.
    /// </summary>
    void Awake()
    {
        if (load == null)
        {
            DontDestroyOnLoad(gameObject);
            load = this;
        }
        else if (load != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void LoadLevelWithPercentage(string level)
    {
        // Starts the coroutine by name, which requires the method to be on this component.
        StartCoroutine("LoadLevelWithPercentageInternal", level);
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    IEnumerator LoadLevelWithPercentageInternal(string levelName)
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        // The text follows the progress each frame until the load is done.
        while (!async.isDone)
        {
            // Example: progress 0.45 shows "45". The number is written as it is, with no percent
            // sign and no rounding.
            loadingPercent.text = (async.progress * 100).ToString();
            yield return null;
        }
        Debug.Log("Loading complete");
        // The overlay survives the load, so it can hide its children once the new scene is in.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
