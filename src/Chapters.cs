using UnityEngine;

public class Chapters : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Parking(){
		// The loading screen is added on top of the current scene first, so it is visible while
		// the target scene replaces everything.
		Application.LoadLevelAdditive("Loading");
		Application.LoadLevel("Parking Levels");
	}
	public void Racing(){
		// The loading screen is loaded additively first, then the racing scene replaces the
		// current one.
		Application.LoadLevelAdditive("Loading");
		Application.LoadLevel("Racing Levels");
	}
	public void TimeTrial(){
		// The loading screen is loaded additively first, then the time-trial scene replaces the
		// current one.
		Application.LoadLevelAdditive("Loading");
		Application.LoadLevel("Time Trial");
	}
	public void Settings(){
		
	}
}
