/*
 * Turns off the camera's follow updates while this trigger touches a "wall" collider, but only
 * after the chase has started. Any code can call Invoke on the static startChaserEvent to start
 * the chase. Once it does, a four-second delay passes before walls take effect.
 */
using UnityEngine;
using UnityEngine.Events;

public class Chaser : MonoBehaviour {
    private CarCameras cam;
    public static UnityEvent startChaserEvent = new UnityEvent();
    private bool startTrigger;


    // Use this for initialization
    void Start () {
        cam = FindObjectOfType<CarCameras>();
        // The event is static and outlives the scene, so OnDestroy takes this listener off again.
        startChaserEvent.AddListener(StartChase);
    }

    private void OnDestroy()
    {
        startChaserEvent.RemoveListener(StartChase);
    }

    private void StartChase()
    {
        // Walls met during the first four seconds after the event leave the camera alone.
        Invoke("StartTrigger", 4);
    }

    private void StartTrigger()
    {
        startTrigger = true;
    }
    void OnTriggerEnter(Collider obj)
    {
        Debug.Log("Collider "+obj.name);
        // Before startTrigger is set, wall contacts are only logged.
        if (obj.gameObject.tag == "wall" && startTrigger)
        {
            Debug.Log("CarCamera - Stop update");
            if (cam != null)
            {
                cam.stopCameraUpdate = true;
            }
            // Only logs when the car is still moving forward along world Z.
            if (GameManager.gameManager.myCarRigidbody.velocity.z > 0f)
            {
                Debug.Log("Stop Camera 4 "+ GameManager.gameManager.myCarRigidbody.velocity);
            }
        }
    }
    /// <summary>
    /// Only logs, with the same chase and forward-speed conditions as the enter handler.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "wall" && startTrigger)
        {
            if (GameManager.gameManager.myCarRigidbody.velocity.z > 0f)
            {
                Debug.Log("Stop Camera 5" + other.name +" "+ this.gameObject.name);
            }
        }
    }
    void OnTriggerExit(Collider obj)
    {
        if (obj.gameObject.tag == "wall")
        {
            Debug.Log("CarCamera - Start update");
            // Exit turns camera updates back on for any wall, even one touched before the chase
            // started.
            cam.stopCameraUpdate = false;
            Debug.Log("Stop Camera 6" );
        }
    }
}
