/*
 * Puts a gate into an open or closed animation at start, chosen by atStartOpen and isRight.
 * toggleGate plays the state opposite to the starting one.
 */
using UnityEngine;

public class Gateentry : MonoBehaviour {

	Animator gateanim;
	public bool atStartOpen;
	public bool isRight;

	void Start()
	{

		gateanim = gameObject.GetComponent<Animator> ();
		if (atStartOpen) {
			if (isRight) {
				gateanim.Play ("openright");
			} else {
				gateanim.Play ("openleft");
			}
		}
		else
			{
			if (isRight) {
				gateanim.Play ("close");
			} else {
				gateanim.Play ("closeleft");
			}
		}
	}
	/// <summary>
	/// atStartOpen is never changed, so a repeated call replays the same clip instead of switching
	/// back and forth.
	/// </summary>
	public void toggleGate(){
		if (atStartOpen) {
			if (isRight) {
				gateanim.Play ("close");
			} else {
				gateanim.Play ("closeleft");
			}
		}
		else
		{
			if (isRight) {
				gateanim.Play ("openright");
			} else {
				gateanim.Play ("openleft");
			}
		}
	}
}
