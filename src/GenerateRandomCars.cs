/*
 * Replaces the placeholder car with a random car prefab from ParkedCarsContainer. The new car is
 * parented under this object with zero local position and rotation.
 */
using UnityEngine;

public class GenerateRandomCars : MonoBehaviour
{
    public GameObject myCar;
    // Use this for initialization
    void Start()
    {
        // Swaps only when a placeholder is assigned. Objects with no car stay empty.
        if (myCar != null)
        {
            Destroy(myCar);
            // The int Random.Range excludes the upper bound, so every index from 0 to Length − 1
            // can come up.
            myCar = Instantiate(ParkedCarsContainer.instance.allCars[Random.Range(0, ParkedCarsContainer.instance.allCars.Length)], Vector3.zero, Quaternion.Euler(Vector3.zero));
            myCar.transform.parent = this.transform;
            myCar.transform.localPosition = Vector3.zero;
            myCar.transform.localEulerAngles = Vector3.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
