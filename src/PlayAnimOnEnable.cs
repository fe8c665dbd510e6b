/*
 * Keeps the Animator running only while this object's Image shows the sprite named enabledName.
 * OnEnable turns the Animator on, and Update re-checks the sprite every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayAnimOnEnable : MonoBehaviour
{
    Animator anim;
    public string enabledName;
    public Image img;
    void Start()
    {
        // Overwrites any Image assigned in the Inspector with this object's own Image.
        img = GetComponent<Image>();
    }
    void OnEnable()
    {
        anim = GetComponent<Animator>();
        anim.enabled = true;
    }
    void OnDisable()
    {
        anim = GetComponent<Animator>();
        anim.enabled = false;
    }
    void Update()
    {
        if (img.sprite.name == enabledName)
        {
            anim.enabled = true;
        }
        else
        {
            anim.enabled = false;
        }
    }
}
