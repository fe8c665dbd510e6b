using UnityEngine;

/// <summary>
/// The cars placed in the level. The first one's place is where a car that fell into the water is
/// put back (Ocean).
/// </summary>
public class AllCarsContainer : MonoBehaviour
{
	public static AllCarsContainer instance;

	public GameObject[] allCars;

	void Awake()
	{
		instance = this;
	}
}
