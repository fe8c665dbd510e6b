using UnityEngine;

/// <summary>
/// One stunt check under a PerfectStunt: the player driving through it counts it as done, once.
/// </summary>
public class Stunt : MonoBehaviour
{
	bool done;

	void OnTriggerEnter(Collider col)
	{
		if (!done && col.tag == "Player")
		{
			done = true;
			GetComponentInParent<PerfectStunt>().totalStuntsChecked++;
		}
	}
}
