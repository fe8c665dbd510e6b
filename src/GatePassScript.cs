/*
 * Drives a barrier animation on exitpass when a collider tagged Car passes this trigger.
 * isEntryStopper chooses between the entry and exit set of clips. An autoOpen gate opens on enter
 * and goes back to idle on exit, each time a car passes. A gate that is not autoOpen opens once
 * and then destroys this trigger object.
 */
using UnityEngine;

public class GatePassScript : MonoBehaviour {
    public GameObject exitpass;
    public bool autoOpen;
    public bool isEntryStopper;

	// Use this for initialization
	void Start () {
		// Starts the barrier in the idle clip that matches its type.
		if(!isEntryStopper)
        exitpass.GetComponent<Animator>().Play("idel");
        else
            exitpass.GetComponent<Animator>().Play("idel2");

    }
	

    void OnTriggerEnter(Collider obj)
    {
        // Both branches play the same opening clip; they differ only in what follows it.
        if (autoOpen)
        {
            if (obj.gameObject.tag == "Car")
            {
                if (!isEntryStopper)
                    exitpass.GetComponent<Animator>().Play("Exit_Stoper_Animation");
                else
                    exitpass.GetComponent<Animator>().Play("Entry_Stoper_Animation");
            }
        }
        else
        {
            if (obj.gameObject.tag == "Car")
            {
                if (!isEntryStopper)
                    exitpass.GetComponent<Animator>().Play("Exit_Stoper_Animation");
                else
                    exitpass.GetComponent<Animator>().Play("Entry_Stoper_Animation");
                // Removing this trigger makes the opening one-shot, and OnTriggerExit never gets
                // to put the barrier back to idle.
                Destroy(this.gameObject);
            }
        }
    }
    /// <summary>
    /// Only autoOpen gates close again; this is the matching half of the opening in OnTriggerEnter.
    /// </summary>
    void OnTriggerExit(Collider obj)
    {
        if (autoOpen)
        {
            if (obj.gameObject.tag == "Car")
            {
                if (!isEntryStopper)
                    exitpass.GetComponent<Animator>().Play("idel");
                else
                    exitpass.GetComponent<Animator>().Play("idel2");
            }
        }
    }
}
