/*
 * A serializable holder for one colour texture, so it can be edited inside the lists of a
 * component.
 */
using UnityEngine;

[System.Serializable]
public class Pallete {
    public Texture myColor;
}
