/*
 * Switches on the assigned Animator when a collider tagged "Car" enters this trigger.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {

	public Animator trigger;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Car") {
			trigger.enabled = true;
		}
	}
}
