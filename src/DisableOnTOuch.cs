/*
 * Hides this object's mesh, but keeps its collider, once a collider tagged Car enters its trigger.
 */
using UnityEngine;

public class DisableOnTOuch : MonoBehaviour
{
    void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "Car")
        {
            gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
