using UnityEngine;

public class SpeedCollider : MonoBehaviour {

	public GameObject SpeedColliders;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
