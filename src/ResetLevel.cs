using UnityEngine;

public class ResetLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void Reset() {
		// Reloads the active scene, which discards any additively loaded scenes.
		Application.LoadLevel (Application.loadedLevel);
	}
}
