/*
 * Trigger zone that latches onto the first car-tagged collider entering it and, while that car
 * stays inside, records which blinker it has on. The first entry ever shows a one-time
 * notification and saves that the tutorial ran.
 */
using UnityEngine;

public class BlinkerReward : MonoBehaviour {


	[HideInInspector]
	public VehicleControl myCar;
	public bool rightBlinkerStarted;
	public bool leftBlinkerStarted;
	public bool isActive;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}


	public static bool blinkerTutorialComplete
	{
		get { return PlayerPrefsX.GetBool("blinkerTutorialComplete", false); }
		set { PlayerPrefsX.SetBool("blinkerTutorialComplete", value); PlayerPrefs.Save(); } 
	}

	void OnTriggerEnter(Collider col)
	{
		if(myCar == null && col.gameObject.tag == "Car")
		{
			if(!blinkerTutorialComplete)
			{
				if (UIManager.ui != null)
				{
					UIManager.ui.ShowBlinkersNotification();
				}
				blinkerTutorialComplete = true;
			}
		
			myCar = col.transform.parent.parent.GetComponent<VehicleControl>();
			isActive = true;
		}
	}
	
	void OnTriggerStay(Collider col)
	{
		if(col.gameObject.tag == "Car" && myCar != null)
		{			
			// Left wins if both are on; with neither on, the flags keep their previous values.
			if(myCar.isLeftBlinkerOn)
			{
				leftBlinkerStarted = true;
				rightBlinkerStarted = false;
			}
			else if(myCar.isRightBlinkerOn)
			{
				leftBlinkerStarted = false;
				rightBlinkerStarted = true;
			}
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == "Car")
		{
			myCar = null;	
			isActive = false;
		}
	}
}
