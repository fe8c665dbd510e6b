/*
 * Breakable prop that turns solid and physics-driven when the player touches it, counts one break
 * by its tag, then returns to its starting pose ten seconds later.
 */
using UnityEngine;

public class ActiveRigidbody : MonoBehaviour 
{
	Rigidbody rigid;
	Vector3 originalPos;
	Vector3 originalRot;
	public bool isDead;
	public bool isBarrel;
	// Use this for initialization
	void Start () {
		// Non-barrel props start as triggers, so the player's first touch fires OnTriggerEnter
		// rather than a collision.
		if(isBarrel==false)
			GetComponent<BoxCollider>().isTrigger = true;
		originalPos = transform.position;
		originalRot = transform.eulerAngles;
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") {

			if(rigid == null)
			{
				rigid = gameObject.AddComponent<Rigidbody>();
			}
			if(isBarrel==true)
				GetComponent<CapsuleCollider>().isTrigger = false;
			else
				GetComponent<BoxCollider>().isTrigger = false;

			// isDead stops repeat touches from counting again until ResetTransform clears it.
			if(isDead==false)
			{
				if(gameObject.tag == "Fence")
					RALVENIXGameConstants.numOfFencesBroken++;
				if(gameObject.tag == "LampPost")
					RALVENIXGameConstants.numOfLampPostsBroken++;
				if(gameObject.tag == "Crate")
					RALVENIXGameConstants.numOfCratesBroken++;
				if(gameObject.tag == "Barrel")
					RALVENIXGameConstants.numOfBarrelsBroken++;
				isDead = true;
			}
			Invoke("ResetTransform",10.0f);
		}
	}
	public void ResetTransform()
	{
		isDead = false;
		transform.position = originalPos; 
		transform.eulerAngles = originalRot;
		if(isBarrel==true)
			GetComponent<CapsuleCollider>().isTrigger = true;
		else
			GetComponent<BoxCollider>().isTrigger = true;
	
		// Unity's null check treats the destroyed Rigidbody as null, so the next touch adds a
		// fresh one.
		Destroy(rigid);
	}
}
