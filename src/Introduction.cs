using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Introduction : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(2f);
        // Shows the intro for two seconds, then opens the Chapters scene.
        Application.LoadLevel("Chapters");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
