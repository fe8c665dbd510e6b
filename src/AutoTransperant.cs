using UnityEngine;

// this script marks things that are between this point and the players car

// All marked items need a mesh renderer attached to them, as well as a collider.

public class AutoTransperant : MonoBehaviour 
{
	// raycast for getting info on the players position
	private RaycastHit rayFromCam;
	/// <summary>
	/// Looked up by the "Player" tag on the first physics step.
	/// </summary>
	private Transform target;

	//variables to store the old renderer and old material
	private MeshRenderer oldRenderer;
	private Material oldMaterial;

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	void FixedUpdate()
	{
		// if there is no target because we are not using a car attached to the point target
		if(target == null)
		{
			// find the gameobject with the selected tag and attach it as the target position
			target = GameObject.FindGameObjectWithTag("Player").transform;
			// The ray test starts on the step after the target is found.
			return;
		}
		// function for actually marking things in the way of the target car
		XRay ();
	}

	void XRay()
	{
		// On a miss hit stays default, so its collider is null and nothing is tinted.
		RaycastHit hit;
		// make a raycast that starts at the position of the point you are using, towards the position of the target you set
		if (Physics.Raycast (transform.position, target.position - transform.position, out hit, 100))
		{
			// print out the object you hit
			print("Found an object - distance: " + hit.distance);
		}
		// the object marked before gets its own material back once it is no longer the one in the way
		if(oldRenderer != null && (hit.collider == null || hit.collider.GetComponent<MeshRenderer>() != oldRenderer))
		{
			oldRenderer.material = oldMaterial;
			oldRenderer = null;
		}
		// additional if statement for checking if a mesh renderer component does exists, if so then get the Component
		if(hit.collider != null && hit.collider.GetComponent<MeshRenderer>() != null)
		{
			// fetch the mesh renderer and store it with its material, before the tint below gives it a copy
			if(oldRenderer == null)
			{
				oldRenderer = hit.collider.GetComponent<MeshRenderer>();
				oldMaterial = oldRenderer.sharedMaterial;
			}

			// create a temporary color variable and then set it to the color red
			Color temporaryColor;
			// Only the first collider within 100 units is tinted; .material gives this renderer
			// its own copy, so shared materials stay unchanged.
			temporaryColor = Color.red;
			// set the collider objects colour equal to red
			hit.collider.GetComponent<MeshRenderer>().material.color = temporaryColor;
			// debug text on upon hitting the collider
			print(temporaryColor);
		}
	}
}
