using UnityEngine;

public class CarChanger : MonoBehaviour {

	public GameObject[] cars;
	// Use this for initialization
	void Start () {
		// The index comes from the saved "Car" setting and defaults to the first entry. A stored
		// value beyond the array length throws here.
		cars[PlayerPrefs.GetInt("Car", 0)].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
