/*
 * Keeps one holder of car prefabs across scene loads. Later copies destroy themselves, so instance
 * stays the first one.
 */
using UnityEngine;

public class CarsPrefabContainer : MonoBehaviour {

    public static CarsPrefabContainer instance;
	public GameObject[] allCars;
	// Use this for initialization
	void Awake () {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }   
		else if(instance!=this)
        {
            Destroy(gameObject);
        }
	}
}
