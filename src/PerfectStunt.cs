using UnityEngine;

/// <summary>
/// Counts the Stunt components under this object, including inactive ones, at Start.
/// </summary>
public class PerfectStunt : MonoBehaviour {

    [HideInInspector]
    public int totalNumberOfStuntChecks; // this is equal to the number of stunts in the level, in the prefab.
    [HideInInspector]
    public int totalStuntsChecked; // this is the number of stunts completed.
    private Stunt[] allStuntsInLevel;

    // Use this for initialization
    void Start () {

        // Counted once; stunts added as children later are not included.
        allStuntsInLevel = transform.GetComponentsInChildren<Stunt>(true);
        totalNumberOfStuntChecks = allStuntsInLevel.Length;
        totalStuntsChecked = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
