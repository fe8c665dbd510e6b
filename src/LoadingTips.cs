/*
 * Fills the loading screen. Awake picks the sign sprite for the current game mode and a random
 * tip. Start then raises a fake loading percentage every 0.6 seconds by starting itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTips : MonoBehaviour
{
    public string[] tips;
    public Sprite[] chapterSprites;
    public Text loadingPercentage;
    private int loadingInt;
    public Image signImage;
    public Text signText;
    public Sprite freeDriveSprite;
    private void Awake()
    {
        // Only the modes "Chapter1" to "Chapter10" match; chapter i uses sprite i - 1, so chapter
        // 10 needs a tenth sprite.
        for (int i = 1; i < 11; i++)
        {
            if (RALVENIXGameConstants.GameMode == "Chapter" + i)
            {
                signImage.sprite = chapterSprites[i - 1];
            }
        }
        if (RALVENIXGameConstants.GameMode == "FreeDrive")
        {
            signImage.sprite = freeDriveSprite;
        }
        // The integer Random.Range excludes its maximum, so every tip index from 0 to tips.Length
        // - 1 can come up; the array needs at least one tip.
        int loadingTip = Random.Range(0, tips.Length);
        gameObject.GetComponent<Text>().text = tips[loadingTip];
    }
    /// <summary>
    /// Runs as a single loop inside one frame. The cast drops fractions, so small gains are lost
    /// while t is small. Once t reaches 1, Mathf.Lerp clamps it and returns 100, so the loop ends
    /// after at most about 2000 passes.
    /// </summary>
    private void StartText()
    {
        float t = 0;
        Debug.Log("loadingInt " + loadingInt + "t " + t);
        while (loadingInt < 100)
        {
            loadingInt = (int)Mathf.Lerp(loadingInt, 100, t);
            t += .0005f;
            Debug.Log("loadingInt " + loadingInt + "t " + t);
        }
    }

    /// <summary>
    /// Re-schedules itself every 0.6 seconds, adding 10 to 29 per tick; any value of 75 or more
    /// snaps to 100, so later ticks stay at 100.
    /// </summary>
    IEnumerator Start()
    {
        // Example: 0 + 25 = 25, then 25 + 28 = 53, then 53 + 22 = 75, which shows as 100; no value
        // from 75 to 99 is ever shown.
        loadingInt = loadingInt + Random.Range(10, 30);
        if (loadingInt >= 75)
        {
            loadingInt = 100;
        }
        loadingPercentage.text = "LOADING..." + loadingInt.ToString() + "%";

        yield return new WaitForSeconds(0.6f);
        StartCoroutine(Start());
    }
}
