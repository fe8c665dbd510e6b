using UnityEngine;

public class WallDriveTrigger : MonoBehaviour {
	public int gateNumber;
	WallDrive wall;
	// Use this for initialization
	void Start () {
		wall=transform.parent.GetComponent<WallDrive>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The first gate hit marks entry with its number and any later gate marks the stunt as
	/// perfect with its number as the exit. A gate stays off until the player leaves the zone.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag=="Player"){
			if(wall.passedEntryGate){
				wall.stuntDonePerfectly=true;
				wall.exitGateNum=gateNumber;
			}else{
				wall.passedEntryGate=true;
				wall.entryGateNum=gateNumber;
			}
			gameObject.SetActive(false);
		}
	}

	void OnTriggerExit(Collider col){
	}
}
