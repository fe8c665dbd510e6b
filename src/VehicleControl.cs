using UnityEngine;

/// <summary>
/// The player car's turn indicators: which side is on.
/// </summary>
public class VehicleControl : MonoBehaviour
{
	public bool isLeftBlinkerOn;
	public bool isRightBlinkerOn;

	public void StartLeftBlinker(bool on)
	{
		isLeftBlinkerOn = on;
	}

	public void StartRightBlinker(bool on)
	{
		isRightBlinkerOn = on;
	}
}
