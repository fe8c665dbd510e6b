/*
 * Puts a random car picture on this button and makes the button and its parent button keep their
 * normal look when pressed. While the new-car flag is on and the latest unlocked car number is
 * below 31, it also adds a child badge showing the "exclamationMark" texture. Both Start and
 * OnEnable can build that badge, and they share it through the SpawnerBlip field. Unity runs
 * OnEnable before Start on first activation, so the null check makes the badge exist only once.
 * When the flag is off, both methods hide the badge with HideBlips.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GarageButtons : MonoBehaviour
{
    public Sprite[] cars;
    public Image carImage;
    [HideInInspector]
    public GameObject SpawnerBlip;
    /// <summary>
    /// Filled by LoadNewCarTexture just before the badge's RawImage needs it.
    /// </summary>
    Texture2D NewCarTexture;

    void Start()
    {
        // Random.Range with int arguments excludes the upper bound, so the sprite name is "1" to
        // "14", and each of those textures must exist under a Resources folder.
        carImage.sprite = GetSpriteFromResources((UnityEngine.Random.Range(1, 15)).ToString());

        Button myButton = GetComponent<Button>();
        // ColorBlock is a struct, so the copy is edited and then assigned back; without that
        // assignment the pressed colour would not change.
        ColorBlock cb = myButton.colors;
        cb.pressedColor = Color.white;
        myButton.colors = cb;
        // The same colour block is given to the parent, which must itself have a Button component.
        Button parentButton = transform.parent.GetComponent<Button>();
        parentButton.colors = cb;

        // As in OnEnable, the badge is only built while the latest unlocked car number is below
        // 31; the null check keeps Start from adding a second badge when OnEnable already built one.
        if (GameConstants.ShowNewxCarBlip && CarAndLevelUnlockManager.instance.GetLatestUnlockedCar2() < 31 && SpawnerBlip == null)
        {
            SpawnerBlip = new GameObject("SpawnerBlip");
            SpawnerBlip.AddComponent<RectTransform>();
            // Parenting under this button makes the badge move, show and hide with it.
            SpawnerBlip.transform.parent = this.transform;
            SpawnerBlip.GetComponent<RectTransform>().localScale = new Vector2(0.4125f, 0.4125f);
            SpawnerBlip.AddComponent<RawImage>();
            // Loaded here so that the texture is set before the next line assigns it.
            LoadNewCarTexture();
            SpawnerBlip.GetComponent<RawImage>().texture = NewCarTexture;
        }
        else if (GameConstants.ShowNewxCarBlip == false)
        {
            HideBlips();
        }
    }

    /// <summary>
    /// Deactivates the badge rather than destroying it, so the field stays non-null and later Start
    /// or OnEnable calls do not build a new one.
    /// </summary>
    public void HideBlips()
    {
        if (SpawnerBlip != null)
        {
            SpawnerBlip.SetActive(false);
        }
    }

    public void OnEnable()
    {
        if (GameConstants.ShowNewxCarBlip && CarAndLevelUnlockManager.instance.GetLatestUnlockedCar2() < 31)
        {
            if (SpawnerBlip == null)
            {
                SpawnerBlip = new GameObject("SpawnerBlip");
                SpawnerBlip.AddComponent<RectTransform>();
                SpawnerBlip.transform.parent = this.transform;
                SpawnerBlip.GetComponent<RectTransform>().localScale = new Vector2(0.4125f, 0.4125f);
                SpawnerBlip.AddComponent<RawImage>();
                LoadNewCarTexture();
                SpawnerBlip.GetComponent<RawImage>().texture = NewCarTexture;
            }
        }
        else if (GameConstants.ShowNewxCarBlip == false)
        {
            HideBlips();
        }
    }

    void LoadNewCarTexture()
    {
        NewCarTexture = Resources.Load("exclamationMark") as Texture2D;
    }
    Sprite GetSpriteFromResources(string name)
    {
        // Uses the whole texture as the sprite rectangle at 100 pixels per unit.
        Texture2D tempSpr = Resources.Load(name) as Texture2D;
        // The pivot is normalised (0..1), so (0.5, 0.5) is the centre.
        return Sprite.Create(tempSpr, new Rect(0.0f, 0.0f, tempSpr.width, tempSpr.height), new Vector2(0.5f, 0.5f), 100.0f);
    }

    void Update()
    {

    }
}
