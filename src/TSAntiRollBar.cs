/*
 * Each physics step sets opposite anti-roll forces on two wheels: their compression difference
 * times coefficient.
 */
using UnityEngine;


public class TSAntiRollBar : MonoBehaviour {

	public TSSimpleCar_Wheel wheel1;
	public TSSimpleCar_Wheel wheel2;
	public float coefficient=6000f;
	void FixedUpdate () {
		

		float difference= (wheel1.compression- wheel2.compression)*coefficient;
		
		wheel1.AntiRollBarForce=difference;
		wheel2.AntiRollBarForce= -difference;
	}
}
