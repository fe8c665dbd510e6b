/*
 * Handles the player car falling into water: it stops the car, pins it in place for four seconds
 * and then puts it back or ends the mission. The trigger sets resetingCar; Update then clears
 * angular velocity and freezes X/Z movement each frame until the Invoke-scheduled StopReseting
 * releases the constraints and re-enables the RCC canvas.
 */
using UnityEngine;

public class Ocean : MonoBehaviour {

    bool resetingCar;
    Rigidbody carRigid;
	// Use this for initialization
	void Start ()
    {
        
	}

    void Update()
    {
        if (resetingCar && carRigid != null)
        {
            
            // Repeated every frame because only X/Z position is frozen, so rotation could
            // otherwise build up again.
            carRigid.angularVelocity = Vector3.zero;
            carRigid.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            // Takes the Rigidbody from GameManager's car rather than from the collider that
            // entered.
            carRigid = GameManager.gameManager.myCar.GetComponent<Rigidbody>();

            carRigid.velocity = Vector3.zero;
            carRigid.angularVelocity = Vector3.zero;

            resetingCar = true;

            if (FindObjectOfType<LevelManager>() != null)
            {
                print("ocean 1");

                Invoke("StopReseting", 4);

                // In a level with a LevelManager, a won level puts the car at the first container
                // car's transform. A lost level shows the mission-failed screen and leaves the car
                // where it is.
                if (RALVENIXGameConstants.levelWon)
                {
                    GameManager.gameManager.myCar.transform.position = AllCarsContainer.instance.allCars[0].transform.position;
                    GameManager.gameManager.myCar.transform.rotation = AllCarsContainer.instance.allCars[0].transform.rotation;
                }
                else
                {
                    UIManager.ui.ShowTimer(false);
                    UIManager.ui.ShowRestartButton(false);
                    UIManager.ui.ShowMissionFailedScreen();
                    UIManager.ui.SecondarTimerShow(false);
                }
            }
            else
            {
                print("ocean 2");

                GameManager.gameManager.myCar.transform.position = AllCarsContainer.instance.allCars[0].transform.position;
                GameManager.gameManager.myCar.transform.rotation = AllCarsContainer.instance.allCars[0].transform.rotation;

                // Hides the RCC controls during the countdown; StopReseting turns them back on
                // after the same four seconds.
                UIManager.ui.rccCanvas.GetComponent<Canvas>().enabled = false;
                UIManager.ui.StartCountDown();
                Invoke("StopReseting", 4);
            }
        }
    }

    void StopReseting()
    {
        resetingCar = false;
        UIManager.ui.rccCanvas.GetComponent<Canvas>().enabled = true;
        carRigid.constraints = RigidbodyConstraints.None;
    }
}
