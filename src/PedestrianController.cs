/*
 * Drives a pedestrian's walk animation from traffic AI callbacks and pins it in place while a car
 * touches it. Start hooks OnAIUpdate and UpdateSpeed into the TSTrafficAI on the same object.
 * Update then passes the stored speed and steering to Locomotion each frame. Car contact by
 * collision or trigger freezes the body, raises its mass and disables the parent's minimalMove,
 * and leaving undoes this. A collision entry also costs damage through GameManager.
 */
using UnityEngine;

public class PedestrianController : MonoBehaviour
{
	protected Animator animator;
	private float speed = 0;
	public float direction = 0;
	private Locomotion locomotion;
	private Rigidbody body;
	public bool isPedestrian = false;
	private SWS.minimalMove parentMove;
	public bool instantGameOver;
	private Vector3 lastPos;
	private Rigidbody parentRigid;

	void Start ()
	{
		body = GetComponent<Rigidbody>();
		animator = GetComponent<Animator>();
		locomotion = new Locomotion(animator);

		TSTrafficAI ai = GetComponent<TSTrafficAI>();
		ai.OnUpdateAI = OnAIUpdate;
		ai.UpdateCarSpeed = UpdateSpeed;
		// Start needs a parent transform here, or it throws before parentMove is read.
		parentRigid=transform.parent.GetComponent<Rigidbody>();

		parentMove=transform.parent.GetComponent<SWS.minimalMove>();
	}

	void UpdateSpeed (out float carSpeed)
	{
		carSpeed = body.velocity.z;
	}

	void OnAIUpdate (float steering, float brake, float throttle, bool isUpSideDown)
	{
		// Example: throttle 0.8 and brake 0.3 give speed 0.5, and brake above throttle gives 0.
		speed = Mathf.Clamp01(throttle - brake);
		direction = steering;
	}

	void Update(){
		if(animator){
			// Puts back the Y-rotation-only freeze once a car has left; the full freeze holds while one is there.
			if(body.constraints != RigidbodyConstraints.FreezeRotationY && body.constraints != RigidbodyConstraints.FreezeAll)
			{
				body.constraints=RigidbodyConstraints.FreezeRotationY;
			}
			// Steering is scaled to degrees, so steering 1 passes 45.
			locomotion.Do(speed, 45*direction);
		}
		lastPos = transform.position;
	}
	
	void OnCollisionExit(Collision col){
		if(col.gameObject.tag=="Car"){
			body.constraints=RigidbodyConstraints.None;
			body.mass=1;
			if(parentMove != null)
				parentMove.enabled = true;
		}
	}
	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag=="Car"){

			body.constraints=RigidbodyConstraints.FreezeAll;
			body.mass=100000;	
			//retain damage here
			if(GameConstants.ComboPurchased)
				return;

			if(GameManager.gameManager==null)
			{
				return;
			}

			GameManager.gameManager.currentDamage--;
			GameConstants.signaldemage++;
			GameManager.gameManager.notificationTime = 5;
			if(instantGameOver){
				GameManager.gameManager.currentDamage=0;
			}
			UIManager.ui.UpdateDamage();
			// instantGameOver zeroes damage, so one hit loses unless revive is on; otherwise each
			// hit lowers damage by one.
			if(GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn){
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
				print ("death from here");
			}
		}
	}

	/// <summary>
	/// Path movement pauses while a car stays in the trigger. It resumes when the car leaves the
	/// trigger or the collision ends.
	/// </summary>
	void OnTriggerStay(Collider col){
		if(col.gameObject.tag=="Car"){
			if(parentMove != null)
				parentMove.enabled = false;
			body.constraints=RigidbodyConstraints.FreezeAll;
			body.mass=100000;	
		}
	}
	void OnTriggerExit(Collider col){
		if(col.gameObject.tag=="Car"){
			body.constraints=RigidbodyConstraints.None;
			body.mass=1;
			if(parentMove != null)
				parentMove.enabled = true;
		}
	}
}
