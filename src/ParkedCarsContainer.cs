using UnityEngine;

/// <summary>
/// The car prefabs that GenerateRandomCars picks from to fill parking places.
/// </summary>
public class ParkedCarsContainer : MonoBehaviour
{
	public static ParkedCarsContainer instance;

	public GameObject[] allCars;

	void Awake()
	{
		instance = this;
	}
}
