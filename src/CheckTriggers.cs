/*
 * Drives one checkpoint of a level run by LevelManager. On the player's entry, it advances
 * checkCounter, readies the checkpoint at the new index and deactivates itself. Between entries,
 * it turns to face the car and, for time checks, counts down and fails the mission at zero.
 * Checkpoints not yet reached stay faded, with their collider and this component switched off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckTriggers : MonoBehaviour {

	public bool isSpeedCheck;
	public int speedToCheck;
	public bool isTimeCheck;
	public int timeInSec = 20;
	LevelManager myLevelManager;
	float objLife = 0f;
	float curTime = 0.0f;
	Transform player;

	LoadingTips loading;
    [SerializeField]
    private Renderer[] childRenderers = null;
    bool isActive = false;


    void OnEnable()
	{
        // Re-read on every enable, because SetTranslucentMaterial loops over this array.
        childRenderers = transform.GetComponentsInChildren<Renderer>();
        myLevelManager = FindObjectOfType<LevelManager>();
		if(FindObjectOfType<LoadingTips>()!=null)
		{
			loading = FindObjectOfType<LoadingTips>();
		}
        print("enabled : " + gameObject.name);
    }
	
    public void SetTranslucentMaterial(bool set)
    {
        // Faded state: with the collider and Update off, an unreached checkpoint can neither fire
        // nor tick its timer. Only the alpha of the first material's _TintColor differs, 0.2 here
        // against 0.6 when active.
        if (set)
        {
            GetComponent<BoxCollider>().enabled = false;
            this.enabled = false;
            for (int i = 0; i < childRenderers.Length; i++)
            {
                Material[] mat = childRenderers[i].GetComponent<Renderer>().materials;
                mat[0].SetColor("_TintColor", new Vector4(0.5f, 0.5f, 0.5f, 0.2f));
                childRenderers[i].materials = mat;
            }
        }
        else
        {
            GetComponent<BoxCollider>().enabled = true;
            this.enabled = true;
            for (int i = 0; i < childRenderers.Length; i++)
            {
                Material[] mat = childRenderers[i].GetComponent<Renderer>().materials;
                mat[0].SetColor("_TintColor", new Vector4(0.5f, 0.5f, 0.5f, 0.6f));
                childRenderers[i].materials = mat;
            }
        }
    }

	// Update is called once per frame
	void Update () {
        

        if (UIManager.ui != null && myLevelManager.curChallenge == LevelManager.AllChallenges.SPEED_CAPTURE)
        {
            UIManager.ui.UpdateTimer(speedToCheck,"Speed");
        }

		// While checkCounter is 0 or less and a LoadingTips exists, nothing runs, not even
		// curTime. Without one, the first checkpoint waits until curTime passes 4 seconds.
		if (myLevelManager.checkCounter <= 0 && loading != null ) {
			return;
		} else {
			curTime += Time.deltaTime;
			if (myLevelManager.checkCounter <= 0 && curTime < 4f) {
				return;
			}
		}

		objLife += Time.deltaTime;

        if (player != null)
        {
            
            Vector3 newLook = player.position;
            newLook.y = transform.position.y;
            Quaternion target = Quaternion.LookRotation(newLook - transform.position);


            // Slerp by 5 times the frame time eases the turn; at 60 fps each frame covers about 8%
            // of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, target, 5f * Time.deltaTime);

        }
        else
        {
			if (GameManager.gameManager != null) {
				player = GameManager.gameManager.myCar.transform;
			}
            // The frame that finds the car returns early, so turning and the timer start on the
            // next frame.
            return;
        }
        if (isTimeCheck == true)
        {
            UIManager.ui.UpdateTimer(timeInSec - objLife, "Time");
            // With timeInSec 20, the display reaches 0 at objLife 20, and failure fires on the
            // first frame past that.
            if (timeInSec < (objLife))
            {
                SelfDestroyTimer();
            }
        }
    }

	void SelfDestroyTimer()
	{
        UIManager.ui.ShowTimer(false);
        UIManager.ui.ShowRestartButton(false);
        UIManager.ui.ShowMissionFailedScreen();

		// This unloads the scene that holds this checkpoint, not the active scene. The checkpoint
		// stops here, so the failure comes once while the unload runs.
		SceneManager.UnloadSceneAsync(this.gameObject.scene);
		this.enabled = false;
	}
	void OnTriggerEnter(Collider col)
	{
		if (isTimeCheck) 
		{
			
			if (col.gameObject.tag == "Player" ) {
				
				myLevelManager.checkCounter++;
                // checkCounter now indexes the next checkpoint, and the length test skips this
                // after the last one.
                if (myLevelManager.AllCheckpoints.Length > myLevelManager.checkCounter)
                {
                    myLevelManager.AllCheckpoints[myLevelManager.checkCounter].
                        GetComponent<CheckTriggers>().SetTranslucentMaterial(false);
                }

                myLevelManager.EnableFinishLine ();
                this.gameObject.SetActive(false);
			}
		}else if (isSpeedCheck) {
			// Counts only if the car is at least speedToCheck fast on entry; a slower entry leaves
			// the checkpoint in place.
			if (col.gameObject.tag == "Player" && GameManager.gameManager.myCar.speed >= speedToCheck) {
				// This increments the parent's LevelManager while the next lines read the cached
				// one, so both must be the same object.
				this.transform.parent.GetComponent<LevelManager>().checkCounter++;

                if (myLevelManager.AllCheckpoints.Length > myLevelManager.checkCounter)
                {
                    myLevelManager.AllCheckpoints[myLevelManager.checkCounter].SetActive(true);
                }

                myLevelManager.EnableFinishLine ();
                this.gameObject.SetActive(false);
			}
		}else{

            if (col.gameObject.tag == "Player")
            {
                LevelManager checkHolder = FindObjectOfType<LevelManager>();
                myLevelManager.checkCounter++;
                if (checkHolder.AllCheckpoints.Length > checkHolder.checkCounter)
                {
                    checkHolder.AllCheckpoints[checkHolder.checkCounter].GetComponent<CheckTriggers>()
                        .SetTranslucentMaterial(false);
                }
                myLevelManager.EnableFinishLine();
                this.gameObject.SetActive(false);
            }
        }
	}
}
