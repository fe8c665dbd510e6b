/*
 * Runs the garage screen. It keeps a list of car definitions sorted by garage number and spawns
 * the selected car's prefab at a spawn point. It sets the unlock, purchase and drive buttons, the
 * stat bars, the color controls and the camera framing to match that car. The selected car is the
 * shared static RALVENIXGameConstants.Last_Current_Index: Start seeds it from the screen the
 * player came from, _Next and _Previous step it, and every other method reads it to index
 * LocalGarageOrder. Unlock state is stored under "CarIsUnlock_<name>" keys through P31Prefs and
 * copied back onto the shared CarProperties entries by _PreInitializing, Reiterate_Cars and
 * ReInit, each of which then calls Init to refresh the buttons. Update polls every frame to
 * relabel the drive button, refresh balances, fuel, upgrade and damage readouts, reapply the
 * color-panel rules and ease the camera toward a per-vehicle-type offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using Prime31;

/// <summary>
/// Expects the scene to hold a main camera carrying MouseOrbitImproved and a live
/// CarProperties._instance, because every spawn and every list rebuild reaches them directly
/// without a null check.
/// </summary>
public class BaseGarage : MonoBehaviour
{
	/// <summary>
	/// Only the rotation and the x and z of this point are kept; its y is forced to 1.5 before
	/// every spawn.
	/// </summary>
	public Transform carSpawnPoint;
	public Text CarSpeed;
	public Text CarHealth;
	/// <summary>
	/// IAPButtonText shows a price string stored in PlayerPrefs under "&lt;carName&gt;_IAP", with
	/// "$ 3.99" when that key is absent. CoinButtonText shows the car's CoinValue.
	/// </summary>
	public Text IAPButtonText, CoinButtonText;

	/// <summary>
	/// These are three alternative color panels: the preset swatches, the free-hue slider, and the
	/// offer to buy that slider. PreInit, Update and the navigation methods switch among them based
	/// on IsColorPickerPurchased and the selected car's name.
	/// </summary>
	public GameObject ColorButtonParent, ColorSliderParent, ColorSliderPurchase;
	/// <summary>
	/// Update tints the four swatch buttons every frame from _PalleteColor[0] to [3] of the
	/// selected car. ColorSliderButton is the swatch that opens the slider offer, passing material
	/// slot 4 through ColorButton_MultipleColor_func.
	/// </summary>
	public Button ColorButton_1, ColorButton_2, ColorButton_3, ColorButton_4, ColorSliderButton;

	/// <summary>
	/// This is the working color that ColorSliderValueChange builds. SliderColorApplication writes
	/// it into material slot 4 of the shown car and saves it.
	/// </summary>
	public Color ColorFromSlider;
	public Slider ColorSlider;

	/// <summary>
	/// The demo pair uses the same hue mapping as ColorSlider, but its result is applied to the car
	/// without being saved.
	/// </summary>
	public Color DemoColorFromSlider;
	public Slider DemoSlider;
	
	public Button IAPButton, CoinsButton, SelectCurrentCar, PoliceCarPackButton;
	public GameObject unlockByLevel;
	public Text unlockByLevelText;
	public Button NextButton, PreviousButton;
	/// <summary>
	/// This is set to Cars.Length one frame after _PreInitializing starts. It bounds the
	/// unlock-copy loops in Reiterate_Cars and ReInit, so those loops do nothing while it is still
	/// 0.
	/// </summary>
	int CurrentListSize;
	/// <summary>
	/// _PreInitializing resets this to the list size. Each Reiterate_Cars pass that finds it
	/// non-negative starts one more pass and decrements it, so the chain stops once it drops below
	/// zero.
	/// </summary>
	int counter = 0;

	
	public Text coinBalance, creditBalance;
	/// <summary>
	/// Init, _Next and _Previous fill the first six entries from _Health. UpdateVehicleDamage
	/// repaints entries 0 to 9 every frame once a VehicleDamagePersistant exists, so the array then
	/// needs at least ten entries.
	/// </summary>
	public GameObject[] healthBars, speedBars;
	
	public Sprite barON, barOFF;
	public GameObject CarLockedPopUp;

	public Sprite upgradeON, upgradeOFF;
	public Sprite criticalBar, halfHealth;
	
	public Text CarNumber;
	/// <summary>
	/// Holds the 1-based number shown to the player: index 2 displays as 3.
	/// </summary>
	int carnumb = 0;

	public Sprite WhiteSelected, YellowUnselected;
	public GameObject OrText;
	public GameObject NotEnoughCoinsSlider;

	public Text ComboPrice;
	public Text ColorSliderDynamic;

	/// <summary>
	/// Start hides this button when ComboPurchased is set, and IAP_Combo hides it after a
	/// successful purchase.
	/// </summary>
	public GameObject	ComboButton;

	/// <summary>
	/// This is the prefab instance currently on display. It is destroyed and replaced on every
	/// change of selection, and UpdateFuelPerCar reads the VehicleFuelPerCar component from it.
	/// </summary>
	[HideInInspector]
	public GameObject CurrentVisibleCar;

	/// <summary>
	/// Awake sets this to the first instance; later instances leave it unchanged.
	/// </summary>
	public static BaseGarage _inst;

	/// <summary>
	/// When only one unlock button is shown, it sits at IAPButtonPosition, whether it is the coin
	/// or the IAP button. When both are offered, the coin button moves to CoinButtonPosition, 66.3
	/// units higher. The Vector2 converts to a Vector3 with z = 0.
	/// </summary>
	Vector3 IAPButtonPosition = new Vector2 (-74.3f, 32.3f);
	Vector3 CoinButtonPosition = new Vector3 (-74.3f, 98.6f);

	public GameObject dealsButton;

	/// <summary>
	/// Every spawn resets this static to car, and SetCarCamera may then override it. Update eases
	/// the camera toward the offset for this type.
	/// </summary>
	public static vehicleType currentVehicleType = vehicleType.car;

	/// <summary>
	/// OpenDeals and OpenPoliceCarPack set both fields before loading Deals. Start consumes them
	/// when the garage loads again, so the car that was on display is selected again.
	/// </summary>
	public static bool DealsFromGarage;
	public static int CarNumberFromGarageToDeals;
	public GameObject noInternetPopup;

	// CAR UPGRADES
	public Button speedUpgradeButton;
	/// <summary>
	/// Each upgrade button is paired with a text; UpdateUpgradeButtons disables all three and shows
	/// "Max" for any stat at level 2.
	/// </summary>
	public Text speedUpgradeText;
	
	public Button brakeUpgradeButton;
	public Text brakeUpgradeText;
	
	public Button handlingUpgradeButton;
	public Text handlingUpgradeText;

	public Text engineUpgradeCostText;
	public Text brakesUpgradeCostText;
	public Text handlingUpgradeCostText;

	public Text carName;

	/// <summary>
	/// A bar is lit for every level up to and including the current one, so level 0 already lights
	/// one bar.
	/// </summary>
	public Image[] engineBars;
	public Image[] brakesBars;
	public Image[] handlingBars;

	// FUEL
	public Image[] fuelBars;
	/// <summary>
	/// These sprites are shared by both fuel readouts: fuelBars for the global VehicleFuel.instance
	/// and fuelBarsPerCar for the shown car.
	/// </summary>
	public Sprite fuelBarON, fuelBarOFF;
	public Text nextFuelInText;

	/// <summary>
	/// These are filled from the VehicleFuelPerCar component of CurrentVisibleCar rather than from
	/// the global fuel.
	/// </summary>
	public Image[] fuelBarsPerCar;
	public Text nextFuelInTextPerCar;

	// DAMAGE
	public Text repairCost;
	/// <summary>
	/// Receives GetCurrentDamage directly as its value each frame.
	/// </summary>
	public Slider damageSlider;
	public Text notEnoughCoinsText;

	/// <summary>
	/// Update finds this lazily, and the damage readout refreshes only on frames after it has been
	/// found.
	/// </summary>
	private VehicleDamagePersistant vehicleDamagePersistant;
	public GameObject nextFuelInTimeText;

	/// <summary>
	/// Holds every car definition sorted by _CarNumbInGarage. Last_Current_Index is a position in
	/// this list, so when garage numbers run 1, 2, 3 without gaps, index = garage number - 1.
	/// </summary>
	public List <_CarProperties> LocalGarageOrder = new List<_CarProperties>();

	/// <summary>
	/// Update caches the first Cars component it finds here. Once that car is destroyed, Unity's
	/// null check makes the reference compare null, and the next spawned car is picked up.
	/// </summary>
	private Cars TempCarForColorPallete;
	/// <summary>
	/// Update finds this lazily. The upgrade methods do nothing until it is set.
	/// </summary>
	private CarUpgrades currentCarUpgrades;

	/// <summary>
	/// Update uses this type to choose one of three camera offsets.
	/// </summary>
	public enum vehicleType
	{
		car,
		bus,
		miniBus
	}

	/// <summary>
	/// Resets Time.timeScale to 1, so the WaitForSeconds in ReInit and the camera easing in Update,
	/// which scales by Time.deltaTime, keep moving even if the previous scene left time paused.
	/// </summary>
	void Awake()

	{
		if (_inst == null) {
			_inst = this;
		}
		Time.timeScale = 1;
	}

	// Use this for initialization
	public void Start ()
	{

		// The current index is logged before Start overwrites it below.
		Debug.Log ("Nearest " + RALVENIXGameConstants.Last_Current_Index);
		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
		ComboPrice.text = RALVENIXGameConstants.Combo_Pack_IAP;

		// The branch order sets priority. A return from Deals restores the car that was on
		// display. A return from the interim popup keeps the index as it is. A pending unlock blip
		// jumps to the newly unlocked car; CarUnlockPopUpNumber is 1-based, hence the -1.
		// Otherwise the saved CurrentCar is looked up by name, and with no saved car the index
		// falls back to the first car.
		if(DealsFromGarage)
		{
			DealsFromGarage = false;
			RALVENIXGameConstants.Last_Current_Index = CarNumberFromGarageToDeals;
		}

		else if(InterimScreen.comingFromInterimScreenPopup)
		{
		}
		
		else if( PlayerPrefs.HasKey( "CurrentCar" ) && RALVENIXGameConstants.CarUnlockBlip )
		{
				RALVENIXGameConstants.Last_Current_Index = RALVENIXGameConstants.CarUnlockPopUpNumber - 1;
				RALVENIXGameConstants.CarUnlockBlip = false;
		}
		else if( PlayerPrefs.HasKey( "CurrentCar" ) && !RALVENIXGameConstants.CarUnlockBlip )
		{
			// Compares the saved name against every _CarName. If several match, the last one wins;
			// if none matches, the index keeps its previous value. Example: a match with
			// _CarNumbInGarage 3 gives index 2.
			for( int n = 0; n < CarProperties._instance.Cars.Length; n++ )
			{
				if( PlayerPrefs.GetString( "CurrentCar" ) == CarProperties._instance.Cars[n]._CarName )
				{
					RALVENIXGameConstants.Last_Current_Index = CarProperties._instance.Cars[n]._CarNumbInGarage-1;
				}
			}
		}
		else
		{
			RALVENIXGameConstants.Last_Current_Index = 0;
		}
		
		// StartCoroutine runs _PreInitializing up to its first yield right away, so
		// LocalGarageOrder is already filled and sorted when the next lines index it. The car
		// itself spawns only after the end of the frame.
		StartCoroutine(_PreInitializing());

		if( RALVENIXGameConstants.IsColorPickerPurchased )
		{
			ColorButtonParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
			ColorSliderParent.SetActive(true);
		}

		// Restores this car's saved slider position from "<_CarName>ColoSliderVal";
		// PlayerPrefs.GetFloat returns 0 when the key is absent.
		ColorSlider.value = PlayerPrefs.GetFloat( LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal" );
		ColorSliderDynamic.text = RALVENIXGameConstants.colorsliderunlock_coins.ToString();

		if( RALVENIXGameConstants.ComboPurchased ) {
			ComboButton.SetActive( false );
		}
		else {
			ComboButton.SetActive( true );
		}

		// SetCarCamera only ever changes the type away from car, so the type must be reset first
		// or the previous vehicle's framing would persist.
		currentVehicleType = vehicleType.car;
		SetCarCamera();
		
	}

	/// <summary>
	/// Chooses the framing by exact prefab name: "monster_bus" becomes bus and the four listed
	/// names become miniBus. Any other name keeps the type the caller set, which is why every
	/// caller first resets it to car.
	/// </summary>
	public void SetCarCamera ()
	{
		if( LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "monster_bus" )
		{
			currentVehicleType = vehicleType.bus;
		}
		
		if(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "ts_suv_001" || LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "hm_suv_011" || LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "ts_mus_011" || LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "ts_suv_005")
		{
			currentVehicleType = vehicleType.miniBus;
		}
	}

	public void PreInit()
	{
		// Destroys the shown car before _PreInitializing runs again, so two instances do not stay
		// in the scene at once.
		if (CurrentVisibleCar != null)
		{
			Destroy(CurrentVisibleCar);
		}

		// When this coroutine resumes after the end of the frame, it destroys the car spawned just
		// below and spawns another from the same index.
		StartCoroutine(_PreInitializing());

		carSpawnPoint.position = new Vector3(carSpawnPoint.position.x,1.5f,carSpawnPoint.position.z);
		// Loads "CarsPrefab/<_CarName>" from Resources. A prefab with that exact name must exist,
		// because the result is used immediately without a null check.
		CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position,carSpawnPoint.rotation) as GameObject;
		CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;

		currentVehicleType = vehicleType.car;
		SetCarCamera();

		// These three Cars.carName values, which are spelled differently from the _CarName keys,
		// never show the preset swatches. They get the slider once the picker is bought, and
		// otherwise only the slider button.
		if( CurrentVisibleCar.GetComponent<Cars>().carName == "Topsy_Turvy_Bus" ||
		    CurrentVisibleCar.GetComponent<Cars>().carName == "Minibird_Bus" ||
		    CurrentVisibleCar.GetComponent<Cars>().carName == "Monster_Bus" )
		{
			if( RALVENIXGameConstants.IsColorPickerPurchased ) {

				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else {

				ColorButton_1.transform.parent.gameObject.SetActive(false);
				ColorButton_2.transform.parent.gameObject.SetActive(false);
				ColorButton_3.transform.parent.gameObject.SetActive(false);
				ColorButton_4.transform.parent.gameObject.SetActive(false);
				ColorSliderButton.gameObject.SetActive(true);
			}
		}
		else if( RALVENIXGameConstants.IsColorPickerPurchased ) {

			ColorButtonParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
			ColorSliderParent.SetActive(true);
		}
		else {
			// Without the picker, these four prefab names get no color panel at all, while every
			// other car gets its four swatches.
			if(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "monster_bus" || 
			   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Bmw_PoliceCar" || 
			   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Lamborghini_PoliceCar" || 
			   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "London_Taxi" )
			{
				ColorButtonParent.SetActive(false);
				ColorSliderParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
			}
			else {
				ColorButtonParent.SetActive(true);
				ColorButton_1.transform.parent.gameObject.SetActive(true);
				ColorButton_2.transform.parent.gameObject.SetActive(true);
				ColorButton_3.transform.parent.gameObject.SetActive(true);
				ColorButton_4.transform.parent.gameObject.SetActive(true);
			}
			
			// The slider button stays visible in both sub-branches, so the picker offer remains
			// reachable even when the swatches are hidden.
			ColorSliderButton.gameObject.SetActive(true);

			ColorSliderParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
		}

		
		// The four lock branches each require an exact combination of the unlock flags on a locked
		// car. Level only shows the level text; coin only shows the coin button in the
		// single-button slot; IAP only shows the price; coin and IAP show both, with the "or" text
		// between them. Any other combination on a locked car, such as level together with coin,
		// matches no branch and leaves the buttons as they were.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (false);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (true);
			unlockByLevelText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;
			OrText.SetActive (false);
		}
		else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (true);
			IAPButton.gameObject.SetActive (false);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString();
			CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
			OrText.SetActive (false);
		}
		else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (true);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			// The price is looked up by the spawned car's Cars.carName, not by _CarName.
			IAPButtonText.text = PlayerPrefs.GetString(CurrentVisibleCar.GetComponent<Cars>().carName + "_IAP", "$ 3.99");
			IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
			OrText.SetActive (false);
		}
		else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (true);
			IAPButton.gameObject.SetActive (true);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString();
			IAPButtonText.text = PlayerPrefs.GetString(CurrentVisibleCar.GetComponent<Cars>().carName + "_IAP", "$ 3.99");
			IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
			CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
			OrText.SetActive(true);
		}
		else if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (false);
			SelectCurrentCar.gameObject.SetActive (true);
			unlockByLevel.gameObject.SetActive (false);
			OrText.SetActive (false);
			#region CARS
			// Writes the unlock flag again whenever an unlocked car is shown, so a car that is
			// marked unlocked only in its definition data gets a saved key and stays unlocked
			// after the next reload.
			Prime31.P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
			#endregion
		}

		// Bar i is lit when i < _Health, so _Health 4 lights bars 0 to 3 and leaves 4 and 5 off.
		// Values of 6 or more light all six.
		if (RALVENIXGameConstants.Last_Current_Index >= 0 && RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count)
		{
			for (int i = 0; i < 6; i++)
			{
				if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
				{
					healthBars[i].GetComponent<Image>().sprite = barON;
				}
				else
				{
					healthBars[i].GetComponent<Image>().sprite = barOFF;
				}
			}

			CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "kph";
		}

		
		// Index 0 disables Previous. Any positive index enables Next but leaves Previous as it
		// was; disabling Next at the end of the list is handled by Init and _Next.
		if(RALVENIXGameConstants.Last_Current_Index == 0)
		{
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		}
		else if(RALVENIXGameConstants.Last_Current_Index > 0)
		{
			NextButton.interactable = true;
		}
		else
		{
			PreviousButton.interactable = true;
		}
		
		// Once the picker is bought, the four listed cars hide every color panel, and all other
		// cars show only the slider.
		if (RALVENIXGameConstants.IsColorPickerPurchased)
		{
			if(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "monster_bus" || 
			   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Bmw_PoliceCar" || 
			   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Lamborghini_PoliceCar" || 
			   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "London_Taxi" )
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(false);
			}
			else {
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
		}


		
		// The saved slider position is applied again here, after the panels have been switched for
		// the newly spawned car.
		ColorSlider.value = PlayerPrefs.GetFloat( LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal" );
	}
	
	IEnumerator _PreInitializing()
	{
		// OrderBy is a stable sort, so cars that share a _CarNumbInGarage keep their order from
		// the Cars array.
		for( int n = 0; n < CarProperties._instance.Cars.Length; n++ )
		{
			LocalGarageOrder.Add(CarProperties._instance.Cars[n]);
		}
		LocalGarageOrder = LocalGarageOrder.OrderBy(x => x._CarNumbInGarage).ToList();
		// Copies the saved unlock key into the first matching definition, clearing the three lock
		// flags, and then hands the rest to Reiterate_Cars. If no car has a saved key, no
		// reiteration starts.
		for(int n= 0; n < CarProperties._instance.Cars.Length; n++)
		{
			if(P31Prefs.getBool("CarIsUnlock_" + CarProperties._instance.Cars[n]._CarName))
			{
				CarProperties._instance.Cars[n]._IsCarUnlocked = true;
				CarProperties._instance.Cars[n]._UnlockByCoin = false;
				CarProperties._instance.Cars[n]._UnlockByIAP = false;
				CarProperties._instance.Cars[n]._UnlockByLevel = false;
				StartCoroutine(Reiterate_Cars());
				break;
			}
		}
		// Waits for the end of the frame before fixing the list size and spawning the car.
		yield return new WaitForEndOfFrame();
		// counter starts at the list size; the Reiterate_Cars chain counts it down.
		CurrentListSize = CarProperties._instance.Cars.Length;
		counter = CurrentListSize;
	
		// Init runs before the old car is destroyed, so its FindObjectOfType<Cars> price lookups
		// still see the previous car if there was one.
		Init();
		Destroy(CurrentVisibleCar);
		carSpawnPoint.position = new Vector3(carSpawnPoint.position.x,1.5f,carSpawnPoint.position.z);
		CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		// Parents the car under the garageBaseObject of the main camera's MouseOrbitImproved
		// component.
		CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Rebuilds the list. For each of the first CurrentListSize cars that has a saved unlock key,
	/// it clears the lock flags, then stores a fresh copy of Cars sorted by _CarNumbInGarage.
	/// </summary>
	IEnumerator Reiterate_Cars()
	{
		LocalGarageOrder.Clear();
		for(int n= 0; n < CurrentListSize; n++)
		{
			if(P31Prefs.getBool("CarIsUnlock_" + CarProperties._instance.Cars[n]._CarName))
			{
				CarProperties._instance.Cars[n]._IsCarUnlocked = true;
				CarProperties._instance.Cars[n]._UnlockByCoin = false;
				CarProperties._instance.Cars[n]._UnlockByIAP = false;
				CarProperties._instance.Cars[n]._UnlockByLevel = false;
			}
		}
		for( int n = 0; n < CarProperties._instance.Cars.Length; n++ )
		{
			LocalGarageOrder.Add(CarProperties._instance.Cars[n]);
		}
		LocalGarageOrder = CarProperties._instance.Cars.OrderBy(x => x._CarNumbInGarage).ToList();
		yield return new WaitForEndOfFrame();
		// Starts another pass while counter is non-negative. Each pass decrements it, so a counter
		// of N allows N + 1 further passes.
		if(counter >= 0)
		{
			StartCoroutine(Reiterate_Cars());
			counter--;
		}
		
		// Init runs after every pass, so the buttons reflect the latest flags.
		Init();
	}

	/// <summary>
	/// Callers start this after a successful purchase, once the new unlock key is saved. It copies
	/// saved unlock keys into the definitions, rebuilds the sorted list, waits 0.25 s of scaled
	/// time and then refreshes the buttons through Init.
	/// </summary>
	public IEnumerator ReInit()
	{
		LocalGarageOrder.Clear();
		for(int n= 0; n < CurrentListSize; n++)
		{
			if(P31Prefs.getBool("CarIsUnlock_" + CarProperties._instance.Cars[n]._CarName))
			{
				CarProperties._instance.Cars[n]._IsCarUnlocked = true;
				CarProperties._instance.Cars[n]._UnlockByCoin = false;
				CarProperties._instance.Cars[n]._UnlockByIAP = false;
				CarProperties._instance.Cars[n]._UnlockByLevel = false;
			}
		}
		for( int n = 0; n < CarProperties._instance.Cars.Length; n++ )
		{
			LocalGarageOrder.Add(CarProperties._instance.Cars[n]);
		}
		LocalGarageOrder = CarProperties._instance.Cars.OrderBy(x => x._CarNumbInGarage).ToList();
		yield return new WaitForSeconds(0.25f);
		Init();
	}
	
	/// <summary>
	/// Refreshes the buttons, health bars, speed text and navigation for the current index without
	/// respawning the car. The police pack button is hidden every time.
	/// </summary>
	void Init()
	{
		PoliceCarPackButton.gameObject.SetActive(false);
		// Applies the same lock branches as PreInit: level only, coin only, IAP only, coin and
		// IAP, or unlocked. Any other combination on a locked car leaves the buttons untouched.
		if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked) {
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (false);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (true);
			OrText.SetActive (false);
			
			unlockByLevelText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;
		}
			
		else if (!LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked) {
			CoinsButton.gameObject.SetActive (true);
			IAPButton.gameObject.SetActive (false);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString();
			CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
		}
		else if (!LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked) {
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (true);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			// Searches the scene for any Cars component, because no car may be spawned yet during
			// the first Init. If none exists, the previous price text is kept.
			if (FindObjectOfType<Cars>() != null) {
				IAPButtonText.text = PlayerPrefs.GetString (FindObjectOfType<Cars> ().carName + "_IAP", "$ 3.99");
			}
			IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;			
		}
		else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (true);
			IAPButton.gameObject.SetActive (true);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			
			CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString();
			if (FindObjectOfType<Cars>() != null) {
				IAPButtonText.text = PlayerPrefs.GetString (FindObjectOfType<Cars> ().carName + "_IAP", "$ 3.99");
			}
			IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
			CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
		}
		else if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (false);
			SelectCurrentCar.gameObject.SetActive (true);
			unlockByLevel.gameObject.SetActive (false);
			OrText.SetActive (false);
			#region CARS
			// Writes the unlock key again for a car shown as unlocked, as PreInit does.
			Prime31.P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
			#endregion
		}

		// Lights six health bars by _Health; bar i is on when i < _Health.
		for (int i = 0; i < 6; i++)
		{
			if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
			{
				healthBars[i].GetComponent<Image>().sprite = barON;
			}
			else
			{
				healthBars[i].GetComponent<Image>().sprite = barOFF;
			}
		}

		CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "kph";

		// Index 0 disables Previous. An index at or beyond the last entry disables Next and
		// enables Previous. A middle index leaves both buttons as they were.
		if(RALVENIXGameConstants.Last_Current_Index == 0)
		{
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		}
		else if(RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count-1)
		{
			NextButton.interactable = false;
			PreviousButton.interactable = true;
		}
		else if(RALVENIXGameConstants.Last_Current_Index == 0)
		{
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		}

		// On arrival from the interim popup, the price is read by _CarName and the flag is
		// cleared, so this happens once.
		if(InterimScreen.comingFromInterimScreenPopup)
		{
			IAPButtonText.text = PlayerPrefs.GetString(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "_IAP", "$ 3.99");
			InterimScreen.comingFromInterimScreenPopup = false;
		}
	}


	void Update()

	{
		// The first frame only searches; refreshing starts on the next frame once a component is
		// found. After that object is destroyed, Unity's null check makes the field compare null,
		// and the search runs again.
		if(currentCarUpgrades == null)
		{
			currentCarUpgrades = FindObjectOfType<CarUpgrades>();
		}
		else
		{
			UpdateUpgradeButtons();
		}
		
		if(vehicleDamagePersistant == null)
		{
			vehicleDamagePersistant = FindObjectOfType<VehicleDamagePersistant>();
		}
		else
		{
			UpdateVehicleDamage();
		}

		// Shows "DRIVING" with the white sprite only when the saved CurrentCar equals this car's
		// _CarName, the car is unlocked, and the player did not arrive from the unlock popup. In
		// every other case it shows "DRIVE" in yellow.
		if(PlayerPrefs.GetString( "CurrentCar" ) == LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName &&
		   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked && !RALVENIXGameConstants.comingFromCarUnlockPopUp)
		{
			SelectCurrentCar.GetComponentInChildren<Text>(true).text = "DRIVING";
			SelectCurrentCar.GetComponent<Image>().sprite = WhiteSelected;
		}
		else
		{
			SelectCurrentCar.GetComponentInChildren<Text>(true).text = "DRIVE";
			SelectCurrentCar.GetComponent<Image>().sprite = YellowUnselected;
		}
		// Converts the 0-based index into the displayed number: index 0 shows 1.
		carnumb = RALVENIXGameConstants.Last_Current_Index+1;
		CarNumber.text = carnumb.ToString();
		// Each car's _PalleteColor must have at least four entries, because the swatches are
		// tinted from indexes 0 to 3 every frame.
		ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor[0];
		ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor[1];
		ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor[2];
		ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor[3];

		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
		// Clamps a negative credit balance to zero before displaying it.
		if(ScoreManager.CreditBalance < 0)
		{
			ScoreManager.CreditBalance = 0;
		}
		creditBalance.text = ScoreManager.CreditBalance.ToString();

		// Lerp with t = Time.deltaTime moves the camera that fraction of the remaining distance
		// each frame. At 60 fps that is about 1.7% per frame, so the camera slows as it
		// approaches. The offsets are local to the camera's parent.
		if(currentVehicleType == vehicleType.bus)
		{
			Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-2.24f, 1.2f, -9.02f), 1 * Time.deltaTime);
		}
		
		else if(currentVehicleType == vehicleType.miniBus)
		{
			Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-1.04f, -1.31f, -11.19f), 1 * Time.deltaTime);
		}
		else if(currentVehicleType == vehicleType.car)
		{
			Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-0.15f, -2.11f, -12.7f), 1 * Time.deltaTime);
		}

        // Caches the first Cars component found, so the color-panel rules below run once a car
        // exists.
        if( TempCarForColorPallete == null && FindObjectOfType<Cars>() != null )
        {
            TempCarForColorPallete = FindObjectOfType<Cars>();
        }

        if( TempCarForColorPallete != null )
        {
            // Reapplies PreInit's color-panel rules every frame. When the picker is bought, any
            // panel toggle that conflicts with them, such as CloseSlider reopening the swatches,
            // is undone on the next frame. Without the picker, the swatch parents and the slider
            // button are set, but the purchase offer is left alone.
            if( TempCarForColorPallete.carName == "Topsy_Turvy_Bus" ||
				TempCarForColorPallete.carName == "Minibird_Bus" || 
				TempCarForColorPallete.carName == "Monster_Bus" )
            {
                if( RALVENIXGameConstants.IsColorPickerPurchased ) {

					if(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "monster_bus" || 
					   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Bmw_PoliceCar" || 
					   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Lamborghini_PoliceCar" || 
					   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "London_Taxi" )
					{
						ColorButtonParent.SetActive(false);
						ColorSliderPurchase.SetActive(false);
						ColorSliderParent.SetActive(false);
					}
					else {
						
						ColorButtonParent.SetActive(false);
						ColorSliderPurchase.SetActive(false);
						ColorSliderParent.SetActive(true);
					}
                }
                else {

                    ColorButton_1.transform.parent.gameObject.SetActive(false);
                    ColorButton_2.transform.parent.gameObject.SetActive(false);
                    ColorButton_3.transform.parent.gameObject.SetActive(false);
                    ColorButton_4.transform.parent.gameObject.SetActive(false);
                    ColorSliderButton.gameObject.SetActive(true);
                }
            }
            else if( RALVENIXGameConstants.IsColorPickerPurchased ) {

				if(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "monster_bus" || 
				   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Bmw_PoliceCar" || 
				   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Lamborghini_PoliceCar" || 
				   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "London_Taxi" )
				{
					ColorButtonParent.SetActive(false);
					ColorSliderPurchase.SetActive(false);
					ColorSliderParent.SetActive(false);
				}
				else {
					
					ColorButtonParent.SetActive(false);
					ColorSliderPurchase.SetActive(false);
					ColorSliderParent.SetActive(true);
				}
            }
            else {

                ColorButton_1.transform.parent.gameObject.SetActive(true);
                ColorButton_2.transform.parent.gameObject.SetActive(true);
                ColorButton_3.transform.parent.gameObject.SetActive(true);
                ColorButton_4.transform.parent.gameObject.SetActive(true);

				ColorSliderButton.gameObject.SetActive(true);
            }
        }


		// Both fuel readouts are refreshed every frame, even when nothing has changed.
		UpdateCarFuel();
		UpdateFuelPerCar();
	}

	/// <summary>
	/// Depends on NextButton being disabled at the last car, because the index is incremented and
	/// used to index the list before any range check.
	/// </summary>
	public void _Next()

	{
		RALVENIXGameConstants.Last_Current_Index++;
		// The analytics names use the 1-based car number, followed by the prefab name.
		GAHelper.LogEventST ("View Car " + (RALVENIXGameConstants.Last_Current_Index + 1) +" - "+ LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Tapped");
		GAHelper.LogEvent ("View Car " + RALVENIXGameConstants.GetCarName (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName), "Tapped");
		PoliceCarPackButton.gameObject.SetActive(false);
			
		// Destroys the old car before its replacement is spawned at the same point.
		Destroy(CurrentVisibleCar);

		carSpawnPoint.position = new Vector3(carSpawnPoint.position.x,1.5f,carSpawnPoint.position.z);
		CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position,carSpawnPoint.rotation) as GameObject;
		CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;

		// Resets the type to car before SetCarCamera, which only changes it for the listed bus
		// names.
		currentVehicleType = vehicleType.car;
		SetCarCamera();

		// Applies the same lock branches as PreInit: level text, coin only, IAP only, coin and IAP
		// with the "or" text, or unlocked with the drive button.
		if (RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count)
		{
			
			if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
			{
				
				CoinsButton.gameObject.SetActive (false);
				IAPButton.gameObject.SetActive (false);
				SelectCurrentCar.gameObject.SetActive (false);
				unlockByLevel.gameObject.SetActive (true);
				unlockByLevelText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;
				OrText.SetActive (false);
			}
			
			else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
			{
				
				CoinsButton.gameObject.SetActive (true);
				IAPButton.gameObject.SetActive (false);
				SelectCurrentCar.gameObject.SetActive (false);
				unlockByLevel.gameObject.SetActive (false);
				
				CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString();
				CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
				OrText.SetActive (false);
			}
				
			else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
			{
				CoinsButton.gameObject.SetActive (false);
				IAPButton.gameObject.SetActive (true);
				
				SelectCurrentCar.gameObject.SetActive (false);
				unlockByLevel.gameObject.SetActive (false);
				IAPButtonText.text = PlayerPrefs.GetString(CurrentVisibleCar.GetComponent<Cars>().carName + "_IAP", "$ 3.99");
				IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
				OrText.SetActive (false);
			}
			else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
			{
				CoinsButton.gameObject.SetActive (true);
				IAPButton.gameObject.SetActive (true);
				
				SelectCurrentCar.gameObject.SetActive (false);
				unlockByLevel.gameObject.SetActive (false);
				CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString();
				
				IAPButtonText.text = PlayerPrefs.GetString(CurrentVisibleCar.GetComponent<Cars>().carName + "_IAP", "$ 3.99");
				IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
				CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
				OrText.SetActive (true);
			}
			else if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
			{
				CoinsButton.gameObject.SetActive (false);
				IAPButton.gameObject.SetActive (false);
				
				SelectCurrentCar.gameObject.SetActive (true);
				unlockByLevel.gameObject.SetActive (false);
				OrText.SetActive (false);
				#region CARS
				Prime31.P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
				#endregion
			}

			// Lights six health bars: bar i is on when i < _Health.
			for (int i = 0; i < 6; i++)
			{
				if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
				{
					healthBars[i].GetComponent<Image>().sprite = barON;
				}
				else
				{
					healthBars[i].GetComponent<Image>().sprite = barOFF;
				}
			}

			CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "kph";
			
		}

		// At or beyond the last entry, Next is disabled. Any positive index re-enables Previous.
		// Index 0 re-enables Next.
		if(RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count-1)
		{
			NextButton.interactable = false;
			PreviousButton.interactable = true;
		}
		else if (RALVENIXGameConstants.Last_Current_Index > 0)
		{
			PreviousButton.interactable = true;
		}
		else
		{
			NextButton.interactable = true;
		}
		
		// Once the picker is bought, the four listed cars hide every color panel and all other
		// cars show only the slider.
		if (RALVENIXGameConstants.IsColorPickerPurchased)
		{
			if(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "monster_bus" || 
			   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Bmw_PoliceCar" || 
			   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Lamborghini_PoliceCar" || 
			   LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "London_Taxi" )
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(false);
			}
			else {
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
		}

		// Restores the slider position saved for the newly selected car.
		ColorSlider.value = PlayerPrefs.GetFloat( LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal" );
	}

	/// <summary>
	/// Depends on PreviousButton being disabled at index 0, because the index is decremented and
	/// used to index the list before any range check.
	/// </summary>
	public void _Previous()
	{
		RALVENIXGameConstants.Last_Current_Index--;
		GAHelper.LogEventST ("View Car " + (RALVENIXGameConstants.Last_Current_Index + 1) +" - "+ LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Tapped");
		GAHelper.LogEvent ("View Car " + RALVENIXGameConstants.GetCarName (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName), "Tapped");
		PoliceCarPackButton.gameObject.SetActive(false);
		
		Destroy(CurrentVisibleCar);
		carSpawnPoint.position = new Vector3(carSpawnPoint.position.x,1.5f,carSpawnPoint.position.z);
		CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;

		currentVehicleType = vehicleType.car;
		SetCarCamera();

		// Applies the same lock branches as in _Next, except that the level-only branch does not
		// touch OrText.
		if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (false);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (true);
			unlockByLevelText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevelText;
		}
		
		else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (true);
			IAPButton.gameObject.SetActive (false);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString();
			CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
			OrText.SetActive (false);
		}
		
		else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && !LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (true);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			IAPButtonText.text = PlayerPrefs.GetString(CurrentVisibleCar.GetComponent<Cars>().carName + "_IAP", "$ 3.99");
			IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
			OrText.SetActive (false);
		}
		else if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByLevel && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && !LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (true);
			IAPButton.gameObject.SetActive (true);
			SelectCurrentCar.gameObject.SetActive (false);
			unlockByLevel.gameObject.SetActive (false);
			CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString();
			
			IAPButtonText.text = PlayerPrefs.GetString(CurrentVisibleCar.GetComponent<Cars>().carName + "_IAP", "$ 3.99");
			IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
			CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
			OrText.SetActive (true);
		}
		else if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			CoinsButton.gameObject.SetActive (false);
			IAPButton.gameObject.SetActive (false);
			
			SelectCurrentCar.gameObject.SetActive (true);
			unlockByLevel.gameObject.SetActive (false);
			OrText.SetActive (false);
			#region CARS
			Prime31.P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
			#endregion
		}

		// The range check guards only the health bars and speed text; everything above has already
		// indexed the list.
		if (RALVENIXGameConstants.Last_Current_Index >= 0 && RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count)
		{
			for (int i = 0; i < 6; i++)
			{
				if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
				{
					healthBars[i].GetComponent<Image>().sprite = barON;
				}
				else
				{
					healthBars[i].GetComponent<Image>().sprite = barOFF;
				}
			}



			CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "kph";
		}
		
		// Index 0 disables Previous, and a positive index re-enables Next.
		if(RALVENIXGameConstants.Last_Current_Index == 0)
		{
			PreviousButton.interactable = false;
			NextButton.interactable = true;
		}
		else if(RALVENIXGameConstants.Last_Current_Index > 0)
		{
			NextButton.interactable = true;
		}
		else
		{
			PreviousButton.interactable = true;
		}
		
		// This branch shows the slider for every car. Update reapplies the exclusions for the four
		// listed cars on the next frame.
		if (RALVENIXGameConstants.IsColorPickerPurchased)
		{
			ColorButtonParent.SetActive(false);
			ColorSliderPurchase.SetActive(false);
			ColorSliderParent.SetActive(true);
		}
		// Restores the slider position saved for the newly selected car.
		ColorSlider.value  =  PlayerPrefs.GetFloat( LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal" );
	}
	
	/// <summary>
	/// The tap is logged before the reachability check, so analytics record it even when the device
	/// is offline.
	/// </summary>
	public void IAPPurchaseButton()
	{
		GAHelper.LogEventST ("Unlock car - cumulative", "Tapped");
		GAHelper.LogEventST ("Get Car IAP " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName +"-"+ RALVENIXGameConstants.Last_Current_Index, "Tapped");
		GAHelper.LogEventST ("Get Car IAP " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName +"-"+ (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", CarProperties._instance.Cars [RALVENIXGameConstants.Last_Current_Index]._CarName+" "+RALVENIXGameConstants.Last_Current_Index, 1);
		GAHelper.LogEventST ("Get Car IAP " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName +"-"+ (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "Garage", 1);
		GAHelper.LogRichEvent ("Get Car IAP " + (RALVENIXGameConstants.Last_Current_Index + 1));
		// Only network reachability is checked here. The purchase itself finishes later, in the
		// callback.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// Starts a purchase only for a car that can be bought with real money and has an
			// _IAP_id.
			if(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP && LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAP_id != null)
			{
				// On success, the callback unlocks the achievement, saves the unlock key, makes
				// this car the saved CurrentCar, logs the sale and starts ReInit so the buttons
				// switch to drive. On failure it only logs the error.
				Prime31.IAP.purchaseNonconsumableProduct(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAP_id, (bool didSucceed, string error) => {
					if (!didSucceed)
					{
						Debug.Log ("purchase error: " + error);
					} else
					{
					
					// Save Purchase on game
						GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_Automobile_Specialist);
						// The callback reads Last_Current_Index when it runs, not when the
						// purchase was started.
						Prime31.P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
						PlayerPrefs.SetString ("CurrentCar", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
						PlayerPrefs.Save ();
						
						GAHelper.LogEventST ("Buy Car IAP - Cumulative", "Tapped");
					
						string carName = CarProperties._instance.Cars [RALVENIXGameConstants.Last_Current_Index]._CarName;
						GAHelper.LogEventST ("Buy Car IAP " + carName, "Current Played Level", "missions-" + RALVENIXGameConstants.startLevelNo, 1);
						GAHelper.LogEventST ("Buy Car IAP " + carName, "Car name and no",carName+" "+ CarProperties._instance.Cars [RALVENIXGameConstants.Last_Current_Index]._CarNumbInGarage, 1);
						GAHelper.LogEventST ("Buy Car IAP " + carName, "Source", "Garage", 1);
						GAHelper.LogEventST ("Buy Car IAP " + carName, "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString(), 1);
						GAHelper.LogEventST ("Buy Car IAP " + carName, "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
						GAHelper.LogRichEvent ("Buy Car " + carName);
					
						StartCoroutine(ReInit());
					}
				});
			}
		} else
		{
			// Shows the native alert through EtceteraAndroid and starts no purchase.
			EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	/// <summary>
	/// Does nothing unless the selected car can be unlocked with coins.
	/// </summary>
	public void CoinPurchaseButton()
	{

		if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin)
		{
			Debug.Log("coin blanc :" + PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) + "current coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue);
			// An equal balance is enough: a balance of 500 and a price of 500 goes ahead and
			// leaves 0.
			if (ScoreManager.GetCoinBalance() >= LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue)
			{
				GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_Automobile_Specialist);
				
				// For analytics only, the price is compared with the purchased-coin count to log
				// the spend as bought or earned.
				if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index].CoinValue < ScoreManager.GetPurchasedCoins()) {
					GAHelper.LogEvent ("Unlock Car " + RALVENIXGameConstants.Last_Current_Index + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Coins Used ", "Bought", 1);
				} else if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index].CoinValue >= ScoreManager.GetPurchasedCoins()) {
					GAHelper.LogEvent ("Unlock Car " + RALVENIXGameConstants.Last_Current_Index, "Coins Used ", "Earned", 1);
				}

				// The new balance is the stored balance minus the price; for example, 1200 - 500
				// stores 700.
				P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) - LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue);
				// The saved unlock key is what ReInit later copies into the car definition.
				Prime31.P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
				PlayerPrefs.SetString ("CurrentCar", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);

				GAHelper.LogEventST ("Unlock car - cumulative", "Tapped");

				// If purchased coins cover at least 80% of the price, the spend counts as bought,
				// and the purchased balance drops by the full price, never below 0. Price 500 with
				// 450 purchased: 400 <= 450, so the purchased balance becomes max(0, 450 - 500) =
				// 0. Price 500 with 300 purchased counts as earned and leaves the purchased
				// balance unchanged.
				if ((LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index].CoinValue * 0.8f) <= P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0)) {
					P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, Math.Max(0, ScoreManager.GetPurchasedCoins() - LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue));
					GAHelper.LogEventST ("Spend Coins", "car bought", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString(), 1);
					GAHelper.LogEventST ("Levelwise coin spent mission - " + RALVENIXGameConstants.startLevelNo, "car : Bought", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString(), 1);
				} else {
					GAHelper.LogEventST ("Spend Coins", "car earned", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString(), 1);
					GAHelper.LogEventST ("Levelwise coin spent mission - " + RALVENIXGameConstants.startLevelNo, "car : Earned", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString(), 1);
				}
				
				// Saves PlayerPrefs before the balance text is read back.
				PlayerPrefs.Save ();
				coinBalance.text = ScoreManager.GetCoinBalance().ToString();
				string carNo = (RALVENIXGameConstants.Last_Current_Index + 1).ToString ();
				GAHelper.LogEventST ("Unlock Car " + carNo +"-"+LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Current level played", RALVENIXGameConstants.startLevelNo.ToString(), 1);
				GAHelper.LogEventST ("Unlock Car " + carNo+"-"+LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Car name and no",LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "-" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarNumbInGarage, 1);
				GAHelper.LogEventST ("Unlock Car " + carNo+"-"+LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Source", "Garage", 1);
				GAHelper.LogEventST ("Unlock Car " + carNo+"-"+LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString(), 1);
				GAHelper.LogEventST ("Unlock Car " + carNo+"-"+LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
				
				// This check runs after the purchased balance has been reduced. In the 450
				// example, 400 <= 0 is false here, so these events log "Earned" for the same
				// purchase.
				if ((LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index].CoinValue * 0.8f) <= P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0)) {
					
					GAHelper.LogEventST ("Unlock Car " + carNo, "Coins Used", "Bought", 1);
					GAHelper.LogEventST ("Spend Coins", "Car baught", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString(), 1);
				} else {
					
					GAHelper.LogEventST ("Unlock Car " + carNo, "Coins Used", "Earned", 1);
					GAHelper.LogEventST ("Spend Coins", "Car earned", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString(), 1);
				}

				GAHelper.LogEvent("Unlock Car " + RALVENIXGameConstants.Last_Current_Index.ToString(), string.Format("Chapter {0}:{1}", RALVENIXGameConstants.ChapterName(), RALVENIXGameConstants.LastUnlockedLevel), LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index].CoinValue.ToString(), 1);

				// GarageGApopUp only chooses the analytics source label.
				if (RALVENIXGameConstants.GarageGApopUp) {
					GAHelper.LogEvent ("Unlock Car " + RALVENIXGameConstants.Last_Current_Index, "Source", "PopUp", 1);
				} else {
					GAHelper.LogEvent ("Unlock Car " + RALVENIXGameConstants.Last_Current_Index, "Source", "None", 1);
				}
				GAHelper.LogRichEvent("Unlock Car " + RALVENIXGameConstants.Last_Current_Index);

				// ReInit copies the new unlock into the car definition and refreshes the buttons.
				StartCoroutine(ReInit());
			}
			else
			{
				// The same popup object is also used by the upgrade methods, each with its own
				// text.
				notEnoughCoinsText.text = "Shucks. You don't have enough coins to unlock this car!";
				CarLockedPopUp.SetActive(true);
			}
		}
	}
	
	public void LaterCar()
	{
		CarLockedPopUp.SetActive(false);
	}

	/// <summary>
	/// Closes the locked-car popup and opens store panel 1.
	/// </summary>
	public void CarPopUpStore()
	{
	
		CarLockedPopUp.SetActive(false);
		OpenStore(1);
	}

	/// <summary>
	/// Closes the popup that appears when the color picker cannot be afforded.
	/// </summary>
	public void LaterColorSlider()
	{
		NotEnoughCoinsSlider.SetActive(false);
	}
	
	/// <summary>
	/// Closes that popup and opens store panel 1.
	/// </summary>
	public void ColorSliderStore()
	{
		NotEnoughCoinsSlider.SetActive(false);
		OpenStore(1);
	}
	/// <summary>
	/// Saves the shown car's Cars.carName as CurrentCar and then routes to the next scene according
	/// to the flag that brought the player here. Paths that return early skip the final event.
	/// </summary>
	public void SelectCar()
	{
		SelectCurrentCar.GetComponentInChildren<Text>(true).text = "DRIVING";
		// Uses whichever Cars component FindObjectOfType finds in the scene, which is normally the
		// single spawned car.
		PlayerPrefs.SetString ("CurrentCar", FindObjectOfType<Cars>().carName);
		PlayerPrefs.Save ();
		// The "all in one" flag is consumed here, so its event is logged only for the first car
		// chosen afterwards.
		if(RALVENIXGameConstants.allInOneJustPurchased)
		{
			RALVENIXGameConstants.allInOneJustPurchased = false;
			GAHelper.LogEventST("All Car IAP - car used","car name and no" , PlayerPrefs.GetString("CurrentCar")+" "+(RALVENIXGameConstants.Last_Current_Index + 1), 1);
		}
		GAHelper.LogEventST("Select Car - Cumulative","Tapped");
		GAHelper.LogEventST ("Select Car" + (RALVENIXGameConstants.Last_Current_Index + 1) +"-"+ LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "Current Level played",RALVENIXGameConstants.startLevelNo.ToString(), 1);
		GAHelper.LogEventST ("Select Car" + (RALVENIXGameConstants.Last_Current_Index + 1) +"-"+ LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, "car name and no", PlayerPrefs.GetString("CurrentCar")+"-" +RALVENIXGameConstants.Last_Current_Index, 1);
		
		// After an unlock popup, GetFuelByName is called with false as a check. With no fuel left,
		// the NotEnoughFuel scene loads on top and the garage stays open. Otherwise it is called
		// again with true, and the next level loads.
		if(RALVENIXGameConstants.comingFromCarUnlockPopUp)
		{
			RALVENIXGameConstants.comingFromCarUnlockPopUp = false;
			
			// Can play after Car Unlock
			if (DateMaster.instance.GetFuelByName (PlayerPrefs.GetString ("CurrentCar"), false) <= 0)
			{
				print("not enough fuel!!!!");
				SceneManager.LoadScene ("NotEnoughFuel", LoadSceneMode.Additive);
				return;
			}	

			DateMaster.instance.GetFuelByName (PlayerPrefs.GetString ("CurrentCar"), true); 

			LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.nextLevelNumber);
		}
		else if (RALVENIXGameConstants.GarageFromLevelEnd)
		{
			RALVENIXGameConstants.GarageFromInterimScreen = false;
			// While offline, the popup blocks play in Chapter1 only after startLevelNo exceeds
			// Grace_plays, and in every other mode at once.
			if (RALVENIXGameConstants.startLevelNo > RALVENIXGameConstants.Grace_plays && RALVENIXGameConstants.GameMode == "Chapter1" && 
			    Application.internetReachability == NetworkReachability.NotReachable)
			{
				noInternetPopup.SetActive(true);
				GAHelper.LogEventST("Grace Play - Popup Shown","Tapped");
				RALVENIXGameConstants.gracePlayPopUpShown = true;
			}
			else if (RALVENIXGameConstants.GameMode != "Chapter1" && Application.internetReachability == NetworkReachability.NotReachable)
			{
				noInternetPopup.SetActive(true);
				GAHelper.LogEventST ("Grace Play - Popup Shown", "Tapped");
				RALVENIXGameConstants.gracePlayPopUpShown = true;
			}
			else
			{
				if (DateMaster.instance.GetFuelByName (PlayerPrefs.GetString ("CurrentCar"), false) <= 0)
				{
					print("not enough fuel!!!!");
					SceneManager.LoadScene ("NotEnoughFuel", LoadSceneMode.Additive);
					return;
				}	
				
				DateMaster.instance.GetFuelByName (PlayerPrefs.GetString ("CurrentCar"), true); 

				Debug.Log("IsLevelUnlocked " + ScoreManager.IsLevelUnlocked(GameManager.gameManager.nextLevelNumber));

				RALVENIXGameConstants.GarageFromLevelEnd = false;

				// The License and Academy branches go back to level select at levels 25 and 50
				// respectively. Otherwise the next level loads if it is unlocked, and the current
				// level is replayed if it is not.
				if(GameManager.gameManager.thisLevelNumber == 25 && RALVENIXGameConstants.GameMode == "License")
				{
					SceneManager.LoadScene("LevelSelectLicenseTest");
				}
				else if(GameManager.gameManager.thisLevelNumber == 50 &&  RALVENIXGameConstants.GameMode == "Academy")
				{
					SceneManager.LoadScene("LevelSelect");
				}
				else if (ScoreManager.IsLevelUnlocked(GameManager.gameManager.nextLevelNumber))
				{
					LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.nextLevelNumber);
				}
				else
				{
					LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.thisLevelNumber);
				}
			}
		
		}
		else if (RALVENIXGameConstants.GarageFromLevelSelect)
		{
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
			// Tries "Chapter0" to "Chapter10"; only the mode string that matches loads its level
			// select scene.
			for(int chapter = 0; chapter<11;chapter++)
			{
				if(RALVENIXGameConstants.GameMode == "Chapter"+chapter)
					SceneManager.LoadScene("LevelSelect_Chapter_" + chapter);
			}
			// FreeDrive goes to chapter select. A mode matching no branch loads nothing and leaves
			// the garage open.
			if(RALVENIXGameConstants.GameMode == "FreeDrive")
			{
				SceneManager.LoadScene("ChapterSelect");
			}
		}		
		else
		{
			// With no origin flag set, the garage returns to chapter select.
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
		}

		GAHelper.LogEvent("Select Car", "Tapped");
	}

	/// <summary>
	/// Records the shown car for Start and passes 3 to Deals.LastOpenPack before loading Deals.
	/// </summary>
	public void OpenPoliceCarPack()
	{
		Deals.LastOpenPack = 3;
		CarNumberFromGarageToDeals = RALVENIXGameConstants.Last_Current_Index;
		DealsFromGarage = true;
		SceneManager.LoadScene("Deals");
	}
	
	/// <summary>
	/// Bar i is lit when i &lt; currentFuel; 3 fuel on 5 bars lights bars 0 to 2.
	/// </summary>
	public void UpdateCarFuel()
	{
		int currentFuel = VehicleFuel.instance.currentFuel;
		nextFuelInText.text = VehicleFuel.instance.nextFuelInTime;

		for(int i = 0; i < fuelBars.Length; i++)
		{
			if(i < currentFuel)
			{
				fuelBars[i].sprite = fuelBarON;
			}
			else
			{
				fuelBars[i].sprite = fuelBarOFF;
			}
		}
	}

	/// <summary>
	/// Needs a VehicleFuelPerCar on every car prefab, because the component is used without a null
	/// check. Nothing happens while no car is spawned.
	/// </summary>
	public void UpdateFuelPerCar()
	{
		if(CurrentVisibleCar != null)
		{
			int currentFuel = CurrentVisibleCar.GetComponent<VehicleFuelPerCar>().currentFuel;
			nextFuelInTextPerCar.text = CurrentVisibleCar.GetComponent<VehicleFuelPerCar>().nextFuelInTime;

			for(int i = 0; i < fuelBarsPerCar.Length; i++)
			{
				if(i < currentFuel)
				{
					fuelBarsPerCar[i].sprite = fuelBarON;
				}
				else
				{
					fuelBarsPerCar[i].sprite = fuelBarOFF;
				}
			}
		}
	}

	/// <summary>
	/// Runs every frame once an upgrade component exists. The cost texts show the next upgrade's
	/// cost, indexed by the current level, and the bars light levels 0 to the current one.
	/// </summary>
	public void UpdateUpgradeButtons()
	{
		if(currentCarUpgrades != null)
		{
			carName.text = currentCarUpgrades.GetComponent<Cars>().carName;
			// Each cost array needs an entry at index 2, because it is read before "Max" replaces
			// the text at the top level.
			engineUpgradeCostText.text = currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed].upgradeCost.ToString();
			brakesUpgradeCostText.text = currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes].upgradeCost.ToString();
			handlingUpgradeCostText.text = currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling].upgradeCost.ToString();
			
			for(int i = 0; i < engineBars.Length; i++)
			{
				if(i <= currentCarUpgrades.CurrentLevelSpeed)
				{
					engineBars[i].sprite = upgradeON;
				}
				else
				{
					engineBars[i].sprite = upgradeOFF;
				}
			}

			for(int i = 0; i < brakesBars.Length; i++)
			{
				if(i <= currentCarUpgrades.CurrentLevelBrakes)
				{
					brakesBars[i].sprite = upgradeON;
				}
				else
				{
					brakesBars[i].sprite = upgradeOFF;
				}
			}

			for(int i = 0; i < handlingBars.Length; i++)
			{
				if(i <= currentCarUpgrades.CurrentLevelHandling)
				{
					handlingBars[i].sprite = upgradeON;
				}
				else
				{
					handlingBars[i].sprite = upgradeOFF;
				}
			}

			// Level 2 is the cap: its button is disabled and its cost text reads "Max". Below 2
			// the button is re-enabled.
			if(currentCarUpgrades.CurrentLevelSpeed >= 2)
			{
				speedUpgradeButton.interactable = false;
				engineUpgradeCostText.text = "Max";
			}
			else
			{
				speedUpgradeButton.interactable = true;
			}

			if(currentCarUpgrades.CurrentLevelBrakes >= 2)
			{
				brakeUpgradeButton.interactable = false;
				brakesUpgradeCostText.text = "Max";
			}
			else
			{
				brakeUpgradeButton.interactable = true;
			}

			if(currentCarUpgrades.CurrentLevelHandling >= 2)
			{
				handlingUpgradeButton.interactable = false;
				handlingUpgradeCostText.text = "Max";
			}
			else
			{
				handlingUpgradeButton.interactable = true;
			}
		}
		
		// A locked car disables all three upgrade buttons, whatever the levels are.
		if(!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
		{
			speedUpgradeButton.interactable = false;
			brakeUpgradeButton.interactable = false;
			handlingUpgradeButton.interactable = false;
		}
	}

	/// <summary>
	/// Repaints ten health bars from the current damage. Because it runs every frame, it replaces
	/// the bars that Init drew from _Health.
	/// </summary>
	public void UpdateVehicleDamage()
	{
		repairCost.text = vehicleDamagePersistant.GetCostOfRepair().ToString();
		damageSlider.value = vehicleDamagePersistant.GetCurrentDamage();

		// Bar i is on when damage > i and off otherwise, and a bar with damage strictly between i
		// and i + 1 becomes half. For damage 3.4, bars 0 to 2 are on, bar 3 is half, and bars 4 to
		// 9 are off.
		for (int i = 0; i < 10; i++)
		{
			if (vehicleDamagePersistant.GetCurrentDamage() > i)
			{
				healthBars[i].GetComponent<Image>().sprite = barON;
			}
			else
			{
				healthBars[i].GetComponent<Image>().sprite = barOFF;
			}
			if(vehicleDamagePersistant.GetCurrentDamage() > i && vehicleDamagePersistant.GetCurrentDamage() < i + 1)
			{
				healthBars[i].GetComponent<Image>().sprite = halfHealth;
			}
		}
		// Below 0.5, the first bar shows the critical sprite, replacing the half sprite set above.
		if(vehicleDamagePersistant.GetCurrentDamage() < 0.5f)
		{
			healthBars[0].GetComponent<Image>().sprite = criticalBar;
		}
	}

	/// <summary>
	/// Does nothing at level 2 or while no upgrade component is found. Otherwise it charges the
	/// cost of the current level, then raises the level; the events below read that cost again at
	/// level - 1.
	/// </summary>
	public void UpgradeCarSpeed()
	{
		if(currentCarUpgrades != null && currentCarUpgrades.CurrentLevelSpeed < 2)
		{
			if (ScoreManager.GetCoinBalance() >= currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed].upgradeCost)
			{
				// Deducts the cost at the current level: level 0 with cost 300 on a balance of
				// 1000 stores 700.
				P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed].upgradeCost);
				currentCarUpgrades.CurrentLevelSpeed++;
				GAHelper.LogEventST ("Upgrade Car - Cumulative", "Engine", currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Engine " + currentCarUpgrades.CurrentLevelSpeed, RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName+" "+ RALVENIXGameConstants.Last_Current_Index, 1);

				// Uses the same 80% rule as CoinPurchaseButton: purchased coins covering at least
				// 80% of the cost mark it bought, and reduce the purchased count by the full cost,
				// never below 0.
				if ((currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost * 0.8f) <= P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0)) {
					GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Bought", 1);
					P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, Math.Max(0, ScoreManager.GetPurchasedCoins() - currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost));
					GAHelper.LogEventST ("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Engine : Bought", currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
					GAHelper.LogEventST ("Spend Coins", "Upgrade bought", currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
				} else {
					GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Earned", 1);
					GAHelper.LogEventST ("Spend Coins", "Upgrade earned", currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
					GAHelper.LogEventST ("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Engine : Earned", currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
				}
				
				GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "garage", 1);

				PlayerPrefs.Save();
				// Reads the cost at the new level, so the array needs an entry at index 2.
				print("cost speed upgrade :" + currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed].upgradeCost + " " +currentCarUpgrades.GetComponent<Cars>().carName);
				coinBalance.text = ScoreManager.GetCoinBalance().ToString();
			}
			else
			{
				notEnoughCoinsText.text = "Shucks. You don't have enough coins to upgrade this car!";
				CarLockedPopUp.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Works like UpgradeCarSpeed, but on brakeUpgrades and CurrentLevelBrakes, also capped at 2.
	/// </summary>
	public void UpgradeCarBrakes()
	{
		if(currentCarUpgrades != null && currentCarUpgrades.CurrentLevelBrakes < 2)
		{
			if (ScoreManager.GetCoinBalance() >= currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes].upgradeCost)
			{
				P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes].upgradeCost);
				currentCarUpgrades.CurrentLevelBrakes++;
				GAHelper.LogEventST ("Upgrade Car - Cumulative", "Brakes", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), " Brakes " + currentCarUpgrades.CurrentLevelBrakes, RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName+" "+ RALVENIXGameConstants.Last_Current_Index, 1);

				// Applies the same 80% bought-or-earned rule to the brake cost just paid.
				if ((currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost * 0.8f) <= P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0)) {
					GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Bought", 1);
					P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, Math.Max(0, ScoreManager.GetPurchasedCoins() - currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost));
					GAHelper.LogEventST ("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Brakes : Bought", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
					GAHelper.LogEventST ("Spend Coins", "Upgrade bought", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
				} else {
					GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Earned", 1);
					GAHelper.LogEventST ("Spend Coins", "Upgrade earned", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
					GAHelper.LogEventST ("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Brakes : Earned", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
				}
				GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "garage", 1);
				PlayerPrefs.Save();
				coinBalance.text = ScoreManager.GetCoinBalance().ToString();
			}
			else
			{
				notEnoughCoinsText.text = "YOU DO NOT HAVE ENOUGH COINS TO UPGRADE THIS CAR!";
				CarLockedPopUp.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Works like UpgradeCarSpeed, but on handlingUpgrades and CurrentLevelHandling, capped at 2.
	/// Here PlayerPrefs is saved right after the level rises.
	/// </summary>
	public void UpgradeCarHandling()
	{
		if(currentCarUpgrades != null && currentCarUpgrades.CurrentLevelHandling < 2)
		{
			if (ScoreManager.GetCoinBalance() >= currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling].upgradeCost)
			{
				P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling].upgradeCost);
				currentCarUpgrades.CurrentLevelHandling++;
				PlayerPrefs.Save();
				GAHelper.LogEventST ("Upgrade Car - Cumulative", "Handling", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), " Grip " + currentCarUpgrades.CurrentLevelHandling, RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(), 1);
				GAHelper.LogEventST ("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName+" "+ RALVENIXGameConstants.Last_Current_Index, 1);

				// Applies the same 80% bought-or-earned rule to the handling cost just paid.
				if ((currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost * 0.8f) <= P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0)) {
					GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Bought", 1);
					P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, Math.Max(0, ScoreManager.GetPurchasedCoins() - currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost));
					GAHelper.LogEventST ("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Handling : Bought", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
					GAHelper.LogEventST ("Spend Coins", "Upgrade bought", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
				} else {
					GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Earned", 1);
					GAHelper.LogEventST ("Spend Coins", "Upgrade earned", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
					GAHelper.LogEventST ("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Handling : Earned", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
				}

				GAHelper.LogEventST ("Upgrade Car" +  (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "garage", 1);
				coinBalance.text = ScoreManager.GetCoinBalance().ToString();
			}
			else
			{
				notEnoughCoinsText.text = "YOU DO NOT HAVE ENOUGH COINS TO UPGRADE THIS CAR!";
				CarLockedPopUp.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Maps the slider value to a color only while the slider panel is active in the hierarchy,
	/// then saves the value for the selected car.
	/// </summary>
	public void ColorSliderValueChange ()
	{

		if( ColorSliderParent.activeInHierarchy == true ) {
			
			// 0 to 1 fades from red to green. At 0.3, r = 0.7, g = 0.3, b = 0.
			if( ColorSlider.value >= 0 && ColorSlider.value <= 1  ) {

				
				ColorFromSlider.r = 1 - ColorSlider.value;
				ColorFromSlider.g = ColorSlider.value;
				ColorFromSlider.b = 0;

				SliderColorApplication( ColorFromSlider );
			}
			
			else if ( ColorSlider.value > 1 && ColorSlider.value <= 2 ) {

				float temp = ( ColorSlider.value - 1 ) / 1;

				ColorFromSlider.g = 1 - temp;
				ColorFromSlider.b = temp;
				ColorFromSlider.r = 0;

				SliderColorApplication( ColorFromSlider );
			}
			
			else if ( ColorSlider.value > 2 && ColorSlider.value <= 3 ) {

				float temp = ( ColorSlider.value - 2 ) / 1;

				ColorFromSlider.g = 0;
				ColorFromSlider.b = 1 - temp;
				ColorFromSlider.r = temp;

				SliderColorApplication( ColorFromSlider );
			}
			
			else if ( ColorSlider.value > 3 && ColorSlider.value <= 4 ) {
				
				float temp = ( ColorSlider.value - 3 ) / 1;
				
				ColorFromSlider.g = 0;
				ColorFromSlider.b = 0;
				ColorFromSlider.r = 1 - temp;
				
				SliderColorApplication( ColorFromSlider );
			}

			else if ( ColorSlider.value > 4 ) {
				
				float temp = ( ColorSlider.value - 4 ) / 1;
				
				ColorFromSlider.g = temp;
				ColorFromSlider.b = temp;
				ColorFromSlider.r = temp;
				
				SliderColorApplication( ColorFromSlider );
			}
            
            // The value is saved even when it matches no branch, for example a negative value.
            PlayerPrefs.SetFloat( LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal", ColorSlider.value);
            PlayerPrefs.Save();
		}
	}
	

	/// <summary>
	/// Uses the same five-segment mapping as ColorSliderValueChange, but on DemoSlider. It needs no
	/// active panel, and nothing is saved.
	/// </summary>
	public void Demo_ColorSliderValueChange ()
	{

		if( DemoSlider.value >= 0 && DemoSlider.value <= 1  ) {

			
			DemoColorFromSlider.r = 1 - DemoSlider.value;
			DemoColorFromSlider.g = DemoSlider.value;
			DemoColorFromSlider.b = 0;

			Demo_SliderColorApplication( DemoColorFromSlider );
		}
		
		else if ( DemoSlider.value > 1 && DemoSlider.value <= 2 ) {
			
			float temp = ( DemoSlider.value - 1 ) / 1;
			
			DemoColorFromSlider.g = 1 - temp;
			DemoColorFromSlider.b = temp;
			DemoColorFromSlider.r = 0;
			
			Demo_SliderColorApplication( DemoColorFromSlider );
		}
		
		else if ( DemoSlider.value > 2 && DemoSlider.value <= 3 ) {
			
			float temp = ( DemoSlider.value - 2 ) / 1;
			
			DemoColorFromSlider.g = 0;
			DemoColorFromSlider.b = 1 - temp;
			DemoColorFromSlider.r = temp;
			
			Demo_SliderColorApplication( DemoColorFromSlider );
		}
		
		else if ( DemoSlider.value > 3 && DemoSlider.value <= 4 ) {
			
			float temp = ( DemoSlider.value - 3 ) / 1;
			
			DemoColorFromSlider.g = 0;
			DemoColorFromSlider.b = 0;
			DemoColorFromSlider.r = 1 - temp;
			
			Demo_SliderColorApplication( DemoColorFromSlider );
		}
		
		else if ( DemoSlider.value > 4 ) {
			
			float temp = ( DemoSlider.value - 4 ) / 1;
			
			DemoColorFromSlider.g = temp;
			DemoColorFromSlider.b = temp;
			DemoColorFromSlider.r = temp;
			
			Demo_SliderColorApplication( DemoColorFromSlider );
		}
	}

	/// <summary>
	/// Slots 0 to 3 are preset materials that are applied and saved at once. Slot 4 is the custom
	/// slider material: without the picker it opens the purchase offer, and with it only the choice
	/// is saved.
	/// </summary>
	public void ColorButton_MultipleColor_func ( int MatNo )
	{
		// The same tap is logged twice, once as MatNo + 1 and once as MatNo.
		GAHelper.LogEvent ("Select Color " + (MatNo + 1), "Tapped");
		if( MatNo != 4) {
			
			GAHelper.LogEvent ("Select Color " + MatNo ,"Tapped");
			FindObjectOfType<Cars>().SwitchColor( MatNo );
            PlayerPrefs.SetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, MatNo);
            PlayerPrefs.Save();
		}
		else {

			if( !RALVENIXGameConstants.IsColorPickerPurchased ) {
			
				ColorButtonParent.SetActive( false );
				ColorSliderPurchase.SetActive( true );
			}
			else {

                PlayerPrefs.SetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, MatNo);
                PlayerPrefs.Save();
			}
		}
			
	}

	/// <summary>
	/// Closes the slider and returns to the swatches. Update may undo this on the next frame while
	/// the picker is bought.
	/// </summary>
	public void CloseSlider ()
	{
		ColorSliderParent.SetActive(false);
		ColorButtonParent.SetActive(true);
	}

	/// <summary>
	/// The argument is replaced by the ColorFromSlider field, so callers must set that field first.
	/// The color goes into material slot 4, which becomes active, and the choice and the r, g and b
	/// values are saved under keys built from carName.
	/// </summary>
	public void SliderColorApplication ( Color SliderVal )
	{
		SliderVal = ColorFromSlider;
		if( FindObjectOfType<Cars>() != null ) {

			FindObjectOfType<Cars>().myMaterials[ 4 ].color = SliderVal;
			FindObjectOfType<Cars>().SwitchColor( 4 );
                        
			string CarName = FindObjectOfType<Cars>().carName;
			print("Car name " + CarName);
			PlayerPrefs.SetInt("CurrentColorOf_" + FindObjectOfType<Cars>().carName, 4);
			PlayerPrefs.SetFloat("ColorCodeOf5thMat_red_" + CarName, SliderVal.r);
			PlayerPrefs.SetFloat("ColorCodeOf5thMat_green_" + CarName, SliderVal.g);
			PlayerPrefs.SetFloat("ColorCodeOf5thMat_blue_" + CarName, SliderVal.b);
			PlayerPrefs.Save ();
		}
	}
	
	/// <summary>
	/// Like SliderColorApplication, it replaces its argument with the DemoColorFromSlider field,
	/// but it saves nothing.
	/// </summary>
	public void Demo_SliderColorApplication ( Color DemoSliderVal )
	{
		DemoSliderVal = DemoColorFromSlider;
		if( FindObjectOfType<Cars>() != null ) {
			
			FindObjectOfType<Cars>().myMaterials[ 4 ].color = DemoSliderVal;
			FindObjectOfType<Cars>().SwitchColor( 4 );
		}
	}

	/// <summary>
	/// Clears the unlock-popup flag and returns to the screen the player came from. From level
	/// select, a mode that matches none of the names loads no scene.
	/// </summary>
	public void BackToChapterSelectButton()
	{
		RALVENIXGameConstants.comingFromCarUnlockPopUp = false;
		// Back to Chapter Select

		if (RALVENIXGameConstants.GarageFromLevelSelect)
		{
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

			if(RALVENIXGameConstants.GameMode == "License")
			{
				SceneManager.LoadScene("LevelSelectLicenseTest");
			}
			else if(RALVENIXGameConstants.GameMode == "Academy")
			{
				SceneManager.LoadScene("LevelSelect");
			}
			else
			{
				for(int chapter = 0; chapter<11;chapter++)
				{
					if(RALVENIXGameConstants.GameMode == "Chapter"+chapter)
						SceneManager.LoadScene("LevelSelect_Chapter_" + chapter);
				}
			}
		}
		else if (RALVENIXGameConstants.GarageFromLevelEnd || RALVENIXGameConstants.GarageFromInterimScreen)
		{
			RALVENIXGameConstants.GarageFromLevelEnd = false;
			RALVENIXGameConstants.GarageFromInterimScreen = false;
			RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

			if(RALVENIXGameConstants.GameMode == "License")
			{
				SceneManager.LoadScene("LevelSelectLicenseTest");
				return;
			}
			else if(RALVENIXGameConstants.GameMode == "Academy")
			{
				SceneManager.LoadScene("LevelSelect");
				return;
			}
			else{
				for(int chapter = 0; chapter<11 ;chapter++)
				{
					if(RALVENIXGameConstants.GameMode == "Chapter"+chapter)
					{
						SceneManager.LoadScene("LevelSelect_Chapter_" + chapter);
						return;
					}
				}
			}
			
			SceneManager.LoadScene("ChapterSelect");
		}
		else
		{
			RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
			SceneManager.LoadScene("ChapterSelect");
		}
	}

	/// <summary>
	/// Hides the purchase offer, shows the swatches again and reapplies the saved color slot, which
	/// defaults to 0 when no key exists.
	/// </summary>
	public void CloseSliderPurchaseButton ()
	{
		ColorButtonParent.SetActive(true);
		ColorSliderPurchase.SetActive(false);
        int ColorCode = PlayerPrefs.GetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
        Debug.Log("Color code : " + ColorCode);
        FindObjectOfType<Cars>().SwitchColor(ColorCode);
    }

	/// <summary>
	/// The tap is logged before the balance check. An equal balance is enough to buy.
	/// </summary>
	public void ColorSliderPurchaseButton()
	{
		GAHelper.LogEvent ("Unlock Color Palette", string.Format("Chapter {0}:{1}", RALVENIXGameConstants.ChapterName(), RALVENIXGameConstants.LastUnlockedLevel), RALVENIXGameConstants.colorsliderunlock_coins.ToString(), 1);

		if(ScoreManager.GetCoinBalance() >= RALVENIXGameConstants.colorsliderunlock_coins)
		{
			ColorSliderPurchase.SetActive(false);
			ColorButtonParent.SetActive(false);
			ColorSliderParent.SetActive(true);

			// The purchase flag is set on the shared static, and the slider starts from pure red,
			// which is applied and saved at once.
			RALVENIXGameConstants.IsColorPickerPurchased = true;
			ColorFromSlider = new Color(1, 0, 0, 1);
			SliderColorApplication(ColorFromSlider);
			
			// Deducts the price from the stored balance after the color has been applied.
			P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.colorsliderunlock_coins);
			PlayerPrefs.Save();
			coinBalance.text = ScoreManager.GetCoinBalance().ToString();
			GAHelper.LogEvent("Buy Color Palette", "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString(), 1);
		}
		else
		{
			NotEnoughCoinsSlider.SetActive(true);
		}
	}

	/// <summary>
	/// Loads the store on top of the garage (additively), so the garage scene stays loaded. num
	/// picks the store panel through Store.storePanelActiveNum.
	/// </summary>
	public void OpenStore(int num)
	{
		GAHelper.LogEventST("Open Store","Source", "Garage",1);
		GAHelper.LogRichEvent ("Open Store");

		RALVENIXGameConstants.gameState = GameStates.STORE;
		Store.storePanelActiveNum = num;
		SceneManager.LoadScene("Store", LoadSceneMode.Additive);
	}

	/// <summary>
	/// Buys the combo product through Prime31 IAP. The "Get" events are logged on every callback,
	/// whatever the outcome.
	/// </summary>
	public void IAP_Combo()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Prime31.IAP.purchaseNonconsumableProduct("com.ralnovan.esr.combo", (bool didSucceed, string error) => {

                Debug.Log("Purchasing: com.ralnovan.esr.combo");

				GAHelper.LogEventST ("Garage Get Store IAP 1", "Current Played Level", RALVENIXGameConstants.startLevelNo.ToString(), 1);
				GAHelper.LogEventST ("Garage Get Store IAP 1", "Iap name and no", "Must have 1", 1);
				GAHelper.LogEventST ("Garage Get Store IAP 1", "Source", "Garage", 1);

				GAHelper.LogRichEvent ("Get IAP 5");
				// The error branch is taken whenever didSucceed is false.
				if (didSucceed == false && (error != string.Empty || string.IsNullOrEmpty(error)))
				{
					Debug.Log("Purchase Error: " + error);
				}
                else
				{
					// On success, removes both banners, choosing the phone or tablet ID with
					// DeviceSize.isPhone, and sets the combo and no-ads flags.
					MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
					MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
					RALVENIXGameConstants.ComboPurchased = true;
					RALVENIXGameConstants.NoAdsPurchased = true;
					GAHelper.LogEventST ("Buy Store IAP 1", "Last Unlocked Level", RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(), 1);
					GAHelper.LogEventST ("Buy Store IAP 1", "Iap name and no", "Must have 1", 1);
					GAHelper.LogEventST ("Buy Store IAP 1", "Source", "Garage", 1);
					GAHelper.LogEventST ("Buy Store IAP 1", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
					GAHelper.LogEventST ("Buy Store IAP 1", "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(), 1);

					GAHelper.LogEventST ("Buy In-App Purchase", "Tapped");
					GAHelper.LogEvent ("Buy IAP 5", "Tapped");
					// Unlocks every car. Keys are saved using LocalGarageOrder names while
					// CarProperties entries are flagged by array position, so LocalGarageOrder
					// must hold at least Cars.Length entries.
					for (int i = 0; i < CarProperties._instance.Cars.Length; i++)
					{
						Prime31.P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[i]._CarName, true);
						PlayerPrefs.Save ();
						CarProperties._instance.Cars [i]._IsCarUnlocked = true;
						CarProperties._instance.Cars [i]._UnlockByCoin = false;
						CarProperties._instance.Cars [i]._UnlockByIAP = false;
						CarProperties._instance.Cars [i]._UnlockByLevel = false;
					}
					// ReInit refreshes the buttons once the flags are in place, and the combo
					// button is then hidden.
					StartCoroutine(ReInit());
					ComboButton.SetActive (false);

				}
			});
			
		} else
		{
			// Shows the native alert through EtceteraAndroid and starts no purchase.
			EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	/// <summary>
	/// Records the shown car so Start can select it again on return from Deals.
	/// </summary>
	public void OpenDeals()
	{
		GAHelper.LogEvent("Select deals","Tapped");
		CarNumberFromGarageToDeals = RALVENIXGameConstants.Last_Current_Index;
		DealsFromGarage = true;
		SceneManager.LoadScene("Deals");
	}

	/// <summary>
	/// Adds num to the stored balance; a negative num subtracts. There is no lower bound.
	/// </summary>
	public void AddCoins(int num)
	{
		P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + num);
		PlayerPrefs.Save();
		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
	}

	/// <summary>
	/// Opens the fuel overlay on top of the garage (additively).
	/// </summary>
	public void AddFuel()
	{
		GAHelper.LogEventST ("Select Fuel", "Source", "Garage", 1);
		SceneManager.LoadScene("NotEnoughFuel", LoadSceneMode.Additive);
	}

	/// <summary>
	/// Opens the health overlay on top of the garage (additively).
	/// </summary>
	public void RepairCar()
	{
		GAHelper.LogEventST ("Select Health", "Source", "Garage", 1);
		SceneManager.LoadScene("NotEnoughHealth", LoadSceneMode.Additive);
	}
}
