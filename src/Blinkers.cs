/*
 * UI blinker button that toggles one side's indicator on the player's car and turns the paired
 * opposite button off. Turning on lights its child, stops the other side and schedules StopBlinker
 * after 8 seconds; tapping again while lit turns it off and cancels that timer. Both paths reach
 * the car through GameManager's current car, driving VehicleControl and Cars together.
 */
using UnityEngine;

public class Blinkers : MonoBehaviour {

	public enum BlinkerType
	{
		Left,Right
	}
	public BlinkerType myType;
	
	[HideInInspector]
	public bool blinkerOn;
	
	public Blinkers otherBlinker;
	public GameObject myChild;

	// Use this for initialization
	void Start () {
	
	}
	
	public void StartBlinker()
	{
		GAHelper.LogEvent("Indicators","Tapped");
		VehicleControl car = GameManager.gameManager.myCar.GetComponent<VehicleControl>();
		print(car.name);
		Cars carsScript = GameManager.gameManager.myCar.GetComponent<Cars>();
		if(!myChild.activeSelf)
		{
			myChild.SetActive(true);
			otherBlinker.StopBlinker();
			otherBlinker.blinkerOn = false;
			blinkerOn = false;
			Invoke("StopBlinker", 8.0f);
			if(myType == BlinkerType.Right)
			{

				car.StartRightBlinker(true);
				carsScript.StartBlinker();
			}
			else if(myType == BlinkerType.Left)
			{
				car.StartLeftBlinker(true);
				carsScript.StartBlinker();
			}
			print("Blinker On if");
		}
		else
		{
			print("Blinker On else");
			myChild.SetActive(false);
			CancelInvoke("StopBlinker");
			carsScript.StopBlinker();
			blinkerOn = true;
			if(myType == BlinkerType.Right)
			{
				car.StartRightBlinker(false);
			}
			else if(myType == BlinkerType.Left)
			{
				car.StartLeftBlinker(false);
			}
		}		
	}
	
	public void StopBlinker()
	{
		CancelInvoke("StopBlinker");
		VehicleControl car = GameManager.gameManager.myCar.GetComponent<VehicleControl>();
		// Hides child 0, while StartBlinker's on/off test reads myChild.activeSelf, so the two
		// must be the same object for the toggle to stay in step.
		transform.GetChild(0).gameObject.SetActive(false);
		Cars carsScript = GameManager.gameManager.myCar.GetComponent<Cars>();
		if(myType == BlinkerType.Right)
		{
			carsScript.StopBlinker();
			car.StartRightBlinker(false);
		}
		else if(myType == BlinkerType.Left)
		{
			carsScript.StopBlinker();
			car.StartLeftBlinker(false);
		}
	}

	void UpdateBlinker()
	{

	}
}
