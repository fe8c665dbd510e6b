/*
 * Moves the main camera's CarCameras framing between a normal setting and a close "duck" setting
 * while this trigger overlaps colliders tagged Obstacle. Enter and exit start small coroutines
 * that step height, pitch and distance toward their targets. StopEasing runs before each new
 * framing so that two coroutines never push the same value in opposite directions. The obstructors
 * count makes sure the normal framing comes back only after the last obstacle has left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraDuck : MonoBehaviour
{
    private CarCameras cam;
    /// <summary>
    /// Number of Obstacle colliders currently inside the trigger; it never goes below zero.
    /// </summary>
    private int obstructors;
    private float duckDistance;
    private float duckHeight;
    private float duckPitch;

    private float normDistance;
    private float normHeight;
    private float normPitch;

    /// <summary>
    /// Blocks a second duck for 1.5 seconds after one starts, but obstacles are still counted
    /// during that time.
    /// </summary>
    private bool canChangeCam = true;

    // The running easings, so that a new framing can stop the old one first.
    private Coroutine distanceEase, heightEase, pitchEase;

    public void Start()
    {
        // Needs a main camera that has a CarCameras component; every easing below writes to this
        // reference.
        cam = Camera.main.GetComponent<CarCameras>();
        normDistance = 13.33f;
        normHeight = 6.5f;
        normPitch = -4.93f;

        duckDistance = 6f;
        duckHeight = 2.5f;
        duckPitch = -1f;
        StartCoroutine(OnStart());
    }

    IEnumerator OnStart()
    {
        // After the short wait, the easing starts from whatever framing the camera holds at that
        // moment.
        yield return new WaitForSeconds(0.05f);
        StopEasing();
        distanceEase = StartCoroutine(LerpDistance(cam.distance, normDistance));
        heightEase = StartCoroutine(LerpHeight(cam.height, normHeight));
        pitchEase = StartCoroutine(LerpPitch(cam.pitchAngle, normPitch));
    }

    /// <summary>
    /// On first activation this runs together with Start; the second easing to the normal framing
    /// stops the first.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(OnStart());
    }

    /// <summary>
    /// Unity runs this message as a coroutine, which allows the cooldown wait inside it.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Obstacle")
        {
            obstructors++;

            if (canChangeCam)
            {
                canChangeCam = false;
                // Distance jumps at once, and only height and pitch ease; StopEasing also halts
                // any running distance ease so it can't overwrite this value.
                cam.distance = duckDistance;
                StopEasing();
                heightEase = StartCoroutine(LerpHeight(cam.height, duckHeight));
                pitchEase = StartCoroutine(LerpPitch(cam.pitchAngle, duckPitch));
                yield return new WaitForSeconds(1.5f);
                canChangeCam = true;
            }
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Obstacle")
        {
            // Exits without a matching enter, such as for an obstacle that was already inside on
            // activation, can't drive the count negative.
            if (obstructors > 0) obstructors--;

            // The normal framing comes back only once the count reaches zero. With two overlapping
            // obstacles, leaving the first keeps the duck.
            if (obstructors < 1)
            {
                cam.distance = normDistance;
                StopEasing();
                heightEase = StartCoroutine(LerpHeight(cam.height, normHeight));
                pitchEase = StartCoroutine(LerpPitch(cam.pitchAngle, normPitch));
            }
        }
    }

    void StopEasing()
    {
        if (distanceEase != null) StopCoroutine(distanceEase);
        if (heightEase != null) StopCoroutine(heightEase);
        if (pitchEase != null) StopCoroutine(pitchEase);
    }

    /// <summary>
    /// Moves a tenth of the gap every 0.025 seconds, so about ten steps, or a quarter second.
    /// Example: height 6.5 to 2.5 steps 0.4 each time. The loop ends on the first value at or past
    /// the target, so float rounding can leave it slightly beyond. Equal from and to do nothing.
    /// </summary>
    public IEnumerator LerpHeight(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        // The loops test the live cam.height, not from, so a value already changed by other code
        // shortens or lengthens the run.
        float step = difference / 10f;

        if (to > from)
        {
            while (cam.height < to)
            {
                cam.height += step;
                yield return new WaitForSeconds(0.025f);
            }
        }
        else if (to < from)
        {
            while (cam.height > to)
            {
                cam.height -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }
    public IEnumerator LerpDistance(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10f;

        if (to > from)
        {
            while (cam.distance < to)
            {
                cam.distance += step;
                yield return new WaitForSeconds(0.025f);
            }
        }
        else if (to < from)
        {
            while (cam.distance > to)
            {
                cam.distance -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }

    public IEnumerator LerpPitch(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10f;

        if (to > from)
        {
            while (cam.pitchAngle < to)
            {
                cam.pitchAngle += step;
                yield return new WaitForSeconds(0.025f);
            }
        }
        else if (to < from)
        {
            while (cam.pitchAngle > to)
            {
                cam.pitchAngle -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }
}
