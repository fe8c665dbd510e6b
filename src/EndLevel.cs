/*
 * Treats the player reaching this trigger before the level is won as a crash, showing the failure
 * screen and unloading this object's scene two seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndLevel : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter(Collider col)
	{
	    if (col.tag == "Player" && RALVENIXGameConstants.levelWon==false)
		{
            UIManager.ui.reasonToLose = "Crashed";
			UIManager.ui.ShowTimer(false);
            UIManager.ui.ShowRestartButton(false);
            UIManager.ui.ShowMissionFailedScreen();
			Invoke("UnloadSceneDelayed",2.0f);
		}
	}
	void UnloadSceneDelayed()
	{
		SceneManager.UnloadSceneAsync(this.gameObject.scene);
	}
}
