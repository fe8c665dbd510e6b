/*
 * Shows one garage car in 3D with its stats and color controls. Start shows a banner and runs a
 * coroutine that copies the shared car list, sorts it by garage number and finds the car named by
 * Deals.CarViewin3D. The coroutine then fills the stat bars and palette and spawns that car's
 * prefab. Palette buttons and the slider recolor the spawned car through its Cars component, and
 * palette choices are saved per car name. Update keeps easing the camera toward a framing chosen
 * by currentVehicleType.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class DealsCarView : MonoBehaviour 
{
	/// <summary>
	/// Selects the camera framing in Update; _PreInitializing always sets car.
	/// </summary>
	public enum vehicleType
	{
		car,
		bus,
		miniBus
	}
	public vehicleType 									currentVehicleType;
	public Transform 									carSpawnPoint;
	public Text 										CarSpeed;
	public Text											CarHealth;
	public GameObject 									ColorButtonParent;
	public GameObject ColorSliderPurchase;
	public Button 										ColorButton_1;
	public Button 										ColorButton_2;
	public Button 										ColorButton_3;
	public Button 										ColorButton_4;
	public Button										ColorSliderButton;
	public Color 										ColorFromSlider;
	public Color 										DemoColorFromSlider;
	public Slider DemoSlider;
	public GameObject[] 								healthBars;
	public GameObject[] 								speedBars;
	public Sprite 										barON;
	public Sprite 										barOFF;
	/// <summary>
	/// Indexes the sorted LocalGarageOrderView, not the unsorted CarProperties array. It keeps its
	/// earlier value when no car name matches.
	/// </summary>
	public int 											CarNumbertobeViewed;
	[HideInInspector]public GameObject					CurrentVisibleCar;
	public List<_CarProperties>							LocalGarageOrderView				=	new List<_CarProperties>();
	public static 			DealsCarView _inst;

	void Awake ()
	{
		if(_inst == null)
		{
			_inst = this;
		}
		// Without this, a zero time scale would freeze the camera easing in Update, which scales
		// by deltaTime.
		Time.timeScale = 1f;
	}
	public void Start()
	{
		// Picks the phone or tablet banner id by device size.
		if(DeviceSize.isPhone ())
		{
			MoPubAndroid.ShowBanner (RALVENIXGameConstants.mopubBannerPhoneID,false);
		}
		else
		{
			MoPubAndroid.ShowBanner (RALVENIXGameConstants.mopubBannerTabID,false);
		}

		StartCoroutine (_PreInitializing ());							
	}
	IEnumerator _PreInitializing()
	{
		// Needs CarProperties._instance to be set before this runs.
		for (int i = 0; i < CarProperties._instance.Cars.Length; i++) 
		{
			LocalGarageOrderView.Add (CarProperties._instance.Cars [i]);
		}
		LocalGarageOrderView = LocalGarageOrderView.OrderBy (x => x._CarNumbInGarage).ToList ();
		for (int i = 0; i < LocalGarageOrderView.Count; i++)
		{
			if (LocalGarageOrderView [i]._CarName == Deals.CarViewin3D)
			{
				CarNumbertobeViewed = i;
				break;
			}
		}
		yield return new WaitForEndOfFrame ();

		Init();
		Destroy(CurrentVisibleCar);	//destroy the current car
		// Sets the spawn height to 1.5 and keeps x and z.
		carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
		// Loads the prefab named Deals.CarViewin3D from the CarsPrefab resources folder, so the
		// prefab name must equal that car name. The car is then parented to the orbit camera's
		// garageBaseObject.
		CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/"+ Deals.CarViewin3D), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		CurrentVisibleCar.transform.parent =  Camera.main.GetComponent<MouseOrbitImproved> ().garageBaseObject;
		currentVehicleType = vehicleType.car;
	}

	void Init()
	{
		// Bar i is on when i is below the car's health, so a health of 4 lights bars 0 to 3 and
		// leaves 4 and 5 off. healthBars needs six entries and _PalleteColor needs four.
		for(int i = 0; i < 6; i++)
		{
			if(i < LocalGarageOrderView[CarNumbertobeViewed]._Health)
			{
				healthBars[i].GetComponent<Image>().sprite = barON;
			}
			else
			{
				healthBars[i].GetComponent<Image>().sprite = barOFF;
			}
		}

		CarSpeed.text					=		LocalGarageOrderView[CarNumbertobeViewed]._Speed.ToString() + "mph";
		ColorButton_1.GetComponent<Image>().color	=	LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor[0];
		ColorButton_2.GetComponent<Image>().color	=	LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor[1];
		ColorButton_3.GetComponent<Image>().color	=	LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor[2];
		ColorButton_4.GetComponent<Image>().color	=	LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor[3];

		// The three bus names get no palette buttons, only the slider button at (-54, -125). Other
		// vehicles get all four palette buttons, the slider button at (100, -125) and the purchase
		// panel closed.
		if (Deals.CarViewin3D == "Topsy_Turvy_Bus" || Deals.CarViewin3D == "Minibird_Bus" || Deals.CarViewin3D == "Monster_Bus") {
			ColorButton_1.transform.parent.gameObject.SetActive (false);
			ColorButton_2.transform.parent.gameObject.SetActive (false);
			ColorButton_3.transform.parent.gameObject.SetActive (false);
			ColorButton_4.transform.parent.gameObject.SetActive (false);
			ColorSliderButton.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-54, -125);
			ColorSliderButton.gameObject.SetActive(true);
		} 
		else 
		{
			ColorButtonParent.SetActive(true);
			ColorButton_1.transform.parent.gameObject.SetActive (true);
			ColorButton_2.transform.parent.gameObject.SetActive (true);
			ColorButton_3.transform.parent.gameObject.SetActive (true);
			ColorButton_4.transform.parent.gameObject.SetActive (true);
			ColorSliderButton.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (100, -125);
			ColorSliderButton.gameObject.SetActive(true);	
			ColorSliderPurchase.SetActive (false);
		}
	}
	void Update () 
	{
		if (currentVehicleType == vehicleType.bus) {
			// Lerp by deltaTime closes about one sixtieth of the remaining gap per frame at 60
			// fps, so the camera eases in without quite landing.
			Camera.main.transform.localPosition = Vector3.Lerp (Camera.main.transform.localPosition, new Vector3 (-1.6f, 0f, -10.7f), 1f * Time.deltaTime);
		} else if (currentVehicleType == vehicleType.miniBus) {
			Camera.main.transform.localPosition = Vector3.Lerp (Camera.main.transform.localPosition, new Vector3 (-0.8f, -1.4f, -11.5f), 1f * Time.deltaTime);
		} else {
			Camera.main.transform.localPosition = Vector3.Lerp (Camera.main.transform.localPosition, new Vector3 (-0.43f, -2.06f, -11.95f), 1f * Time.deltaTime);
		}
	}
	public void CloseSliderPurchaseButton()
	{
		ColorButtonParent.SetActive (true);
		ColorSliderPurchase.SetActive (false);
		// With no saved key, GetInt returns 0, so the car falls back to material 0.
		int _tempColor = PlayerPrefs.GetInt ("TempCurrentColorOf_" + LocalGarageOrderView [CarNumbertobeViewed]._CarName);
		Debug.Log ("Color code : "+_tempColor);
		FindObjectOfType<Cars> ().SwitchColor (_tempColor);
	}
	public void Demo_ColorSliderValueChange()
	{
		// Maps the slider value in bands: 0 to 1 runs red to green, 1 to 2 green to blue, 2 to 3
		// blue to red, 3 to 4 red to black, and above 4 grey upward. For example, 1.5 gives Temp
		// 0.5, so g 0.5, b 0.5 and r 0. Negative values change nothing, and alpha is never set.
		if(DemoSlider.value >= 0 && DemoSlider.value <= 1)
		{
			DemoColorFromSlider.r = 1 - DemoSlider.value;
			DemoColorFromSlider.g = DemoSlider.value;
			DemoColorFromSlider.b = 0;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
		else if(DemoSlider.value > 1 && DemoSlider.value <= 2)
		{
			float Temp = (DemoSlider.value - 1) / 1;
			DemoColorFromSlider.g = 1 - Temp;
			DemoColorFromSlider.b = Temp;
			DemoColorFromSlider.r = 0;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
		else if(DemoSlider.value > 2 && DemoSlider.value <= 3)
		{
			float Temp = (DemoSlider.value - 2) / 1;
			DemoColorFromSlider.g = 0;
			DemoColorFromSlider.b = 1 - Temp;
			DemoColorFromSlider.r = Temp;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
		else if(DemoSlider.value > 3 && DemoSlider.value <= 4)
		{
			float Temp = (DemoSlider.value - 3) / 1;
			DemoColorFromSlider.g = 0;
			DemoColorFromSlider.b = 0;
			DemoColorFromSlider.r = 1 - Temp;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
		else if(DemoSlider.value > 4)
		{
			float Temp = (DemoSlider.value - 4) / 1;
			DemoColorFromSlider.g = Temp;
			DemoColorFromSlider.b = Temp;
			DemoColorFromSlider.r = Temp;
			Demo_SliderColorApplication(DemoColorFromSlider);
		}
	}

	public void	ColorButton_MultipleColor_func(int MatNo)
	{
		// Material 4 is the slot Demo_SliderColorApplication tints. Other numbers are applied and
		// saved at once.
		if (MatNo != 4)
		{
			// Here we need to apply that color against this car
			FindObjectOfType<Cars> ().SwitchColor (MatNo);
			// Here we need to somehow save the material number for this specific car
			PlayerPrefs.SetInt ("TempCurrentColorOf_" + LocalGarageOrderView [CarNumbertobeViewed]._CarName, MatNo);
			PlayerPrefs.Save ();
		}
		else
		{
			// Without the picker purchase, the palette is hidden, the purchase panel is shown and
			// nothing is saved. With it, 4 is only recorded and the slider supplies the color.
			if (!RALVENIXGameConstants.IsColorPickerPurchased) {
				ColorButtonParent.SetActive (false);
				ColorSliderPurchase.SetActive (true);
			}
			else {
				PlayerPrefs.SetInt ("TempCurrentColorOf_" + LocalGarageOrderView [CarNumbertobeViewed]._CarName, MatNo);
				PlayerPrefs.Save ();
			}
		}
	}
	public void CloseSlider()
	{
		ColorButtonParent.SetActive(true);
	}
	public void Demo_SliderColorApplication(Color	DemoSliderVal)
	{
		// The car is always tinted with the DemoColorFromSlider field, whatever value was passed
		// in.
		DemoSliderVal = DemoColorFromSlider;

		// Does nothing when no Cars component is in the scene; otherwise it sets material 4's
		// color and then switches the car to it.
		if(FindObjectOfType<Cars>() != null)
		{
			FindObjectOfType<Cars>().myMaterials[4].color = DemoSliderVal;
			FindObjectOfType<Cars>().SwitchColor(4);
		}
	}
	public void BackToDeals()
	{
		SceneManager.LoadScene ("Deals");
	}
}
