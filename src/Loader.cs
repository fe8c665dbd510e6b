using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour {

	public static Loader loader;
	/// <summary>
	/// Static so the name survives the switch into the Loading scene and Start can read it.
	/// </summary>
	static string levelName;
	public Texture2D emptyProgressBar; // Set this in inspector.
	public Texture2D fullProgressBar;	// Set this in inspector.
	AsyncOperation async;

	/// <summary>
	/// showLoading is not read here; every call goes through the Loading scene.
	/// </summary>
	public static void LoadLevel (string name, bool showLoading = true)
	{
		levelName = name;

		SceneManager.LoadScene("Loading");
	}

	// Use this for initialization
	void Start () {
		// Start reads the name stored by LoadLevel, so this component belongs in the Loading
		// scene.
		StartCoroutine ("LoadALevel", levelName);
	}
	
	// Update is called once per frame
	void Update () {

		if (async != null)
		{
			Debug.Log ("async.progress " + async.progress);
		}
	}

	IEnumerator LoadALevel(string levelName) 
	{
		async = SceneManager.LoadSceneAsync(levelName);
		yield return async;
	}
}
