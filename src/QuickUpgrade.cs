/*
 * Runs the upgrade and repair panel shown after a lost level. Each frame, Update fetches the
 * player car's CarUpgrades and VehicleDamagePersistant components and redraws the coin balance,
 * upgrade bars, damage bars and fuel bars from them, so changes made by button handlers appear on
 * the next frame. Button handlers spend the stored coin balance to raise one of three upgrade
 * levels or to repair the car, and they open the store, fuel and health scenes additively.
 * ShowRecommendedCarPopUp spawns a preview of a suggested car, and GetCar or NotNowGetCar close
 * that offer. The carUnlocked flag and the not-enough-coins panel's visibility together decide in
 * Update whether that preview shows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuickUpgrade : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recently woken instance, so a later instance replaces an earlier
	/// one.
	/// </summary>
	public static QuickUpgrade _inst;

	public Text coinBalance;

	public Button speedUpgradeButton;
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
	/// Bars lit from index 0 through the current upgrade level inclusive; the other two arrays
	/// below follow the same rule.
	/// </summary>
	public Image[] engineBars;
	public Image[] brakesBars;
	public Image[] handlingBars;


	/// <summary>
	/// Lit one bar per unit of VehicleFuel.instance.currentFuel, starting at index 0.
	/// </summary>
	public Image[] fuelBars;
	public Sprite fuelBarON;
	public Sprite fuelBarOFF;


	public Text nextFuelInText;

	public Sprite upgradeON;
	public Sprite upgradeOFF;

	public Text repairCost;
	public Slider damageSlider;
	/// <summary>
	/// UpdateVehicleDamage writes to indexes 0 to 9, so this array needs at least ten entries.
	/// </summary>
	public GameObject[] healthBars;

	public GameObject[] speedBars;

	public Sprite barON;
	public Sprite barOFF;
	public Sprite criticalBar;


	/// <summary>
	/// Replaced every frame in Update with the component on the player's current car.
	/// </summary>
	VehicleDamagePersistant vehicleDamagePersistant;

	/// <summary>
	/// Replaced every frame in Update; the upgrade handlers read and advance its level counters.
	/// </summary>
	public CarUpgrades currentCarUpgrades;
	
	bool engineUpgradeNeeded = false;
	bool brakeUpgradeNeeded = false;
	bool handlingUpgradedNeeded = false;
	bool carChangeNeeded = false;

	public GameObject upgradePanel;
	public GameObject speedBlip;
	public GameObject brakeBlip;
	public GameObject handlingBlip;
	public GameObject newCarPanel;

	bool carUpgradesChecked = false;

	public Transform carSpawnPoint;
	public Text showCarText;

	public GameObject notEnoughCoinsPanel;

	int neededSpeed;
	int neededTorque;
	int neededBrakeTorque;
	float neededSteeringAngle;

	/// <summary>
	/// The preview model spawned by ShowRecommendedCarPopUp; Update and the offer handlers only
	/// toggle it active or inactive and never destroy it.
	/// </summary>
	GameObject CarToDisplay;

	/// <summary>
	/// Set once the player takes or declines the suggested car; from then on Update keeps the
	/// preview hidden.
	/// </summary>
	bool carUnlocked;


	void Awake()
	{
		_inst = this;
	}
	// Use this for initialization
	void Start ()
	{
		// Both panels start hidden; ShowRecommendedCarPopUp is what later opens the car offer.
		upgradePanel.SetActive(false);
		newCarPanel.SetActive(false);

		coinBalance.text = ScoreManager.GetCoinBalance().ToString();

		CarUpgrades myCar = GameManager.gameManager.myCar.GetComponent<CarUpgrades>();
		// Sends a lose-level event tagged with game mode, level number, the saved current car name
		// and the car's three upgrade levels.
		GAHelper.LogEventST("Lose level " + RALVENIXGameConstants.GameMode + "_" + GameManager.gameManager.thisLevelNumber, PlayerPrefs.GetString("CurrentCar"), "Engine " + myCar.CurrentLevelSpeed + " Brakes " + myCar.CurrentLevelBrakes + " Handling " + myCar.CurrentLevelHandling,1);
		


	}

	public void CheckIfUpdateNeeded ()
	{
	}

	public void ShowRecommendedCarPopUp ()
	{
		// The upgrade panel and the car offer are not shown together; opening the offer hides the
		// upgrade panel.
		upgradePanel.SetActive (false);
		newCarPanel.SetActive (true);
		// Adding crash message
		if(UIManager.ui != null)
		{
			// Moves the existing crashed message to a fixed anchored position and shows it, and
			// only when a UIManager instance exists.
			UIManager.ui.crashedObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 101);
			UIManager.ui.crashedObj.gameObject.SetActive(true);
		}

		// If the saved current car is not found in Cars, this stays 0 and any suggested car passes
		// the speed test below.
		int curSpeed = 0;
		// The current car's speed is found first, wherever it stands in Cars.
		for(var i=0; i<CarProperties._instance.Cars.Length; i++)
		{
			if(CarProperties._instance.Cars[i]._CarName ==  PlayerPrefs.GetString ("CurrentCar"))
			{
				curSpeed = CarProperties._instance.Cars[i]._Speed;
			}
		}
		// If no entry matches carNameNeeded, nothing is spawned and the offer panel stays open
		// with its previous text.
		for(var i=0; i<CarProperties._instance.Cars.Length; i++)
		{
			if(CarProperties._instance.Cars[i]._CarName ==  GameManager.gameManager.carNameNeeded)
			{
				// A suggested car slower than the current one is not offered: no car is spawned and
				// the panel closes.
				if(CarProperties._instance.Cars[i]._Speed < curSpeed)
				{
					newCarPanel.SetActive (false);
					return;	
				}
				else
				{
					// The prefab is loaded by name from the Resources folder path CarsPrefab/, so
					// the Resources asset name must equal the catalogue's _CarName.
					CarToDisplay = Instantiate(Resources.Load("CarsPrefab/"+GameManager.gameManager.carNameNeeded), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;	
					// Unlock state is kept per car under a key built from the car name; a locked
					// car shows its coin price, an owned one shows no text.
					if(!Prime31.P31Prefs.getBool("CarIsUnlock_"+CarProperties._instance.Cars[i]._CarName))
					{
						showCarText.text = "UNLOCK FOR "+CarProperties._instance.Cars[i].CoinValue + " coins now!";
					}
					else
					{
						showCarText.text = string.Empty;
					}
				}

			}
		}
		
		
	}

	/// <summary>
	/// Handler for taking the suggested car: a locked car is bought if the balance covers
	/// CoinValue, otherwise the not-enough-coins panel opens; an owned car is simply selected.
	/// </summary>
	public void GetCar ()
	{
		for(var i=0; i<CarProperties._instance.Cars.Length; i++)
		{
			if(CarProperties._instance.Cars[i]._CarName ==  GameManager.gameManager.carNameNeeded)
			{
				if(!Prime31.P31Prefs.getBool("CarIsUnlock_"+CarProperties._instance.Cars[i]._CarName))
				{
					// Example: CoinValue 500 with a balance of 650 buys the car and leaves 150; a
					// balance of 400 opens the not-enough-coins panel instead.
					if(ScoreManager.GetCoinBalance() >= CarProperties._instance.Cars[i].CoinValue)
					{
						Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) - CarProperties._instance.Cars[i].CoinValue);
						Prime31.P31Prefs.setBool("CarIsUnlock_"+CarProperties._instance.Cars[i]._CarName,true);
						// Selecting the car means writing its name to CurrentCar, the same key
						// ShowRecommendedCarPopUp compares against.
						PlayerPrefs.SetString("CurrentCar",CarProperties._instance.Cars[i]._CarName);
						PlayerPrefs.Save();
						coinBalance.text = ScoreManager.GetCoinBalance().ToString();
						// The analytics Source field depends on GarageGApopUp: PopUp when it is
						// set, None otherwise.
						if(RALVENIXGameConstants.GarageGApopUp)
						{
						GAHelper.LogEvent("Unlock Car " + RALVENIXGameConstants.Last_Current_Index.ToString(),"Source","PopUp",1);
						}
						else
						{
						GAHelper.LogEvent("Unlock Car " + RALVENIXGameConstants.Last_Current_Index.ToString(),"Source","None",1);
						}
						GAHelper.LogRichEvent("Unlock Car " + RALVENIXGameConstants.Last_Current_Index.ToString());
						// Marking the offer finished keeps Update from showing the preview again.
						carUnlocked = true;
						if(CarToDisplay != null)
						{
							CarToDisplay.SetActive(false);
						}
						newCarPanel.SetActive(false);
					}
					else
					{
						// The preview is hidden so it does not show while the panel is up; Update
						// makes it visible again once the panel is closed, since carUnlocked is
						// still false here.
						notEnoughCoinsPanel.SetActive(true);
						if(CarToDisplay != null)
						{
							CarToDisplay.SetActive(false);
						}
					}
				}
				else
				{
					// An already owned car costs nothing: it is only selected, and the offer
					// closes as on a purchase.
					PlayerPrefs.SetString("CurrentCar",CarProperties._instance.Cars[i]._CarName);
						carUnlocked = true;
						if(CarToDisplay != null)
						{
							CarToDisplay.SetActive(false);
						}
						newCarPanel.SetActive(false);
						PlayerPrefs.Save();
				}
			}
		}
	}

	/// <summary>
	/// Declining also sets carUnlocked, which here just means the offer is done, so Update keeps
	/// the preview hidden.
	/// </summary>
	public void NotNowGetCar ()
	{
		if(CarToDisplay != null)
		{
			CarToDisplay.SetActive(false);
		}
		newCarPanel.SetActive(false);
		carUnlocked = true;
	}

	// Update is called once per frame
	void Update ()
	{
		// Order matters: this shows the preview whenever the not-enough-coins panel is hidden, and
		// the next check then hides it again once the offer is finished, so carUnlocked wins.
		if(!notEnoughCoinsPanel.activeInHierarchy && CarToDisplay != null)
		{
			CarToDisplay.SetActive(true);
		}
		if(carUnlocked && CarToDisplay != null)
		{
				CarToDisplay.SetActive(false);
		}
		coinBalance.text = ScoreManager.GetCoinBalance().ToString();
		// Both components are looked up again each frame, so a change of
		// GameManager.gameManager.myCar is picked up without other wiring.
		currentCarUpgrades = GameManager.gameManager.myCar.GetComponent<CarUpgrades>();
		vehicleDamagePersistant = GameManager.gameManager.myCar.GetComponent<VehicleDamagePersistant>();
		// Every redraw runs each frame, so the bars and texts follow coin, upgrade, damage and
		// fuel changes made anywhere.
		UpdateUpgradeButtons ();

		UpdateVehicleDamage ();

		UpdateCarFuel ();

		CheckIfUpdateNeeded ();
	}

	/// <summary>
	/// The store scene is loaded additively, so this scene and its state stay loaded underneath;
	/// closing the panel first lets Update show the preview again.
	/// </summary>
	public void OpenStore ()
	{
		notEnoughCoinsPanel.SetActive (false);
		SceneManager.LoadScene ("Store", LoadSceneMode.Additive);
	}

	public void CloseNotEnoughCoinsPanel ()
	{
		notEnoughCoinsPanel.SetActive (false);
	}

	/// <summary>
	/// Each upgrade array needs an entry at the current level, including level 2, since cost texts
	/// are read before the Max check replaces them.
	/// </summary>
	public void UpdateUpgradeButtons ()
	{

		
		print ("current car upgrade name " + currentCarUpgrades.CurrentLevelHandling+ " " + GameManager.gameManager.myCar.GetComponent<Cars>().carName);

		if (currentCarUpgrades != null) {
			engineUpgradeCostText.text = currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed].upgradeCost.ToString ();
			brakesUpgradeCostText.text = currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes].upgradeCost.ToString ();
			handlingUpgradeCostText.text = currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling].upgradeCost.ToString ();

			for (int i = 0; i < engineBars.Length; i ++) {
				// The comparison is inclusive, so level 0 lights bar 0 and level 2 lights bars 0
				// to 2.
				if (i <= currentCarUpgrades.CurrentLevelSpeed) {
					engineBars [i].sprite = upgradeON;
				} else {
					engineBars [i].sprite = upgradeOFF;
				}

			}

			for (int i = 0; i < brakesBars.Length; i ++) {
				if (i <= currentCarUpgrades.CurrentLevelBrakes) {
					brakesBars [i].sprite = upgradeON;
				} else {
					brakesBars [i].sprite = upgradeOFF;
				}
				
			}

			for (int i = 0; i < handlingBars.Length; i ++) {
				if (i <= currentCarUpgrades.CurrentLevelHandling) {
					handlingBars [i].sprite = upgradeON;
				} else {
					handlingBars [i].sprite = upgradeOFF;
				}
				
			}

			// Level 2 is the cap for all three upgrades: the button is disabled and the cost text
			// just set is replaced with Max.
			if (currentCarUpgrades.CurrentLevelSpeed >= 2) {
				speedUpgradeButton.interactable = false;
				engineUpgradeCostText.text = "Max";
			} else {
				speedUpgradeButton.interactable = true;
			}
			
			if (currentCarUpgrades.CurrentLevelBrakes >= 2) {
				brakeUpgradeButton.interactable = false;
				brakesUpgradeCostText.text = "Max";
			} else {
				brakeUpgradeButton.interactable = true;
			}
			
			if (currentCarUpgrades.CurrentLevelHandling >= 2) {
				handlingUpgradeButton.interactable = false;
				handlingUpgradeCostText.text = "Max";
			} else {
				handlingUpgradeButton.interactable = true;
			}
		}
	}

	/// <summary>
	/// The damage value is read as a count of whole bars plus a fraction. Example: a value of 3.5
	/// lights bars 0 to 2 with barON, marks bar 3 with upgradeON as partly filled, and leaves bars
	/// 4 to 9 off.
	/// </summary>
	public void UpdateVehicleDamage ()
	{
		repairCost.text = vehicleDamagePersistant.GetCostOfRepair ().ToString();

		for (int i = 0; i < 10; i ++) {

			if (vehicleDamagePersistant.GetCurrentDamage () > i) {
				healthBars [i].GetComponent<Image> ().sprite = barON;
			} else {
				healthBars [i].GetComponent<Image> ().sprite = barOFF;
			}

			// Only a value strictly between i and i + 1 marks a partial bar; a whole value such as
			// 4 lights bars 0 to 3 and no partial bar.
			if (vehicleDamagePersistant.GetCurrentDamage () > i && vehicleDamagePersistant.GetCurrentDamage () < i + 1) {
				healthBars [i].GetComponent<Image> ().sprite = upgradeON;
			}

		}

		// Below 0.4, bar 0 is replaced with the critical sprite after the loop, so this overrides
		// whatever the loop set there.
		if (vehicleDamagePersistant.GetCurrentDamage () < 0.4f) {
			healthBars [0].GetComponent<Image> ().sprite = criticalBar;
			return;
		}
	}

	/// <summary>
	/// Handler for the engine upgrade: with enough coins it deducts the cost of the current level
	/// and advances the level. Example: level 0 costing 100 with a balance of 250 leaves 150 at
	/// level 1. Without enough coins it only opens the not-enough-coins panel.
	/// </summary>
	public void UpgradeCarSpeed ()
	{
		if (currentCarUpgrades != null) {
			if (ScoreManager.GetCoinBalance () >= currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed].upgradeCost) {

				Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE,ScoreManager.GetCoinBalance() - currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed].upgradeCost);
				// The level goes up only after the balance is written. Below, CurrentLevelSpeed - 1
				// is the level just paid for; the print reads the next level's cost, so the array
				// needs an entry at the top level.
				currentCarUpgrades.CurrentLevelSpeed ++;
				PlayerPrefs.Save ();
			
				print ("cost speed upgrade :" + currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed].upgradeCost + " " + currentCarUpgrades.GetComponent<Cars>().carName);
				coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();
				// Hides the speed blip once an engine upgrade has been bought.
				speedBlip.SetActive (false);
				// This cumulative event logs the amount just spent.
				GAHelper.LogEventST("Upgrade Car - Cumulative", "Engine", currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(),1);
				// The car number in these event names is Last_Current_Index plus one, and the
				// label carries the new level.
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), " Engine " + currentCarUpgrades.CurrentLevelSpeed, RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", CarProperties._instance.Cars[RALVENIXGameConstants.Last_Current_Index]._CarName + " " + RALVENIXGameConstants.Last_Current_Index.ToString(),1);
				
				// The bought-versus-earned test, the deduction and the spend events below all use
				// the cost at CurrentLevelSpeed - 1, the level just paid for. With a cost of 100
				// and 90 purchased coins, 100 * 0.8 = 80 <= 90 counts as bought.
				if(currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost * 0.8f <= Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE,0))
				{
					GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Bought",1);
					// Purchased coins are reduced by the price just paid, down to none. Only this branch touches
					// KEY_COINBALANCE_PURCHASE, so earned-coin spends leave that total as it was.
					Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, System.Math.Max(0, ScoreManager.GetPurchasedCoins () - currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost));
					GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel,"Engine : Bought",currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(),1);
					GAHelper.LogEventST("Spend Coins", "Upgrade bought", currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(),1);
				}
				else
				{
					GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Earned",1);
					GAHelper.LogEventST("Spend Coins", "Upgrade earned", currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(),1);
					GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel,"Engine : Earned",currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed -1].upgradeCost.ToString(),1);
				}
				// Every successful engine upgrade ends with a Source event naming the crash
				// screen.
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "Crash screen",1);
				
			}
			else
			{
				// Nothing is spent and the level is unchanged when the balance falls short.
				notEnoughCoinsPanel.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Same flow as UpgradeCarSpeed for the brakes level: deduct the current level's cost, advance
	/// the level, then log the spend.
	/// </summary>
	public void UpgradeCarBrakes ()
	{
		if (currentCarUpgrades != null) {
			if (ScoreManager.GetCoinBalance () >= currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes].upgradeCost) {
				
				Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE,ScoreManager.GetCoinBalance() - currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes].upgradeCost);
				// Raised after the deduction, so later reads at CurrentLevelBrakes - 1 give the
				// price just paid.
				currentCarUpgrades.CurrentLevelBrakes ++;
				PlayerPrefs.Save ();
				coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();
				// Hides the brake blip once a brake upgrade has been bought.
				brakeBlip.SetActive (false);

				GAHelper.LogEventST("Upgrade Car - Cumulative", "Brakes", currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), " Brakes " + currentCarUpgrades.CurrentLevelBrakes, RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", CarProperties._instance.Cars[RALVENIXGameConstants.Last_Current_Index]._CarName + " " + RALVENIXGameConstants.Last_Current_Index.ToString(),1);
				
				// Same rule as the engine upgrade: the test and the deduction use the cost at
				// CurrentLevelBrakes - 1.
				if(currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost * 0.8f <= Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE,0))
				{
					GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Bought",1);
					Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, System.Math.Max(0, ScoreManager.GetPurchasedCoins () - currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost));
					GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel,"Brakes : Bought",currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(),1);
					GAHelper.LogEventST("Spend Coins", "Upgrade bought", currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(),1);
				}
				else
				{
					GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Earned",1);
					GAHelper.LogEventST("Spend Coins", "Upgrade earned", currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(),1);
					GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel,"Brakes : Earned",currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes -1].upgradeCost.ToString(),1);
				}
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "Crash screen",1);

			}
			else
			{
				notEnoughCoinsPanel.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Same flow as UpgradeCarSpeed for the handling level; its level event is labelled Grip.
	/// </summary>
	public void UpgradeCarHandling ()
	{
		if (currentCarUpgrades != null) {
			if (ScoreManager.GetCoinBalance () >= currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling].upgradeCost) {
				
				Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE,ScoreManager.GetCoinBalance() - currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling].upgradeCost);
				// Raised after the deduction, so later reads at CurrentLevelHandling - 1 give the
				// price just paid.
				currentCarUpgrades.CurrentLevelHandling ++;
				PlayerPrefs.Save ();
				coinBalance.text = ScoreManager.GetCoinBalance ().ToString ();
				// Hides the handling blip once a handling upgrade has been bought.
				handlingBlip.SetActive (false);
				GAHelper.LogEventST("Upgrade Car - Cumulative", "Handling", currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), " Grip " + currentCarUpgrades.CurrentLevelHandling, RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(),1);
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", CarProperties._instance.Cars[RALVENIXGameConstants.Last_Current_Index]._CarName + " " + RALVENIXGameConstants.Last_Current_Index.ToString(),1);
				
				// Same rule as the engine upgrade: the test and the deduction use the cost at
				// CurrentLevelHandling - 1.
				if(currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost * 0.8f <= Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE,0))
				{
					GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Bought",1);
					Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, System.Math.Max(0, ScoreManager.GetPurchasedCoins () - currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost));
					GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel,"Handling : Bought",currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(),1);
					GAHelper.LogEventST("Spend Coins", "Upgrade bought", currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(),1);
				}
				else
				{
					GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Earned",1);
					GAHelper.LogEventST("Spend Coins", "Upgrade earned", currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(),1);
					GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel,"Handling : Earned",currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(),1);
				}
				GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "Crash screen",1);

			}
			else
			{
				notEnoughCoinsPanel.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Unlike the upgrade bars this uses a strict comparison, so fuel 3 lights bars 0 to 2 and fuel
	/// 0 lights none.
	/// </summary>
	public void UpdateCarFuel ()
	{
		int thisFuel = VehicleFuel.instance.currentFuel;
		// The countdown text is copied as given each frame; no formatting is done here.
		nextFuelInText.text = VehicleFuel.instance.nextFuelInTime;
		for (int i = 0; i < fuelBars.Length; i ++) {
			if (i < thisFuel) {
				fuelBars [i].sprite = fuelBarON;
			} else {
				fuelBars [i].sprite = fuelBarOFF;
			}
			
		}
	}

	/// <summary>
	/// Reads the damage component directly from the current car rather than the field Update
	/// caches. When coins fall short nothing happens and no panel opens.
	/// </summary>
	public void RepairCar ()
	{
		VehicleDamagePersistant vehicleDamage = GameManager.gameManager.myCar.GetComponent<VehicleDamagePersistant>();

		if (ScoreManager.GetCoinBalance() >= vehicleDamage.GetCostOfRepair()) {
			// The balance is deducted before the repair so the cost is read at the current damage.
			// The coin text updates on the next frame through Update.
			Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE,ScoreManager.GetCoinBalance() - vehicleDamage.GetCostOfRepair ());
			vehicleDamage.RepairCar();
		}
	}

	/// <summary>
	/// Opens the fuel scene additively over this one after logging that fuel was chosen from the
	/// lose screen.
	/// </summary>
	public void AddFuel ()
	{
		GAHelper.LogEventST("Select Fuel", "Source", "Lose Screen",1);
		SceneManager.LoadScene ("NotEnoughFuel", LoadSceneMode.Additive);
	}

	public void RepairCarOpen ()
	{
		// The shared flag is set before the health scene is requested, so it is already set when
		// that scene starts.
		RALVENIXGameConstants.isShowingNotEnoughHealth = true;
		GAHelper.LogEventST("Select Health", "Source", "Lose Screen",1);
		SceneManager.LoadScene ("NotEnoughHealth", LoadSceneMode.Additive);
	}
}
