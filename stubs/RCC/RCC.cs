// Stand-in for Realistic Car Controller (RCC_CarControllerV3, RCC_Camera; Unity asset): plain components, no driving simulation.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public float speed;
	public float engineRPM;
	public float maxspeed;
	public float engineTorque;
	public float brakeTorque;
	public float steerAngle;
	public float gasInput;
	public float brakeInput;
	public float steerInput;
	public int currentGear;

	// Stops the car where it is.
	public void DropTheAnchor()
	{
		speed = 0f;
		gasInput = 0f;
	}
}

public class RCC_Camera : MonoBehaviour
{
	public RCC_CarControllerV3 playerCar;

	public void SetPlayerCar(GameObject player)
	{
		playerCar = player.GetComponent<RCC_CarControllerV3>();
	}
}
