/*
 * Halts an object moved by minimalMove while a collider tagged Car is inside its trigger and
 * restarts it at speed 5 one second after the car leaves. stopRotation is static, so it is one
 * flag for all instances. Any instance that stops sets it, and the first restart or Start clears
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SWS
{
	public class AiBehave : MonoBehaviour
	{

		private minimalMove _move;
		public static bool stopRotation=false;
		public bool fixedRotation;
		void Start()
		{
			_move = gameObject.GetComponent<minimalMove>();
			stopRotation = false;
		}

		
		// Update is called once per frame
		void Update()
		{
			if (fixedRotation)
			{
				// Keeps pitch and heading and clears the roll.
				transform.localRotation = Quaternion.Euler(
							new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0));
			}
		}
		void OnTriggerEnter(Collider obj)
		{
			if (obj.gameObject.tag == "Car")
			{
				// Cancels a pending restart, so a car that comes back within the second keeps the
				// object stopped.
				StopCoroutine("startcar");
				stopRotation = true;
                _move.ChangeSpeed(0);
			}
		}
		void OnTriggerExit(Collider obj)
		{
			if (obj.gameObject.tag == "Car")
			{
				StartCoroutine("startcar");
			}
		}

		IEnumerator startcar()
		{
			yield return new WaitForSeconds(1f);
			stopRotation = false;
			_move.ChangeSpeed(5);
			StopCoroutine("startcar");
		}
	}
}
