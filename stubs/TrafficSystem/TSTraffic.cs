// Stand-in for the TS traffic system (TSTrafficAI, TSSimpleCar_Wheel; Unity asset): plain components, no traffic simulation.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
	public delegate void OnUpdateAIDelegate(float steering, float brake, float throttle, bool isUpSideDown);
	public delegate void UpdateCarSpeedDelegate(out float carSpeed);

	public OnUpdateAIDelegate OnUpdateAI;
	public UpdateCarSpeedDelegate UpdateCarSpeed;
}

public class TSSimpleCar_Wheel : MonoBehaviour
{
	public float compression;
	public float AntiRollBarForce;
}
