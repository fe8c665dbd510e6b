/*
 * Runs the chase camera that follows the player's car, along with its intro clip and view
 * switching. Start maps the stored car name to a vehicle type, sets the lens, and applies the
 * saved view index in GameConstants.camCounter to Cars.currentCamPos and overrideCam. Update takes
 * the first RCC_CarControllerV3 it finds as the target, then calls FollowCam every frame unless
 * overrideCam is set; in that case Cars.ChangeCamera pins the camera to the car's dash or bonnet
 * point. StartCam plays an Animator clip and uses Invoke to run CamReady, EnableHUD and StopCam in
 * turn. BackCam and NormalCam change the view on taps, working through the shared camCounter,
 * overrideCam, isBackCam and yawAngle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarCameras : MonoBehaviour {

    /// <summary>
    /// Steps of RotateCamAround's timed sequence, which goes OTHER, START, TRANSITION, END, then
    /// back to OTHER.
    /// </summary>
    public enum AllStuntStates
    {
        START,
        END,
        TRANSITION,
        OTHER
    }


    public Transform target;

    /// <summary>
    /// Pull-back from the target along the smoothed yaw. FollowCam moves it toward a value for each
    /// vehicle type every frame, so a value set from outside is drawn back.
    /// </summary>
    [HideInInspector]
    public float distance;
    [HideInInspector]
    public float height;
    /// <summary>
    /// Added to the target's yaw. 0 puts the camera behind the car; 180, which NormalCam sets, puts
    /// it in front looking back.
    /// </summary>
    [HideInInspector]
    public float yawAngle;
    /// <summary>
    /// Added to height to give the look-at point. For CAR, 1.3 + (-1.3) = 0, so the camera sits 1.3
    /// up and aims at the target's own height.
    /// </summary>
    [HideInInspector]
    public float pitchAngle;

    /// <summary>
    /// LerpAngle rate for yaw and Lerp rate for height, per second. The MUSCLE and MINI branches
    /// overwrite both every frame.
    /// </summary>
    public float rotationDamping;
    public float heightDamping;

    float oriHeight;
    float oriDistance;
    float oriPitch;
    float currentYawRotationAngle;
    float wantedYawRotationAngle;
    float currentHeight;
    float wantedHeight;
    float resetCam;
    Vector3 newpos;
    Vector3 oldpos;
    [HideInInspector]
    public Transform myTransform;
    Quaternion rotation;
    [HideInInspector]
    public bool isWaiting = true;
    /// <summary>
    /// Seconds from StartCam to StopCam.
    /// </summary>
    public int camAnimationTime = 5;
    public bool isBackCam;
    public enum VehicleTypes
    {
        BUS,SUV1,CAR,MINI,MUSCLE
    }
    public VehicleTypes curVehicleType;
    public bool reverthecam = false;
    [HideInInspector]
    public Rigidbody targetRigidbody;
	/// <summary>
	/// While true, Update skips FollowCam. Cars.ChangeCamera clears it when the car lacks the point
	/// for the chosen view.
	/// </summary>
	public bool overrideCam = false;
	public bool isStuntCam;
    /// <summary>
    /// Added to distance and height in FollowCam. Both are zero unless changed.
    /// </summary>
    float distanceOffset = 0f;
    float heightOffset = 0f;

    GameObject backViewPoint;

    /// <summary>
    /// Passed by Update into FollowCam; true selects the mode where the camera is parented to the
    /// car.
    /// </summary>
    [HideInInspector]
    public bool isStrictFollow;
    /// <summary>
    /// Created in Start and parented under the target in strict mode.
    /// </summary>
    [HideInInspector]
    public GameObject strictFollowPivot;

    Camera cam;

    /// <summary>
    /// Set by CamReady, two seconds after StartCam.
    /// </summary>
    bool isCamReady;

    public bool stopCameraUpdate;

    // Use this for initialization
    void Start()
    {
        // An empty object. FollowCam reparents it under the target and uses its local pose as the
        // camera's goal.
        strictFollowPivot = new GameObject();
        strictFollowPivot.gameObject.name = "pivot";

        cam = Camera.main;

		isCamReady = false;
        yawAngle = 0f;
        // Car names not listed here fall back to CAR.
        if (PlayerPrefs.GetString("CurrentCar") == "monster_bus")
        {
            curVehicleType = VehicleTypes.BUS;
        }
        else if (PlayerPrefs.GetString("CurrentCar") == "ts_suv_003" || PlayerPrefs.GetString("CurrentCar") == "ts_suv_005" || PlayerPrefs.GetString("CurrentCar") == "ts_suv_001")
        {
            curVehicleType = VehicleTypes.SUV1;
        }
        else if (PlayerPrefs.GetString("CurrentCar") == "ts_spt_003" || PlayerPrefs.GetString("CurrentCar") == "ts_cup_001" || PlayerPrefs.GetString("CurrentCar") == "ts_cup_003" ||
            PlayerPrefs.GetString("CurrentCar") == "ts_mus_001" || PlayerPrefs.GetString("CurrentCar") == "ts_mus_002" || PlayerPrefs.GetString("CurrentCar") == "ts_crz_001" ||
            PlayerPrefs.GetString("CurrentCar") == "ts_mus_011" || PlayerPrefs.GetString("CurrentCar") == "ts_mus_007" || PlayerPrefs.GetString("CurrentCar") == "ts_mus_009" ||
            PlayerPrefs.GetString("CurrentCar") == "ts_mus_006" || PlayerPrefs.GetString("CurrentCar") == "ts_mus_008")
        {
            curVehicleType = VehicleTypes.MUSCLE;
        }
        else
        {
            curVehicleType = VehicleTypes.CAR;
        }
      
        // This is the default; a camCounter match below can override it.
        isBackCam = true;
        Camera.main.nearClipPlane = 1f;
        Camera.main.farClipPlane = 2500;
        Camera.main.fieldOfView = 70;
        myTransform = transform;

        if (target != null && target.GetComponent<Rigidbody>() != null)
        {
            targetRigidbody = target.GetComponent<Rigidbody>();
        }
        // View indexes: 0 gives normal with isBackCam true, 1 gives dash with overrideCam, 2 gives
        // bonnet with overrideCam, 3 gives far and 4 gives normal with isBackCam false. Any other
        // value keeps the defaults.
        if (FindObjectOfType<Cars>() != null)
        {
            if (GameConstants.camCounter == 1)
            {
                FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.interior;
				overrideCam = true;
                isBackCam = false;
            }
		else if (GameConstants.camCounter == 2)
		{
			overrideCam = true;
                FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;
		}
            else if (GameConstants.camCounter == 3)
            {
                FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.far;
				overrideCam = false;
                isBackCam = true;
            }
            else if (GameConstants.camCounter == 4)
            {
                FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
                overrideCam = false;
                isBackCam = false;
            }
            else if (GameConstants.camCounter == 0)
            {
                FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
				overrideCam = false;
                isBackCam = true;
            }
        }

        // A marker object with its collider and renderer turned off, so it neither collides nor
        // shows.
        backViewPoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        backViewPoint.name = "backView";

        backViewPoint.GetComponent<SphereCollider>().enabled = false;
        backViewPoint.GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// StartCam schedules CamReady at 2 s and StopCam at camAnimationTime seconds (5 by default).
    /// It then plays "Level_Free" in FreeDrive, or "Level_&lt;chapter&gt;_&lt;level&gt;" when the
    /// mode is "Chapter1" to "Chapter10". For example, Chapter3 at level 2 plays "Level_3_2". If no
    /// chapter matches, the Animator is enabled without a Play call.
    /// </summary>
    public void StartCam()
    {
        Invoke("CamReady", 2f);

        Invoke("StopCam", camAnimationTime);


        if (GetComponent<Animator>() != null)
        {
            if (RALVENIXGameConstants.GameMode == "FreeDrive")
            {
                GetComponent<Animator>().Play("Level_Free");
                GetComponent<Animator>().enabled = true;

            }
            else
            {
                for (int i = 1; i < 11; i++)
                {
                    if (RALVENIXGameConstants.GameMode == "Chapter" + i)
                    {
                        GetComponent<Animator>().Play("Level_" + i + "_" + GameManager.gameManager.thisLevelNumber);
                    }
                }
                GetComponent<Animator>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Turning off the Animator returns the transform to the script. StopCam then enables
    /// HideObjects, shows the controls, and shows the tutorial canvas in Chapter1.
    /// </summary>
    public void StopCam()
    {
        if (GetComponent<Animator>() != null)
        {
			GetComponent<Animator>().enabled = false;
        }
        if (GetComponent<HideObjects>() !=null)
        {
            GetComponent<HideObjects>().enabled = true;
        }
		if (UIController.instance != null) {
			UIController.instance.ShowControls (true);
		}

        for (int i = 1; i < 11; i++)
        {
            if (RALVENIXGameConstants.GameMode == "Chapter1"
                && FindObjectOfType<Tutorial>() != null)
            {
                FindObjectOfType<Tutorial>().GetComponent<Canvas>().enabled = true;
            }

        }
    }

    /// <summary>
    /// Resets the view to behind the car and lowers the far plane from 2500 to 1500. The HUD comes
    /// one second later, which is three seconds after StartCam.
    /// </summary>
    public void CamReady()
    {
        isCamReady = true;
        yawAngle = 0f;
        Invoke("EnableHUD",1f);
        GetComponent<Camera>().farClipPlane = 1500;
    }

    /// <summary>
    /// Fires the HUD show event and flags the camera start on the game manager.
    /// </summary>
    void EnableHUD()
    {
        HUDManager.hudElementsShowEvent();
        GameManager.gameManager.camStart = true;
    }

    Vector3 stuntCamPivot;
    float retainAngle;
    public bool useStuntCam;
    /// <summary>
    /// Uses the int overload of Random.Range, whose upper bound is exclusive. The x and z offsets
    /// are whole numbers from -2 to 7 and y from 5 to 7. Nothing changes when there is no target.
    /// </summary>
    public void StuntCamPivot()
    {
        if (target != null)
        {
            stuntCamPivot = new Vector3(target.transform.position.x + Random.Range(-2, 8), target.transform.position.y + Random.Range(5, 8), target.transform.position.z + Random.Range(-2, 8));
        }        
    }

    /// <summary>
    /// While there is no target, Update searches for a car controller. On the frame it finds one,
    /// it applies the saved view as Start does and returns, so following begins on the next frame.
    /// Index 1 reads Cars from the target; the other indexes use the first Cars found in the scene.
    /// </summary>
    void Update()
    {
        if ((target == null) && FindObjectOfType<RCC_CarControllerV3>() != null)
        {
            target = FindObjectOfType<RCC_CarControllerV3>().transform;
            if (target != null)
            {
                if (GameConstants.camCounter == 1)
                {
                    target.GetComponent<Cars>().currentCamPos = Cars.allCamPos.interior;
					overrideCam = true;
                    isBackCam = false;
                }
		else if (GameConstants.camCounter == 2)
		{
			overrideCam = true;
                    FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;
		}
                else if (GameConstants.camCounter == 3)
                {
                    FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.far;
					overrideCam = false;
                    isBackCam = true;
                }
                else if (GameConstants.camCounter == 4)
                {
                    FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
					overrideCam = false;
                    isBackCam = false;
                }
                else if (GameConstants.camCounter == 0)
                {
                    FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
					overrideCam = false;
                    isBackCam = true;
                }

            }
            return;
        }

        // FollowCam needs a target, so with no car yet the camera stays put. In the dash and bonnet
        // views (overrideCam) Cars.ChangeCamera places the camera instead.
        if (!overrideCam && target != null)
        {
            FollowCam(isStrictFollow);
        }

    }

    /// <summary>
    /// FollowCam has two modes. In strict mode the camera becomes a child of the target and slides
    /// toward the pivot's local pose. In the other mode it is detached and placed in world space
    /// behind the target, using the smoothed yaw and height.
    /// </summary>
    public void FollowCam(bool isStrictFollow)
    {
        if (isStrictFollow)
        {
            strictFollowPivot.transform.parent = target;

            if (curVehicleType == VehicleTypes.BUS)
            {
                strictFollowPivot.transform.localPosition = new Vector3(0, 2.19f, -6.22f);
            }
            else if (curVehicleType == VehicleTypes.SUV1)
            {
                strictFollowPivot.transform.localPosition = new Vector3(0, 2.409f, -7.5f);
            }
            else if (curVehicleType == VehicleTypes.CAR)
            {
                strictFollowPivot.transform.localPosition = new Vector3(0, 2.19f, -6.22f);
            }
            else if (curVehicleType == VehicleTypes.MUSCLE)
            {
                strictFollowPivot.transform.localPosition = new Vector3(0, 2f, -4.2f);
            }
            else if (curVehicleType == VehicleTypes.MINI)
            {
                strictFollowPivot.transform.localPosition = new Vector3(0, 2.19f, -6.22f);
            }
            // Vector3.Lerp clamps t to 1. At 60 fps, 200 * dt is about 3.3, so the pivot takes
            // retainAngle at once.
            strictFollowPivot.transform.localEulerAngles = Vector3.Lerp(strictFollowPivot.transform.localEulerAngles, new Vector3(retainAngle, 0, 0), 200f * Time.deltaTime);
            transform.parent = strictFollowPivot.transform.parent;

            // At 60 fps, 50 * dt is about 0.83, so the camera covers most of the gap each frame.
            transform.localPosition = Vector3.Lerp(transform.localPosition, strictFollowPivot.transform.localPosition, 50 * Time.deltaTime);

            transform.localEulerAngles = strictFollowPivot.transform.localEulerAngles;
        }
        else
        {
            // Saves the last free-follow pitch for strict mode, then detaches the camera so the
            // world-space maths below holds.
            retainAngle = transform.localEulerAngles.x;
            transform.parent = null;
            wantedYawRotationAngle = target.eulerAngles.y + yawAngle;
            currentYawRotationAngle = myTransform.eulerAngles.y;

            wantedHeight = target.position.y + height;
            currentHeight = myTransform.position.y;

            // LerpAngle takes the short way round, so going from 350 to 10 passes through 360. The
            // height rate is heightDamping × 10; MUSCLE's 800 gives 8000 * dt, which clamps to 1,
            // so height snaps.
            currentYawRotationAngle = Mathf.LerpAngle(currentYawRotationAngle, wantedYawRotationAngle, rotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * 10 * Time.deltaTime);

            Quaternion currentRotation = Quaternion.Euler(0f, currentYawRotationAngle, 0);
            myTransform.position = Vector3.Lerp(myTransform.position, target.position, 1 * Time.deltaTime);
            // The camera starts at the target and is then pushed back along the yaw, after the
            // distance for this frame is chosen.
            myTransform.position = target.position;
            // Stunt mode eases toward a higher and farther framing: pitch -3.4, height 4.5,
            // distance 8.
            if (isStuntCam)
            {
                pitchAngle = Mathf.Lerp(pitchAngle, -3.4f, 1 * Time.deltaTime);

                height = Mathf.Lerp(height, 4.5f, 1 * Time.deltaTime);

                distance = Mathf.Lerp(distance, 8f, 2 * Time.deltaTime);
            }
            else
            {
                // Pitch and height are set outright, while distance moves 2 * dt of the remaining
                // gap, about 3.3% per frame at 60 fps.
                if (curVehicleType == VehicleTypes.BUS)
                {
                    pitchAngle = -3.9f;
                    height = 5.5f;

                    distance = Mathf.Lerp(distance, 10.45f, 2 * Time.deltaTime);

                }
                else if (curVehicleType == VehicleTypes.SUV1)
                {
                    pitchAngle = -1.4f;
                    height = 2.5f;

                    distance = Mathf.Lerp(distance, 7.8f, 2 * Time.deltaTime);

                }
                else if (curVehicleType == VehicleTypes.CAR)
                {
                    pitchAngle = -1.3f;
                    height = 1.3f;

                    distance = Mathf.Lerp(distance, 6f, 2 * Time.deltaTime);

                }
                else if (curVehicleType == VehicleTypes.MUSCLE)
                {
                    pitchAngle = -0.6f;
                    height = 1.2f;


                    // 2000 * dt clamps to 1, so distance becomes 3.8 + speed/100 and is then
                    // clamped to [3.8, 4.9]. Speed 50 gives 4.3; speed 150 gives 5.3, which clamps
                    // to 4.9. A negative speed clamps FOV to 70 and distance to 3.8.
                    float avatarSpeed = GameManager.gameManager.myCar.speed;


                    float targetFOV = 70;
                    float newFOV = targetFOV;

                    newFOV += avatarSpeed / 6;

                    distance = Mathf.Lerp(distance, 3.8f + (avatarSpeed / 100), 2000 * Time.deltaTime);

                    distance = Mathf.Clamp(distance, 3.8f, 4.9f);
                    targetFOV = Mathf.Clamp(newFOV, 70, 80);

                    // The view widens from 70 with speed (speed/6), up to 80.
                    cam.fieldOfView = targetFOV;
                    // These settings are written every frame for MUSCLE, so values set from
                    // outside don't last in this mode.
                    rotationDamping = 2.5f;
                    heightDamping = 800;

                }
                else if (curVehicleType == VehicleTypes.MINI)
                {
                    pitchAngle = -0.3f;
                    height = 0.5f;

                    distance = Mathf.Lerp(distance, 8f, 2 * Time.deltaTime);

                    rotationDamping = 5f;
                    heightDamping = 5;

                }
            }

            // Moves the camera from the target against the yaw's forward. With yaw 0 and distance
            // 6, it ends 6 units along -Z.
            myTransform.position -= currentRotation * Vector3.forward * (distance + distanceOffset);

            // The smoothed height replaces y, so vertical follow lags on its own, apart from the
            // pull-back.
            myTransform.position = new Vector3(myTransform.position.x, currentHeight + heightOffset, myTransform.position.z);

            // The aim point is height + pitchAngle above the target. For BUS that is 5.5 - 3.9 =
            // 1.6.
            myTransform.LookAt(new Vector3(target.position.x, target.position.y + height + pitchAngle, target.position.z));
        }
    }

    bool useLookAtTarget;

    /// <summary>
    /// A coroutine that moves height by |from - to| / 10 every 0.025 s, testing the live height
    /// rather than from. Going from 2 to 4 gives steps of 0.2. When from equals to, it ends at
    /// once.
    /// </summary>
    public IEnumerator LerpHeight(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10;

        if (to > from)
        {
            while (height < to)
            {

                height += step;
                yield return new WaitForSeconds(0.025f);
            }
        }
        else if (to < from)
        {
            while (height > to)
            {
                height -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }

    /// <summary>
    /// The same stepping as LerpHeight, applied to distance at 0.1 s per step.
    /// </summary>
    public IEnumerator LerpDistance(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10;

        if (to > from)
        {
            while (distance < to)
            {
                distance += step;
                yield return new WaitForSeconds(0.1f);
            }
        }
        else if (to < from)
        {
            while (distance > to)
            {
                distance -= step;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    /// <summary>
    /// The same stepping, applied to pitchAngle at 0.025 s per step.
    /// </summary>
    public IEnumerator LerpPitch(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10;

        if (to > from)
        {
            while (pitchAngle < to)
            {
                pitchAngle += step;
                yield return new WaitForSeconds(0.025f);
            }
        }
        else if (to < from)
        {
            while (pitchAngle >to)
            {
                pitchAngle -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }



    float stuntStartTime;

    public AllStuntStates curStuntState;
    /// <summary>
    /// Meant to be called repeatedly, since each call advances at most one state. OTHER stamps the
    /// start time and picks a pivot. The sequence moves to TRANSITION after 1 s, END after 2 s and
    /// OTHER after 3 s, so the next call starts it again.
    /// </summary>
    public void RotateCamAround()
    {
        if (curStuntState == AllStuntStates.OTHER)
        {
            stuntStartTime = Time.time;
            StuntCamPivot();
            curStuntState = AllStuntStates.START;
        }
        else if (curStuntState == AllStuntStates.START)
        {
            if (Time.time > stuntStartTime + 1f)
            {
                curStuntState = AllStuntStates.TRANSITION;
            }
        }

        else if (curStuntState == AllStuntStates.TRANSITION)
        {
            if (Time.time > stuntStartTime + 2f)
            {
                curStuntState = AllStuntStates.END;
            }

        }
        else if (curStuntState == AllStuntStates.END)
        {
            if (Time.time > stuntStartTime + 3f)
            {
                curStuntState = AllStuntStates.OTHER;
            }
        }
}


    /// <summary>
    /// Corrects only one turn before clamping. -400 becomes -40, but -800 becomes -440.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
    /// <summary>
    /// Toggled by NormalCam to choose between the reverse view and the behind view.
    /// </summary>
    [HideInInspector]
    public bool isForcedBackCam;

    bool saveFrontCamPos;

    /// <summary>
    /// Selects the normal chase view and flips between facing the car (yaw 180) and behind it (yaw
    /// 0). The first tap gives 180, since isForcedBackCam starts false. camCounter is left
    /// unchanged.
    /// </summary>
    public void NormalCam()
    {
        saveFrontCamPos = true;
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
		overrideCam = false;
        if (!isForcedBackCam)
        {
            isForcedBackCam = true;
            GAHelper.LogEvent("Reverse View", "Tapped");
            isBackCam = false;
        }
        else
        {
            GAHelper.LogEvent("Third Person View", "Tapped");
            isForcedBackCam = false;
            isBackCam = true;
        }
        if (isBackCam)
        {
            yawAngle = 0f;
        }
        else
        {
            yawAngle = 180f;
        }
    }


    /// <summary>
    /// Advances the view cycle 0→1→2→3→0 on taps (dash, bonnet, far, normal). If a car has no
    /// interiorPoint, each step is replaced by a fallback view and counter; 4 goes on as 3 does.
    /// </summary>
    public void BackCam()
    {
        // Each tap starts from the behind pose, and a branch below may change it.
        isForcedBackCam = false;
        isBackCam = true;
        
        yawAngle = 0;
		if (GameConstants.camCounter == 0)
        {
            FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.interior;
			overrideCam = true;
            isBackCam = false;
			GameConstants.camCounter++;
            GAHelper.LogEvent("Dash View", "Tapped");
			// Without a dash point, the fallback is the normal view, and the counter stays at 1
			// just as the increment would leave it.
			if (FindObjectOfType<Cars>().interiorPoint == null)
			{
							FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
							overrideCam = false;
                            isBackCam = false;
							GameConstants.camCounter = 1;
			}
        } else if (GameConstants.camCounter == 1)
        {
			overrideCam = true;
            FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;
			GameConstants.camCounter++;
            GAHelper.LogEvent("Bonnet View", "Tapped");
			if (FindObjectOfType<Cars>().interiorPoint == null)
			{
							FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
							overrideCam = false;
                            isBackCam = true;
							GameConstants.camCounter = 2;
			}
        }
		else if (GameConstants.camCounter == 2)
		{
			FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.far;
			overrideCam = false;
            isBackCam = true;
            GAHelper.LogEvent("far View", "Tapped");
			GameConstants.camCounter ++;
			// Without a dash point, index 2 jumps to 4. It shows the bonnet view with overrideCam
			// false, so ChangeCamera won't pin the camera.
			if (FindObjectOfType<Cars>().interiorPoint == null)
			{
							FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;
							overrideCam = false;
                            isBackCam = false;
							GameConstants.camCounter = 4;
			}
		}
		else if (GameConstants.camCounter == 3 || GameConstants.camCounter == 4)
		{
			FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
			overrideCam = false;
            isBackCam = true;
            GAHelper.LogEvent("Third Person View", "Tapped");
			GameConstants.camCounter = 0;
			if (FindObjectOfType<Cars>().interiorPoint == null)
			{
							FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;
							overrideCam = false;
                            isBackCam = false;
							GameConstants.camCounter = 0;
			}
		}
        // Applies the new view now rather than waiting for the car's next Update.
        GameManager.gameManager.myCar.GetComponent<Cars>().ChangeCamera();
    }

    /// <summary>
    /// Plays the "Empty" state on obj's Animator.
    /// </summary>
    public void stopAnim(GameObject obj)
    {
        obj.GetComponent<Animator>().Play("Empty");
    }    

  
}
