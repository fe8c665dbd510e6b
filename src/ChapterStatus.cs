/*
 * Sets up one chapter card on the chapter select screen. On start it adds up the stars saved for
 * each level of the chapter and reads whether the chapter is unlocked. It then shows either the
 * stars earned or the stars needed. Tapping a locked card through toastedMsg shows a toast for one
 * second, and the toastShowing flag keeps two toasts from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapterStatus : MonoBehaviour
{
    public string playerprefs_name;
    public GameObject lockImage;
    public GameObject starImage;
    public GameObject toast;
    public UnityEngine.UI.Text[] lockcondition;
    public GameObject blip;
    public GameObject lockStatus;
    int _totalstars;
    // Set per card in the scene, like the fields above.
    public int stars_required;
    int Stars_achived;
    /// <summary>
    /// isLicence is never assigned here, so it keeps its default of false.
    /// </summary>
    bool isLicence;
    public GameObject lockStar;
    public int totalStarsForThisChapter = 60;
    void Start()
    {
        // The stars that GameManager saved for this card's chapter ("unlockChapter3" is chapter 3).
        string chapter = playerprefs_name.Replace("unlockChapter", "");
        // With the default 60 stars this reads 20 levels, on the rule that each level holds three
        // stars.
        for (int i = 1; i <= totalStarsForThisChapter / 3; i++)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so levels not yet played add
            // nothing. For chapter 3, level 1, the key is KEY_LEVELSTARS + "Level_3_1".
            Stars_achived += PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_LEVELSTARS + "Level_" + chapter + "_" + i);
        }
        if (!isLicence)
        {
            // A stored 1 means the chapter is unlocked; any other value, including a missing key,
            // shows the locked card.
            if (PlayerPrefs.GetInt(playerprefs_name) == 1)
            {
                lockImage.SetActive(false);
                // Shows progress as earned over total, for example "17/60".
                lockcondition[0].text = Stars_achived.ToString() + "/" + totalStarsForThisChapter;
                starImage.SetActive(true);
                if(lockStar!=null)
                {
                    lockStar.SetActive(false);
                }
                // The card whose key is "unlockFree" also hides its lock status object.
                if (playerprefs_name == "unlockFree")
                {
                    lockStatus.SetActive(false);
                }
            }
            else
            {
                lockImage.SetActive(true);
                starImage.SetActive(false);
                // The locked card needs at least two text entries: the longer "NEED" text goes in
                // the second and the bare number in the first.
                lockcondition[1].text = "NEED " + stars_required;
                lockcondition[0].text = stars_required.ToString();
                if (lockStar!=null)
                {
                    lockStar.SetActive(true);
                }
            }
            toast.SetActive(false);
        }
        else
        {
            lockcondition[0].text = Stars_achived.ToString() + "/" + totalStarsForThisChapter;
        }
    }
    void OnEnable()
    {
    }
    void OnDisable()
    {

    }
    public void toastedMsg()
    {
        // Locked cards are the only ones that raise the toast.
        if (PlayerPrefs.GetInt(playerprefs_name) != 1)
        {
            // toastShowing blocks a second toast while one is still showing.
            if (!toastShowing)
            {
                StartCoroutine(showtoast(1f));
            }
                print(playerprefs_name);
        }
    }
    bool toastShowing;
    /// <summary>
    /// Shows the toast for the given seconds, then hides it and clears the flag.
    /// </summary>
    IEnumerator showtoast(float time)
    {
        toast.SetActive(true);
        toastShowing = true;
        yield return new WaitForSeconds(time);
        toast.SetActive(false);
        toastShowing = false;
        StopCoroutine("showtoast");
    }
    /// <summary>
    /// Clears the flag at once. A showtoast still running will hide the toast again when its time
    /// is up.
    /// </summary>
    public void HideToast()
    {
        toastShowing = false;
        toast.SetActive(false);
    }
}
