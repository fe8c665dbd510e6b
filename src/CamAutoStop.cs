/*
 * Switches the object's Animator to the "Empty" state five seconds after start. StartIenumeratoe
 * repeats the same five-second wait, and MainParker calls it on its camera button by SendMessage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamAutoStop : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        Invoke("Stop", 5f);
    }

    void Stop()
    {
        CancelInvoke("Stop");
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().Play("Empty");
        }
    }
    public void StartIenumeratoe()
    {
        StartCoroutine("StopAnim");
    }
    IEnumerator StopAnim()
    {
        yield return new WaitForSeconds(5f);
        // Unlike Stop, this needs an Animator on the object.
        GetComponent<Animator>().Play("Empty");
    }
}
