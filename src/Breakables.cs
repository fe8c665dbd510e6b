using UnityEngine;

public class Breakables : MonoBehaviour {

	private Rigidbody rigid;

	private int explosionForce = 100;

	// Use this for initialization
	void Start () {
		rigid = GetComponent<Rigidbody>();
		// Pushes outward from the parent's position within radius 2; needs a parent and a
		// Rigidbody.
		rigid.AddExplosionForce(explosionForce, transform.parent.position, 2.0f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
