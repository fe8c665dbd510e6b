/*
 * Loads per-chapter level targets from JSON and stores them in PlayerPrefs. A single persistent
 * instance first parses bundled resource text, then, when a network is reachable, fetches a root
 * document and the chapter data online, falling back to the bundled text if the chapter request
 * fails. Both paths end in populateValues, which writes targets only when the chapter's Version is
 * not below the saved one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;



public class LoadDynamicData : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later duplicates destroy themselves.
	/// </summary>
	public static LoadDynamicData dynamicData;
	public JSONNode root_values;
	/// <summary>
	/// Indexed by chapter number; slot 0 is never filled because every loop starts at 1.
	/// </summary>
	public JSONNode[] dynamic_Chapter_Data;

	string rootjsonstring;
	string json_Academy_string;
	string json_License_Test_string;
	string[] json_Chapter_string;



	void Awake () {
		if (dynamicData == null) {
			DontDestroyOnLoad (gameObject);
			dynamicData = this;
		} else if (dynamicData != this) {
			Destroy (gameObject);
		}
	
	}

	// Use this for initialization
	void Start () {
		dynamic_Chapter_Data = new JSONNode[2];
		json_Chapter_string = new string[2];
		// Only LoadValuesOnline sets this flag; the offline-only branch leaves it false.
		if (!RALVENIXGameConstants.isLevelDynamicDataLoaded) {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
					// Bundled data is written first so targets exist even if the download never
					// completes; the online pass may then overwrite them.
					LoadValuesOffline ();
					StartCoroutine("LoadValuesOnline");
					
				}	else {
					LoadValuesOffline ();
				}
		}
	}
	
	
	IEnumerator LoadValuesOnline()
	{
		WWW rootwww = new WWW (RALVENIXGameConstants.dynamicDataLink);

		yield return rootwww;
		if (rootwww.error == null) {
			Debug.Log ("Loaded following JSON string"+rootwww.data);
			rootjsonstring = rootwww.data;
		} else {
			Debug.Log ("ERROR: " + rootwww.error);
		}		

		// A failed root request leaves no text; the chapter fetch below does not need it.
		if (rootjsonstring != null) {
			root_values =JSON.Parse(rootjsonstring);
		}

		//Chapter 1

		WWW www_Ch1 = new WWW (RALVENIXGameConstants.Chapter1DynamicLevelDataURL);
		yield return www_Ch1;
		if (www_Ch1.error == null) {
			Debug.Log ("Loaded following JSON string ch1 " + www_Ch1.text);
			json_Chapter_string[1] = www_Ch1.text;
		} else {
			Debug.Log ("ERROR: " + www_Ch1.error);
			// Falls back to the same bundled resource LoadValuesOffline reads for chapter 1.
			TextAsset jsonFile = (TextAsset)Resources.Load("Chapter1_Level_Data_Stunts_1_0", typeof(TextAsset));
			json_Chapter_string[1] = jsonFile.text;
			print("text here : "+jsonFile.text);
		}
		populateValues();

		RALVENIXGameConstants.isLevelDynamicDataLoaded = true;
	}


	void populateValues(){

		for (int i = 1; i <2; i++) {
			dynamic_Chapter_Data[i] = JSON.Parse (json_Chapter_string[i]);
		}
		
		//Chapter Levels
		
		for (int i = 1; i <2; i++) {
			// Greater-or-equal means a version equal to the saved one still rewrites the targets;
			// with 1.0 saved and 0.9 fetched nothing is written, and with no saved value the
			// default 0 lets any version through.
			if (dynamic_Chapter_Data [i] ["Version"].AsFloat >= PlayerPrefs.GetFloat ("dynamicVersionChapter" + i, 0f)) {
				PlayerPrefs.SetFloat ("dynamicVersionChapter" + i.ToString (), dynamic_Chapter_Data [i] ["Version"].AsFloat);
				loadTargetsChapters ();
			}
		}
	}
	


	
	void loadTargetsCityDriving(){
		
	}
	
	void loadTargetsLicenseTest(){
		
	}
	
	void  loadTargetsChapters(){
		for (int j = 1; j <2; j++) {
			List<int> ch_star1 = new List<int> ();
			List<int> ch_star2 = new List<int> ();
			List<int> ch_star3 = new List<int> ();
			List<int> ch_bonus = new List<int> ();
			// Level keys run "1" to "50", so each array holds 50 values, entry k-1 for level k.
			for (int i = 1; i < 51; i++) {
				ch_star1.Add (dynamic_Chapter_Data [j] [i.ToString ()] ["Star_1"].AsInt);
				ch_star2.Add (dynamic_Chapter_Data [j] [i.ToString ()] ["Star_2"].AsInt);
				ch_star3.Add (dynamic_Chapter_Data [j] [i.ToString ()] ["Star_3"].AsInt);
				ch_bonus.Add (dynamic_Chapter_Data [j] [i.ToString ()] ["Level_Bonus"].AsInt);
				print ("hello "+ dynamic_Chapter_Data [j] [i.ToString ()] ["Star_1"].AsInt);
			}
			// Keys look like level_chapter_1_star_1, one int array per star threshold plus one for
			// the bonus.
			string s1 = "level_chapter_" + j.ToString () + "_star_1";
			string s2 = "level_chapter_" + j.ToString () + "_star_2";
			string s3 = "level_chapter_" + j.ToString () + "_star_3";
			string s4 = "level_chapter_" + j.ToString () + "_bonus";
			PlayerPrefsX.SetIntArray (s1, ch_star1.ToArray ());
			PlayerPrefsX.SetIntArray (s2, ch_star2.ToArray ());
			PlayerPrefsX.SetIntArray (s3, ch_star3.ToArray ());
			PlayerPrefsX.SetIntArray (s4, ch_bonus.ToArray ());
			ch_star1.Clear ();
			ch_star2.Clear ();
			ch_star3.Clear ();
			ch_bonus.Clear ();
		}
	}
	
	
	private void LoadValuesOffline(){
		for (int i = 1; i<2; i++) {
			TextAsset jsonFile = (TextAsset)Resources.Load("Chapter"+i+"_Level_Data_Stunts_1_0", typeof(TextAsset));
			json_Chapter_string[i] = jsonFile.text;
		}
		populateValues ();
	}
}
