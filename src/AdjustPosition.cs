/*
 * Raises the object once at start by posy units along world Y, leaving X and Z unchanged.
 */
using UnityEngine;

public class AdjustPosition : MonoBehaviour {
    public float posy = 0.15f;
	// Use this for initialization
	void Start () {
        transform.position = new Vector3(transform.position.x, transform.position.y + posy, transform.position.z);
	}
	
}
