using UnityEngine;

/// <summary>
/// The player car's turn indicators: which side is on, and its lights.
/// </summary>
public class VehicleControl : MonoBehaviour
{
	public bool isLeftBlinkerOn;
	public bool isRightBlinkerOn;
	// A car model may have no indicator lights.
	public GameObject leftBlinkerLights;
	public GameObject rightBlinkerLights;

	public void StartLeftBlinker(bool on)
	{
		isLeftBlinkerOn = on;
		if (leftBlinkerLights != null)
		{
			leftBlinkerLights.SetActive(on);
		}
	}

	public void StartRightBlinker(bool on)
	{
		isRightBlinkerOn = on;
		if (rightBlinkerLights != null)
		{
			rightBlinkerLights.SetActive(on);
		}
	}
}
