/*
 * Holds each car's own data: paint slots, unlock flags, camera points, gauges and horn and blinker
 * audio. The settings are kept in PlayerPrefs under keys that begin with carName, and every setter
 * saves at once. Each frame, Update calls ChangeCamera, which pins the main camera to the dash or
 * bonnet point while CarCameras.overrideCam is set, and turns the gauge needles from the
 * controller's speed and RPM. CarCameras writes currentCamPos and overrideCam, and reads them back
 * through this class.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cars : MonoBehaviour {

    public string carName;
    public int carUnlockCost;
    public int health;
    public Renderer body;

    public Material[] myMaterials;
    public Material[] myDecalMaterials;

    public int myMaterialNumInOrder;
    public int myDecalMaterialNum;

    /// <summary>
    /// Key carName + "Color Number", default 0. SwitchColor writes it.
    /// </summary>
    public int currentColor
    {
        get
        {
            return PlayerPrefs.GetInt(carName + "Color Number", 0);
        }

        set
        {
            PlayerPrefs.SetInt(carName + "Color Number", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// A car that costs 0 always reads as unlocked, whatever flag is stored. The setter still
    /// writes the flag.
    /// </summary>
    public bool isCarUnlocked
    {
        get
        {
            if(carUnlockCost==0)
            {
                return true;
            }
            else
                return PlayerPrefs.GetInt(carName + "unlocked", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt(carName + "unlocked", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Locked by default; stored as 1 or 0.
    /// </summary>
    public bool isColor2Unlocked
    {
        get
        {
            return PlayerPrefs.GetInt(carName + "Color2 unlocked", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt(carName + "Color2 unlocked", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool isColor3Unlocked
    {
        get
        {
            return PlayerPrefs.GetInt(carName + "Color3 unlocked", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt(carName + "Color3 unlocked", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool isColor4Unlocked
    {
        get
        {
            return PlayerPrefs.GetInt(carName + "Color4 unlocked", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt(carName + "Color4 unlocked", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Renderer.materials hands back an array copy, so the slot is replaced and the array assigned
    /// back. num must be a valid index into myMaterials, and into myDecalMaterials when decals
    /// exist. The doors take the same body material, in their own slots.
    /// </summary>
    public void SwitchColor(int num)
    {
        Material[] materials = body.GetComponent<Renderer>().materials;
        materials[myMaterialNumInOrder] = myMaterials[num];
        if (myDecalMaterials.Length > 0)
        {
            materials[myDecalMaterialNum] = myDecalMaterials[num];
        }
        body.GetComponent<Renderer>().materials = materials;

        currentColor = num;

        if ((leftDoor) != null)
        {
            Material[] materials2 = leftDoor.GetComponent<Renderer>().materials;
            materials2[leftDoorMaterilNum] = myMaterials[num];
            leftDoor.GetComponent<Renderer>().materials = materials2;
        }

        if ((rightDoor) != null)
        {
            Material[] materialsr = rightDoor.GetComponent<Renderer>().materials;
            materialsr[rightDoorMaterialNum] = myMaterials[num];
            rightDoor.GetComponent<Renderer>().materials = materialsr;
        }

    }

    public Renderer leftDoor;
    public Renderer rightDoor;

    /// <summary>
    /// The slot index in the door's materials array that takes the body colour.
    /// </summary>
    public int leftDoorMaterilNum;
    public int rightDoorMaterialNum;

    public GameObject character;
    /// <summary>
    /// The camera pose for the dash view. interiorPoint2 is the pose for the bonnet view.
    /// </summary>
    public Transform interiorPoint;
    public Transform interiorPoint2;
    public float speedMultiplier = 2;
    [HideInInspector]
    public bool overrideCam;
    [HideInInspector]
    public bool overrideCam2;
    public Transform speedometer;
    public Transform tacometer;
    RCC_CarControllerV3 myCar;
    public enum allCamPos
    {
        interior,
        bonet,
        normal,
        far
    }

    /// <summary>
    /// Written by CarCameras. ChangeCamera reads it to pick which point to use.
    /// </summary>
    public allCamPos currentCamPos;

    public AudioSource PoliceSiren;

    CarCameras cam;

    public Transform steeringWheel;
    [HideInInspector]
    public Steering tempSteering;
    public float camFOV;

    /// <summary>
    /// When true, Start sets the stored unlock flag.
    /// </summary>
    public bool unlockedByDefualt = true;

    AudioSource honk;
    AudioSource blinkerAudio;
    // Use this for initialization
    float originalFov;

    public GameObject interior;

    void Start()
    {
        myCar = GetComponent<RCC_CarControllerV3>();

        if (unlockedByDefualt)
        {
            isCarUnlocked = true;
        }

        // The paint chosen in the garage; its previews change only currentColor.
        if (PlayerPrefs.HasKey("CurrentColorOf_" + carName))
        {
            SwitchColor(PlayerPrefs.GetInt("CurrentColorOf_" + carName));
        }

        if (interiorPoint2 != null)
        {
            // Centres the bonnet point on the car's axis.
            interiorPoint2.localPosition = new Vector3(0, interiorPoint2.localPosition.y, interiorPoint2.localPosition.z);
        }

        if (interior != null)
        {
            // Hidden until the dash view is chosen.
            interior.SetActive(false);
        }

        cam = FindObjectOfType<CarCameras>();
        tempSteering = FindObjectOfType<Steering>();
        // Honk and StartBlinker need these sources, so they run only when a GameManager exists.
        if (GameManager.gameManager != null)
        {
            honk = gameObject.AddComponent<AudioSource>();
            honk.clip = AudioManager.aud.honkAudio;
            blinkerAudio = gameObject.AddComponent<AudioSource>();
        }


        if (PoliceSiren != null)
        {
            // Stops the siren in the showroom and garage scenes.
            if ((SceneManager.GetActiveScene().name == "DealsCarsView") || (SceneManager.GetActiveScene().name == "Garage"))
            {
                PoliceSiren.Stop();
            }
        }
    }


    void Update()
    {
       ChangeCamera();
        UpdateGuages();
    }

    /// <summary>
    /// 80 speed units map to 220 degrees. Speed 40 gives -110, and anything from 80 up stays at
    /// -220. RPM 2000 maps to -220, and the floor of -10 keeps the needle off zero. When the engine
    /// is off or RPM is 0, the needle goes to 0.
    /// </summary>
    public void UpdateGuages()
    {
        if (UIManager.ui != null)
        {
            speedometer.localEulerAngles = new Vector3(speedometer.localEulerAngles.x,
                                                                      0,
                                                                      Mathf.Clamp(-myCar.speed * 220 / 80, -220, 0));
            if ((UIManager.ui.engineStarted) && myCar.engineRPM != 0)
            {
                tacometer.localEulerAngles = new Vector3(tacometer.localEulerAngles.x,
                                                                         0,
                                                                          Mathf.Clamp(-myCar.engineRPM * 220 / 2000, -220, -10));
            }
            else
            {
				tacometer.localEulerAngles = new Vector3(tacometer.localEulerAngles.x,
                                                                         0,
                                                                          0);
            }
        }
    }

    public void ChangeCamera()
    {
        if (cam == null)
        {
            return;
        }
        // The dash view holds the camera at interiorPoint and the bonnet view at interiorPoint2,
        // while CarCameras' overrideCam keeps the chase camera off. A car without the point keeps
        // the chase camera.
        Transform point = currentCamPos == allCamPos.interior ? interiorPoint : interiorPoint2;
        // Clearing the flag when the point is missing hands the camera back to FollowCam on its
        // next Update. A bonnet view without interiorPoint2 becomes the chase view.
        cam.overrideCam = cam.overrideCam && point != null;
        if (cam.overrideCam)
        {
            cam.transform.position = point.position;
            cam.transform.rotation = point.rotation;
        }
        if (interior != null)
        {
            // The interior model shows only while the camera is pinned in the dash view.
            interior.SetActive(cam.overrideCam && currentCamPos == allCamPos.interior);
        }
    }

    public void Honk()
    {
        honk.clip = AudioManager.aud.honkAudio;
        // PlayOneShot lets taps in quick succession overlap.
        honk.PlayOneShot(AudioManager.aud.honkAudio);
    }

    public void StartBlinker()
    {
        blinkerAudio.clip = AudioManager.aud.blipAudio;
        // Cancelling first keeps repeated calls from stacking timers. Ticks come every 0.5 s after
        // a 0.5 s delay.
        CancelInvoke("PlayBlinkerAudio");
        InvokeRepeating("PlayBlinkerAudio", 0.5f, 0.5f);
    }

    public void StopBlinker()
    {
        CancelInvoke("PlayBlinkerAudio");
    }

    void PlayBlinkerAudio()
    {
        blinkerAudio.PlayOneShot(AudioManager.aud.blipAudio);
    }

}
