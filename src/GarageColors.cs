/*
 * Gives the four garage models one shared random colour choice, then slowly fades this object's
 * audio in. A single index, taken from the range of garage1Colors, selects entry 0 of each
 * garage's own material list, so the colours stay matched across the four garages.
 */
using UnityEngine;

public class GarageColors : MonoBehaviour
{
    public GameObject garage1;
    public GameObject garage2;
    public GameObject garage3;
    public GameObject garage4;
    public Material[] garage1Colors;
    public Material[] garage2Colors;
    public Material[] garage3Colors;
    public Material[] garage4Colors;
    private AudioSource mySource;
    // Use this for initialization
    void Start()
    {
        // The index only fits garage1Colors, so the other three arrays must be at least as long.
        int index = Random.Range(0, garage1Colors.Length);

        // Renderer.materials hands back an array, so slot 0 is replaced in that array and the
        // whole array is written back to the renderer.
        Material[] mats = garage1.GetComponent<Renderer>().materials;
        mats[0] = garage1Colors[index];
        garage1.GetComponent<Renderer>().materials = mats;

        mats = garage2.GetComponent<Renderer>().materials;
        mats[0] = garage2Colors[index];
        garage2.GetComponent<Renderer>().materials = mats;

        mats = garage3.GetComponent<Renderer>().materials;
        mats[0] = garage3Colors[index];
        garage3.GetComponent<Renderer>().materials = mats;

        mats = garage4.GetComponent<Renderer>().materials;
        mats[0] = garage4Colors[index];
        garage4.GetComponent<Renderer>().materials = mats;

        mySource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame the volume moves a small fraction toward 1. At 60 fps, t is about 0.5 ×
        // 0.0167 ≈ 0.008, so a volume of 0 becomes about 0.008 after one frame. It gets near 1 but
        // never exactly reaches it.
        mySource.volume = Mathf.Lerp(mySource.volume, 1f, 0.5f * Time.deltaTime);
    }
}
