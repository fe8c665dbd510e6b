/*
 * Shows one car at a time at this object's position and rotation. The car is a copy of the allCars
 * prefab at index counter. NextCar and PreviousCar move the index by one, destroy the shown copy
 * and create the new one. Awake publishes the instance through the static garage field so other
 * code can call these methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageManager : MonoBehaviour
{
    public static GarageManager garage = null;
    public GameObject[] allCars;
    Cars[] allCarsScript;
    Cars currentCar;
    /// <summary>
    /// Starts at 0, so Start shows the first prefab.
    /// </summary>
    int counter;
    private void Awake()
    {
        garage = this;
    }
    // Use this for initialization
    void Start()
    {
        allCarsScript = new Cars[allCars.Length];
        for (int i = 0; i < allCars.Length; i++)
        {
            allCarsScript[i] = allCars[i].GetComponent<Cars>();
        }

        // Creates a copy rather than using the prefab. SetActive(true) makes it visible even if
        // the prefab is stored inactive.
        GameObject car = Instantiate(allCars[counter], transform.position, transform.rotation);
        currentCar = car.GetComponent<Cars>();
        car.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void NextCar()
    {
        // Stops at the last car instead of wrapping. With 3 cars and counter 2, NextCar does
        // nothing.
        if (counter < allCars.Length - 1)
        {
            counter++;
            Destroy(currentCar.gameObject);
            GameObject car = Instantiate(allCars[counter], transform.position, transform.rotation);
            currentCar = car.GetComponent<Cars>();
            car.SetActive(true);
        }
    }
    public void PreviousCar()
    {
        // Likewise stops at the first car, so counter never goes below 0.
        if (counter > 0)
        {
            counter--;
            Destroy(currentCar.gameObject);
            GameObject car = Instantiate(allCars[counter], transform.position, transform.rotation);
            currentCar = car.GetComponent<Cars>();
            car.SetActive(true);
        }
    }
}
