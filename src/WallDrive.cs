/*
 * Tracks one wall-drive stunt zone for the player. Entering clears the perfect flag. Leaving
 * resets the gate numbers and entry flag, and it re-enables every object in allTriggers so the
 * next run can register gates again.
 */
using UnityEngine;

public class WallDrive : MonoBehaviour {
	public bool isPlayerOnThisStunt;
	public int entryGateNum,exitGateNum;
	public bool stuntDonePerfectly;
	public  GameObject[] allTriggers;
	public bool passedEntryGate;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag=="Player")
		{
			isPlayerOnThisStunt=true;
			stuntDonePerfectly=false;
		}
	}

	void OnTriggerExit(Collider col){
		if(col.gameObject.tag=="Player")
		{
			if(stuntDonePerfectly)
			{
				print ("Stunt done perfectly!!!!!!!!");
			}
			isPlayerOnThisStunt=false;
			entryGateNum=0;
			exitGateNum=0;
			stuntDonePerfectly=false;
			passedEntryGate=false;
			for(int i=0;i<allTriggers.Length;i++){
				allTriggers[i].SetActive(true);
			}
		}
	}
}
