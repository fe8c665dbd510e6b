/*
 * Runs a level's intro as a series of pages. It fills in the level's text and the chosen
 * character's picture. Each Continue call moves to the next page. Past the last page, it starts
 * the camera, hides itself and sets the banner for the listed scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameIntro : MonoBehaviour 
{
	public GameObject[] allPages;
	private int pageCounter;
	public Image characterImage;
	public Text levelIntroText;
	public Sprite[] characterImages;
	public string[] levelIntroTexts;

	void Awake()
	{
		for(int i = 0; i < allPages.Length ; i++)
		{
			allPages[i].SetActive(false);
			// Page 0 is switched back on in each pass, so after the loop only the first page is
			// active.
			allPages[0].SetActive(true);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		if (levelIntroTexts.Length > 0)
		{
			Debug.Log ("thisLevelNumber " + GameManager.gameManager.thisLevelNumber);
			// Level numbers start at 1, so level 1 reads levelIntroTexts[0].
			levelIntroText.text = levelIntroTexts[(GameManager.gameManager.thisLevelNumber-1)];
		}

		// A character name not listed here keeps the sprite set in the scene.
		switch(RALVENIXGameConstants.CurrentlyChosenCharacter)
		{
		case ("Amelia"):
			characterImage.sprite = characterImages[0];
			break;
			
		case ("Daniel"):
			characterImage.sprite = characterImages[1];
			break;
			
		case ("Emma"):
			characterImage.sprite = characterImages[2];
			break;
			
		case ("Jason"):
			characterImage.sprite = characterImages[3];
			break;
		}

	}


	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Continue()
	{
		// The counter starts at 0, so the first call shows page 1.
		pageCounter++;
		for(int i = 0; i < allPages.Length; i++)
		{
			allPages[i].SetActive(false);
			if (i == pageCounter)
			{
				allPages[i].SetActive(true);
			}



			if(FindObjectOfType<Cars>())
			{
				if(FindObjectOfType<Cars>().carName == "Bmw_PoliceCar" || FindObjectOfType<Cars>().carName == "Lamborghini_PoliceCar")
				{
					FindObjectOfType<Cars>().PoliceSiren.Play();
					
				}
			}
		}

		// With 3 pages, the third call sets the counter to 3. No page is then active, and the
		// intro ends.
		if (pageCounter == allPages.Length)
		{
			Camera.main.GetComponent<CarCameras>().StartCam();
			this.gameObject.SetActive(false);
			string sceneName = SceneManager.GetActiveScene().name;
			Debug.Log ("OnLevelWasLoaded sceneName "+sceneName);
			if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3")
			{
				// In these scenes a flag of 0 hides the banner and 1 shows it. Any other value
				// leaves it unchanged.
				if (RALVENIXGameConstants.IsInGameBannerOn == 0)
				{
					Debug.Log ("OnLevelWasLoaded sceneName "+sceneName+" hide banner");
					RALVENIXAdHelper.ToggleBanner(false);
				}
			}
			if (sceneName == "London_City1_Day" || sceneName == "London_City2_Day" || sceneName == "London_City1_Dusk" || sceneName == "London_City2_Dusk" || sceneName == "London_License1" || sceneName == "London_License2" || sceneName == "London_License3")
			{
				if (RALVENIXGameConstants.IsInGameBannerOn == 1)
				{
					Debug.Log ("OnLevelWasLoaded sceneName "+sceneName+" show banner");
					RALVENIXAdHelper.ToggleBanner(true);
				}
			}
		}
	}
}
