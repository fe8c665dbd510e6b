/*
 * Tests one parking spot or checkpoint against the player's car. Trigger contacts from "Player"
 * colliders raise or lower checks, and each new contact starts fullParked. fullParked applies the
 * rule for the current mode and the spot's flags, such as four contacts, facing backward, or a
 * slow end spot. On success it calls GameManager.Parked, switches the camera back and animates the
 * camera button. Branches that need the car to stay put poll every 0.1 seconds while their
 * condition holds and stop once it fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainParker : MonoBehaviour
{

    private int checkpoints;
    public int checks;
    public int cargoChecks;
    /// <summary>
    /// The spot reports only while this is true, and a successful park clears it, so a
    /// non-checkpoint spot reports once while it stays false.
    /// </summary>
    public bool noVelo;
    public int notificationTimer = 5;
    public int myParkingNumber;
    public string notificationText;
    public bool CheckDirection, checkDirection2, checkDirection3;
    public bool reverseDirection;
    public bool canToggleCam;
    bool hasToggledCam;
    public int minAngle, maxAngle;
    public GameObject cameraBtn;
    /// <summary>
    /// Marks a pass-through checkpoint instead of a parking spot; its "CheckPoint" child turns to
    /// face the camera in Update.
    /// </summary>
    public bool _checkpoint;
    public bool isEndSpot;
    public bool showReversePointer;
    public GameObject tickMark;
    public GameObject reversePoint;
    private GameManager gm;
    public GameObject myCheckPoint;
    public GameObject refrence_for_compass;
    public bool hadBlinkAnimation;
    /// <summary>
    /// Makes sure each spot forces the normal camera no more than once.
    /// </summary>
    bool changedCam;
    private void Start()
    {
        if (GameObject.Find("Game Manager"))
        {
            gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
        }
        else
        {
            Debug.LogError("Main Parker cannot find the Game Manager.");
        }
    }
    void ShowRevMark()
    {
        if (showReversePointer && reversePoint != null)
        {
        }
    }
    /// <summary>
    /// Runs before Start, so an inspector-set cameraBtn is recorded here before Update can swap it.
    /// </summary>
    private void Awake()
    {
        if (cameraBtn != null)
        {
            hadBlinkAnimation = true;
        }
        // transform.Find looks only at direct children named exactly "CheckPoint".
        if (transform.Find("CheckPoint") != null)
        {
            myCheckPoint = transform.Find("CheckPoint").gameObject;
        }
        if (_checkpoint && myCheckPoint != null)
        {
            myCheckPoint.GetComponent<Animator>().enabled = false;
        }
    }
    // Each of the spot's colliders that the car's "Player" collider touches is one contact point;
    // every new contact checks the park rules again.
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            checks++;
            StartCoroutine(fullParked());
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            checks--;
        }
    }
    Transform target;
    /// <summary>
    /// Every contact starts its own copy, so several polling loops can run at once, each ending
    /// when its branch condition stops holding.
    /// </summary>
    public IEnumerator fullParked()
    {
        if (reverseDirection)
        {
            // The dot product of two unit forward vectors is the cosine of the angle between them.
            float dirValue = Vector3.Dot(GameManager.gameManager.myCarRigidbody.transform.forward, transform.forward);
            // Below -0.8 the car faces within about 37 degrees of opposite the spot: at 30 degrees
            // off the value is about -0.87 and passes, at 40 degrees off it is about -0.77 and
            // fails. This branch ignores the game mode.
            if ((dirValue < -0.8f) && checks == 4 && !_checkpoint)
            {
                // IsNextSpot keeps spots in order; a spot reached early keeps polling without
                // reporting.
                if (noVelo && gm.IsNextSpot(myParkingNumber))
                {
                    gm.notificationTime = notificationTimer;
                    gm.Parked(myParkingNumber, notificationText, false);
                    // Here the camera switches at once; the other branches wait a second through
                    // Invoke.
                    if (canToggleCam)
                    {
                        UIManager.ui.NormalCam();
                        canToggleCam = false;
                    }
                    UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
                    if (cameraBtn != null)
                    {
                        print("forced back cam from here");
                        if (!changedCam)
                        {
                            Camera.main.GetComponent<CarCameras>().NormalCam();
                            changedCam = true;
                        }
                        // The Animator is enabled first because Play does nothing on a disabled
                        // Animator. The message lets CamAutoStop, if the button has it, end the
                        // clip after five seconds.
                        cameraBtn.GetComponent<Animator>().enabled = true;
                        cameraBtn.GetComponent<Animator>().Play("reverse cam anim");
                        cameraBtn.SendMessage("StartIenumeratoe");
                    }

                    noVelo = false;
                }
                // Polling continues only while the car still faces backward with four contacts;
                // otherwise the coroutine ends without starting again.
                yield return new WaitForSeconds(.1f);
                StartCoroutine(fullParked());

            }
        }
        else if (checks == 4 && !_checkpoint && RALVENIXGameConstants.GameMode== "License")
        {
            // License mode needs all four contacts, as in the reverse branch, but does not check
            // heading.
            if (noVelo && gm.IsNextSpot(myParkingNumber))
            {
                gm.notificationTime = notificationTimer;
                gm.Parked(myParkingNumber, notificationText, false);
                
                if (canToggleCam)
                {
                    canToggleCam = false;

                    // The delay lets the park report come before the camera change.
                    Invoke("ToggleCam", 1);
                }
                if (cameraBtn != null)
                {
                    print("forced back cam from here");
                    if (!changedCam)
                    {
                        Camera.main.GetComponent<CarCameras>().NormalCam();
                        changedCam = true;
                    }
                    cameraBtn.GetComponent<Animator>().enabled = true;
                    cameraBtn.GetComponent<Animator>().Play("reverse cam anim");
                    cameraBtn.SendMessage("StartIenumeratoe");
                }
                noVelo = false;
            }
            yield return new WaitForSeconds(.1f);
            StartCoroutine(fullParked());
        }
        else if (checks >= 1 && !_checkpoint && RALVENIXGameConstants.GameMode == "Academy")
        {
            // Academy mode accepts a single contact instead of four.
            if (noVelo && gm.IsNextSpot(myParkingNumber))
            {
                gm.notificationTime = notificationTimer;
                gm.Parked(myParkingNumber, notificationText, false);
                UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
                if (canToggleCam)
                {
                    canToggleCam = false;
                    Invoke("ToggleCam", 1);
                }
                if (cameraBtn != null)
                {
                    print("forced back cam from here");
                    if (!changedCam)
                    {
                        Camera.main.GetComponent<CarCameras>().NormalCam();
                        changedCam = true;
                    }
                    cameraBtn.GetComponent<Animator>().enabled = true;
                    cameraBtn.GetComponent<Animator>().Play("reverse cam anim");
                    cameraBtn.SendMessage("StartIenumeratoe");
                }
                noVelo = false;
            }
            yield return new WaitForSeconds(.1f);
            StartCoroutine(fullParked());
        }
        else if (_checkpoint && checks == 1 && RALVENIXGameConstants.GameMode != "Academy")
        {
            // A checkpoint counts only while exactly one contact touches it.
            if (isEndSpot)
            {
                // The end spot waits for the car to be nearly still, under 0.4 units per second.
                // No one-shot flag is set here, so each 0.1-second poll that finds the car this
                // slow calls Parked again.
                if (gm.myCarRigidbody.velocity.magnitude < 0.4f)
                {
                    Debug.Log("touch down");
                    gm.notificationTime = notificationTimer;
                    gm.Parked(myParkingNumber, notificationText, true);
                    if (canToggleCam)
                    {
                        canToggleCam = false;
                        Invoke("ToggleCam", 1);
                    }
                }

                yield return new WaitForSeconds(.1f);
                StartCoroutine(fullParked());


            }
            else if (!isEndSpot)
            {
                // A checkpoint that is not the end reports at once without a speed test, and each
                // entry that leaves checks at 1 reports again.
                if (tickMark != null)
                {
                    tickMark.SetActive(true);
                    tickMark.SendMessage("showTickMark");
                }
                
                if (cameraBtn != null)
                {
                    print("forced back cam from here");
                    if (!changedCam)
                    {
                        Camera.main.GetComponent<CarCameras>().NormalCam();
                        changedCam = true;
                    }
                    // This clip plays without enabling the Animator first, unlike the parking
                    // branches.
                    cameraBtn.GetComponent<Animator>().Play("pingpong2");
                    cameraBtn.SendMessage("StartIenumeratoe");
                }
                gm.notificationTime = notificationTimer;
                gm.Parked(myParkingNumber, notificationText, true);
                if (canToggleCam)
                {
                    canToggleCam = false;
                    Invoke("ToggleCam", 1);
                }
                
                // No further polling for pass-through checkpoints.
                yield return null;
            }
        }else if (_checkpoint && checks == 1 && RALVENIXGameConstants.GameMode == "Academy")
        {
            // Same as the branch above, but Academy checkpoints never toggle the camera.
            if (isEndSpot)
            {
                if (gm.myCarRigidbody.velocity.magnitude < 0.4f)
                {
                    Debug.Log("touch down");
                    gm.notificationTime = notificationTimer;
                    gm.Parked(myParkingNumber, notificationText, true);
                }

                yield return new WaitForSeconds(.1f);
                StartCoroutine(fullParked());
            }
            else if (!isEndSpot)
            {
                if (tickMark != null)
                {
                    tickMark.SetActive(true);
                    tickMark.SendMessage("showTickMark");
                }
                
                if (cameraBtn != null)
                {
                    print("forced back cam from here");
                    if (!changedCam)
                    {
                        Camera.main.GetComponent<CarCameras>().NormalCam();
                        changedCam = true;
                    }
                    cameraBtn.GetComponent<Animator>().Play("pingpong2");
                    cameraBtn.SendMessage("StartIenumeratoe");
                }
                gm.notificationTime = notificationTimer;
                gm.Parked(myParkingNumber, notificationText, true);
                yield return null;
            }
        }
    }
    /// <summary>
    /// Win path for a spot with one collider. The speed test is the same as for end checkpoints,
    /// but the camera button part runs at any speed.
    /// </summary>
    public void SingleColliderPark()
    {
        if (gm.myCarRigidbody.velocity.magnitude < 0.4f)
        {
            UnityEngine.MonoBehaviour.print("wwin");
            UIManager.ui.HideGoodText();
            GameData.levelWon = true;
            GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMEWIN;
            GameManager.levelEnd = true;

            // SceneManager.LoadScene finishes on the next frame, so the lines after it still run
            // in this one.
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameOver");
            Debug.Log("touch down");
            gm.notificationTime = notificationTimer;
            gm.Parked(myParkingNumber, notificationText, true);
            if (canToggleCam)
            {
                canToggleCam = false;
                Invoke("ToggleCam", 1);
            }
        }

        if (cameraBtn != null)
        {
            print("forced back cam from here");
            if (!changedCam)
            {
                Camera.main.GetComponent<CarCameras>().NormalCam();
                changedCam = true;
            }
            cameraBtn.GetComponent<Animator>().enabled = true;
            cameraBtn.GetComponent<Animator>().Play("reverse cam anim");
            cameraBtn.SendMessage("StartIenumeratoe");
        }
    }
    IEnumerator stopanim()
    {
        yield return new WaitForSeconds(5f);
        cameraBtn.GetComponent<Animator>().StopPlayback();
    }
    public void AIwin()
    {

    }
    private void Update()
    {
        // Searches the scene each frame until it finds a car controller.
        if (target == null)
        {
            target = FindObjectOfType<RCC_CarControllerV3>().transform;
        }
        // Turns the checkpoint marker toward the camera on the horizontal plane only, starting
        // from this spot's rotation.
        if (_checkpoint)
        {
            Vector3 lookat = Camera.main.transform.position;
            lookat.y = transform.position.y;
            Quaternion targetRotation = Quaternion.LookRotation(lookat - transform.position);
            // 500 * deltaTime goes above 1 for any frame longer than 2 ms, and Slerp clamps it, so
            // the marker in effect snaps to face the camera.
            myCheckPoint.transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 500 * Time.deltaTime);
        }
        // If the assigned button is later missing, Unity's null check passes and UIManager's
        // second camera button takes its place.
        if (hadBlinkAnimation && cameraBtn == null && UIManager.ui != null)
        {
            cameraBtn = UIManager.ui.camButton2.gameObject;
        }

        // Only logs the heading value each frame, for reverse spots.
        if (reverseDirection)
        {
            float dirValue = Vector3.Dot(GameManager.gameManager.myCarRigidbody.transform.forward, transform.forward);
            Debug.Log("Park " + dirValue);
        }
    }
    /// <summary>
    /// Called by Invoke one second after a park.
    /// </summary>
    private void ToggleCam()
    {
        UIManager.ui.NormalCam();
    }

    public void checkCargoCount()
    {

    }

}
