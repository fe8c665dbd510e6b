using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisplayPointer : MonoBehaviour {
    public GameObject pointingArrows;
    Transform target;
    bool lookat;
	// Use this for initialization
	void Start () {
        pointingArrows.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (target != null && lookat)
        {
            transform.LookAt(target.transform.position);
        }
	}
    /// <summary>
    /// Points at the object for 5 seconds, then hides the arrows; a new call stops the earlier
    /// timer and starts the 5 seconds again.
    /// </summary>
    public void EnablePointer(Transform obj)
    {
        pointingArrows.SetActive(true);
        target = obj;
        StopCoroutine("directToward");
        StartCoroutine("directToward");
    }
    IEnumerator directToward()
    {
        lookat = true;
        yield return new WaitForSeconds(5f);
        lookat = false;
        pointingArrows.SetActive(false);
    }
}
