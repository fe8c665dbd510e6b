/*
 * Runs a pre-level screen that compares the player's car with the car and upgrade levels the level
 * requires. It flags engine, brake and handling shortfalls and offers either paid upgrades or the
 * required car. Start spawns a hidden copy of the current car. Each Update reads that car's
 * CarUpgrades and VehicleDamagePersistant components, redraws the coin, upgrade, health and fuel
 * displays, then calls CheckIfUpdateNeeded, whose comparison runs once until a single-stat upgrade
 * clears carUpgradesChecked. The blip objects act as shared state: an active blip marks a stat to
 * buy, and the cost total, LetsUpgrade and Back all read them.
 */
using UnityEngine;
using System.Collections;
using iTSMain;

/// <summary>
/// Coins are read through ScoreManager and written straight to the coin-balance pref key, so every
/// purchase here checks and deducts against that one stored balance.
/// </summary>
public class QuickUpgradeGlobal : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance to wake overwrites it; nothing here clears it.
	/// </summary>
	public static QuickUpgradeGlobal _inst;
	public UnityEngine.UI.Text coinBalance;

	public UnityEngine.UI.Button speedUpgradeButton;
	public UnityEngine.UI.Text speedUpgradeText;

	public UnityEngine.UI.Button brakeUpgradeButton;
	public UnityEngine.UI.Text brakeUpgradeText;

	public UnityEngine.UI.Button handlingUpgradeButton;
	public UnityEngine.UI.Text handlingUpgradeText;

    public UnityEngine.UI.Text engineUpgradeCostText;
    public UnityEngine.UI.Text brakesUpgradeCostText;
    public UnityEngine.UI.Text handlingUpgradeCostText;
    public UnityEngine.UI.Text carName;

	/// <summary>
	/// Each array is lit from index 0 up to and including the stat's current level, so level 0
	/// already lights one bar.
	/// </summary>
	public UnityEngine.UI.Image[] engineBars;
	public UnityEngine.UI.Image[] brakesBars;
	public UnityEngine.UI.Image[] handlingBars;
    /// <summary>
    /// Bars are lit for indices below the current fuel count, so fuel 0 lights none.
    /// </summary>
    public UnityEngine.UI.Image[] fuelBars;

    public Sprite fuelBarON;
    public Sprite fuelBarOFF;

    public UnityEngine.UI.Text nextFuelInText;

	public Sprite upgradeON;
	public Sprite upgradeOFF;

    public UnityEngine.UI.Text repairCost;
    public UnityEngine.UI.Slider damageSlider;

    /// <summary>
    /// UpdateVehicleDamage walks a fixed ten entries, so this array must hold at least ten objects,
    /// each carrying an Image component.
    /// </summary>
    public GameObject[] healthBars;
    public GameObject[] speedBars;

    public Sprite barON;
    public Sprite barOFF;
    public Sprite criticalBar;
    

	/// <summary>
	/// Refreshed from currentCar every Update, before UpdateVehicleDamage reads it.
	/// </summary>
	private VehicleDamagePersistant vehicleDamagePersistant;

    /// <summary>
    /// Reassigned every Update from currentCar. The check and upgrade methods read its three level
    /// counters, and a counter of 2 or more is treated as maxed.
    /// </summary>
    public CarUpgrades currentCarUpgrades;

    bool engineUpgradeNeeded;
    bool brakeUpgradeNeeded;
    bool handlingUpgradedNeeded;
    bool carChangeNeeded;

    public GameObject upgradePanel;
    public GameObject speedBlip, brakeBlip, handlingBlip;

    public GameObject newCarPanel;

    /// <summary>
    /// Guards the one-time comparison in CheckIfUpdateNeeded, which Update calls every frame. The
    /// three single-stat upgrade methods set it back to false so that the comparison runs again.
    /// </summary>
    bool carUpgradesChecked;

    public Transform carSpawnPoint;
    public UnityEngine.UI.Text showCarText;
    public UnityEngine.UI.Text letsUpgradeText;

    public GameObject notEnoughCoinsPanel;

    /// <summary>
    /// Hidden copy of the player's car spawned in Start. It is never shown; only its upgrade,
    /// damage and name components are read. Back destroys it.
    /// </summary>
    public GameObject currentCar;

    public UnityEngine.UI.Text headerText;
    public UnityEngine.UI.Text upgradeText;

    /// <summary>
    /// Sum of the next-level costs of every flagged stat. It is built once per comparison while
    /// coinsAdded is false, and LetsUpgrade charges it in one deduction.
    /// </summary>
    int totalUpgradeCoins;

    /// <summary>
    /// Stats of the level's required car at the required upgrade levels, filled by
    /// CheckIfUpdateNeeded and compared there with the player's car.
    /// </summary>
    int neededSpeed;
    int neededTorque;
    int neededBrakeTorque;
    float neededSteeringAngle;

    /// <summary>
    /// Keeps totalUpgradeCoins from being summed twice. The single-stat upgrade methods reset it
    /// together with the total.
    /// </summary>
    bool coinsAdded;

    /// <summary>
    /// Model of the required car shown on the new-car panel. It is spawned at most once per popup
    /// and toggled by Update every frame.
    /// </summary>
    GameObject CarToDisplay;

    /// <summary>
    /// Set when the popup spawns CarToDisplay, and cleared again if the required car turns out
    /// slower than the current one.
    /// </summary>
    bool recommendedPopUpShown;

    /// <summary>
    /// Once true, Update keeps CarToDisplay hidden. It is set by taking the car or by NotNowGetCar.
    /// </summary>
    bool carUnlocked;

    bool logLater = true;

    private void Awake()
    {
        _inst = this;
    }

    void Start()
    {
        // Raised while this screen is up; TryAnyway and Back lower it again.
        RALVENIXGameConstants.isShowingUpgradeAndRecommendation = true;
        
        // Both panels start hidden. The first CheckIfUpdateNeeded call from Update opens the
        // upgrade panel.
        upgradePanel.SetActive(false);
        newCarPanel.SetActive(false);

        coinBalance.text = ScoreManager.GetCoinBalance().ToString();

        // The name stored under CurrentCar selects the prefab. Spawning it here, before the first
        // Update, lets Update read currentCar's components without a null check.
        currentCar = Instantiate(Resources.Load("CarsPrefab/" + PlayerPrefs.GetString("CurrentCar")), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
        currentCar.SetActive(false);
    }

    public void CheckIfUpdateNeeded()
    {
        
        // Everything in this block runs once per reset. Later calls from Update only reach the
        // Drive! check at the end.
        if(carUpgradesChecked == false)
        {
            upgradePanel.SetActive(true);

            // A fresh, inactive copy of the player's car. Its RCC stats are the ones compared with
            // the requirement below, and it is destroyed with the required car once that is done.
            GameObject player = (GameObject)Instantiate(Resources.Load("CarsPrefab/" + PlayerPrefs.GetString("CurrentCar")));
            RCC_CarControllerV3 playerRCC = player.GetComponent<RCC_CarControllerV3>();
            player.SetActive(false);

            //Car Needed from Level Requirements Script
            Requirement currentRequirement;
            // startLevelNo picks the requirement. Its car name and its engine, brake and handling
            // levels select the target car and the upgrade entries read below.
            currentRequirement = LevelRequirements._inst.GetLevelRequirement(RALVENIXGameConstants.startLevelNo);

            // The required car's prefab supplies both its CarUpgrades tables and, through its RCC
            // component, the stats used for the new-car decision.
            GameObject car = (GameObject)Instantiate(Resources.Load("CarsPrefab/" + currentRequirement.carName));
            car.SetActive(false);
            CarUpgrades CU = car.GetComponent<CarUpgrades>();

            RCC_CarControllerV3 RCC = car.GetComponent<RCC_CarControllerV3>();

            //get required stats
            neededSpeed = CU.speedUpgrades[currentRequirement.engineLevel].maximumSpeed;
            // The required levels index the required car's own upgrade arrays, so each level must
            // lie within those arrays or the lookup throws.
            neededTorque = CU.speedUpgrades[currentRequirement.engineLevel].engineTorque;
            neededBrakeTorque = CU.brakeUpgrades[currentRequirement.brakeLevel].brakeTorque;
            neededSteeringAngle = CU.handlingUpgrades[currentRequirement.handlingLevel].steeringAngleBase;



            // Engine is flagged if either top speed or torque falls short. The else-if keeps the
            // event from being logged twice when both fall short. A stat already at the top level
            // (2) is not flagged, as it cannot be raised.
            if (playerRCC.maxspeed < neededSpeed && currentCarUpgrades.CurrentLevelSpeed < 2)
            {
                GAHelper.LogEventST("Engine Upgrade Popup Shown", "played Level", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, 1);
                speedBlip.SetActive(true);
            }
            else if(playerRCC.engineTorque < neededTorque && currentCarUpgrades.CurrentLevelSpeed < 2)
            {
                GAHelper.LogEventST("Engine Upgrade Popup Shown", "played Level", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, 1);
                speedBlip.SetActive(true);
            }

            // Brakes and handling are tested on their own, so any mix of the three blips can end
            // up active. This block only ever turns blips on.
            if(playerRCC.brakeTorque < neededBrakeTorque && currentCarUpgrades.CurrentLevelBrakes < 2)
            {
                GAHelper.LogEventST("Brakes Upgrade Popup Shown", "played Level", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, 1);
                brakeBlip.SetActive(true);
            }

            if(playerRCC.steerAngle < neededSteeringAngle && currentCarUpgrades.CurrentLevelHandling < 2)
            {
                GAHelper.LogEventST("Handling Upgrade Popup Shown", "played Level", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, 1);
                handlingBlip.SetActive(true);
            }

            //check if recomended car is available
            if (currentCar.GetComponent<Cars>().carName != LevelRequirements._inst.GetLevelRequirement(RALVENIXGameConstants.startLevelNo).carName)
            {
                // The first stat in which the required car beats the player's opens the popup,
                // tested in this order: top speed, torque, brake torque, steering angle. If it
                // beats none, there is no popup. For example, equal top speed with higher torque
                // opens it at the second test.
                if (RCC.maxspeed > playerRCC.maxspeed)
                {
                    //only show recomended car pop up
                    ShowRecommendedCarPopUp();
                }
                else if(RCC.engineTorque > playerRCC.engineTorque)
                {
                    ShowRecommendedCarPopUp();
                }
                else if (RCC.brakeTorque > playerRCC.brakeTorque)
                {
                    ShowRecommendedCarPopUp();
                }
                else if (RCC.steerAngle > playerRCC.steerAngle)
                {
                    ShowRecommendedCarPopUp();
                }
            }

            // Both comparison copies are only needed for the checks above and are gone before the
            // cost total is built.
            Destroy(car);
            Destroy(player);

            //Check if Coins Needed and display current Stats
            //display some text to what is needed for user to beat each level and encourage user to upgrade the car


            if (!coinsAdded)
            {
                coinsAdded = true;
                // n counts flagged stats. The header and text of the last flagged stat stay unless
                // more than one stat is flagged.
                int n = 0;

                if (speedBlip.activeInHierarchy)
                {
                    // Each flagged stat adds the cost found at its current level index. For
                    // example, engine at level 0 costing 300 plus brakes at level 1 costing 200
                    // gives 500 with n = 2, so the combined header is used.
                    totalUpgradeCoins += currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed].upgradeCost;
                    n++;
                    headerText.text = "Engine Upgrade Required";
                    upgradeText.text = "It is difficult to complete the next stunt without an engine upgrade!";
                }
                if (brakeBlip.activeInHierarchy)
                {
                    totalUpgradeCoins += currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes].upgradeCost;
                    n++;
                    headerText.text = "Brake Upgrade Required";
                    upgradeText.text = "It is difficult to complete the next stunt without a brake upgrade!";
                }
                if (handlingBlip.activeInHierarchy)
                {
                    totalUpgradeCoins += currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling].upgradeCost;
                    n++;
                    headerText.text = "Handling Upgrade Required";
                    upgradeText.text = "It is difficult to complete the next stunt without a handling upgrade!";
                }

                if (n > 1)
                {
                    headerText.text = "Car Upgrade Required";
                    upgradeText.text = "It is difficult to complete the next stunt without upgrading your car!";
                }
            }

            carUpgradesChecked = true;
        }

        // Checked on every call, so once no blip is active the button reads Drive!, even on frames
        // where the block above is skipped.
        if (!speedBlip.activeSelf && !brakeBlip.activeSelf && !handlingBlip.activeSelf)
        {
            letsUpgradeText.text = "Drive!";
        }
    }

    /// <summary>
    /// Swaps the upgrade panel for the new-car panel. The display car is spawned only the first
    /// time this runs. A required car slower than the player's is not offered.
    /// </summary>
    public void ShowRecommendedCarPopUp()
    {
        upgradePanel.SetActive(false);
        newCarPanel.SetActive(true);

        if(!recommendedPopUpShown)
        {
            // Stays 0 if the current car is not in the Cars list, which lets any required car pass
            // the speed test below.
            int current = 0;
            recommendedPopUpShown = true;
            for(int i = 0; i < CarProperties._instance.Cars.Length; i++)
            {
                // The player's car speed is found first, wherever it stands in the Cars array.
                if(CarProperties._instance.Cars[i]._CarName == PlayerPrefs.GetString("CurrentCar"))
                {
                    current = CarProperties._instance.Cars[i]._Speed;
                }
            }
            // Each entry whose name matches the requirement is handled, with the speed test coming
            // before any spawn.
            for(int i = 0; i < CarProperties._instance.Cars.Length; i++)
            {
                if(CarProperties._instance.Cars[i]._CarName == LevelRequirements._inst.GetLevelRequirement(RALVENIXGameConstants.startLevelNo).carName)
                {
                    // If the required car is slower than the current one, it is not offered: the
                    // upgrade panel comes back, and the next check looks again.
                    if (CarProperties._instance.Cars[i]._Speed < current)
                        {
                            recommendedPopUpShown = false;
                            upgradePanel.SetActive(true);
                            newCarPanel.SetActive(false);
                            return;
                        }
                    

                    // Spawned at the same point as currentCar. Update then shows it while the
                    // not-enough-coins panel is closed.
                    CarToDisplay = Instantiate(Resources.Load("CarsPrefab/" + LevelRequirements._inst.GetLevelRequirement(RALVENIXGameConstants.startLevelNo).carName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;

                    // Unlock state is kept under a CarIsUnlock_ key per car name. An unlocked car
                    // gets an empty price text.
                    if (!Prime31.P31Prefs.getBool("CarIsUnlock_" + CarProperties._instance.Cars[i]._CarName))
                        showCarText.text = "UNLOCK FOR " + CarProperties._instance.Cars[i].CoinValue + " coins now!";
                    else
                        showCarText.text = string.Empty;
                }
            }
        }
    }

    public void GetCar()
    {
        // Looks up the level's required car by name. A locked car costs its CoinValue, an unlocked
        // one is simply selected, and in either case TryAnyway then starts the level with it.
        for(int i=0; i < CarProperties._instance.Cars.Length; i++)
        {
            if(CarProperties._instance.Cars[i]._CarName == LevelRequirements._inst.GetLevelRequirement(RALVENIXGameConstants.startLevelNo).carName)
            {
                if(!Prime31.P31Prefs.getBool("CarIsUnlock_" + CarProperties._instance.Cars[i]._CarName))
                {
                    // When coins fall short, the shortfall panel opens, the car stays locked and
                    // the new-car panel stays open.
                    if (ScoreManager.GetCoinBalance() >= CarProperties._instance.Cars[i].CoinValue)
                    {
                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) - CarProperties._instance.Cars[i].CoinValue);
                        Prime31.P31Prefs.setBool("CarIsUnlock_" + CarProperties._instance.Cars[i]._CarName, true);
                        // CurrentCar is set before Save, so the level that loads next uses this
                        // car.
                        PlayerPrefs.SetString("CurrentCar", CarProperties._instance.Cars[i]._CarName);
                        PlayerPrefs.Save();

                        coinBalance.text = ScoreManager.GetCoinBalance().ToString();

                        // Only the event's source label depends on the garage popup flag.
                        if (RALVENIXGameConstants.GarageGApopUp)
                        {
                            GAHelper.LogEvent("Unlock Car " + RALVENIXGameConstants.Last_Current_Index, "Source", "PopUp", 1);
                        }
                        else
                        {
                            GAHelper.LogEvent("Unlock Car " + RALVENIXGameConstants.Last_Current_Index, "Source", "None", 1);
                        }

                        GAHelper.LogRichEvent("Unlock Car " + RALVENIXGameConstants.Last_Current_Index);
                        
                        // From here on, Update keeps CarToDisplay hidden.
                        carUnlocked = true;

                        if(CarToDisplay !=null)
                            CarToDisplay.SetActive(false);
                        
                        newCarPanel.SetActive(false);

                        logLater = false;
                        TryAnyway();
                    }
                    else
                    {
                        // Update shows CarToDisplay again as soon as this panel closes, because
                        // carUnlocked is still false.
                        notEnoughCoinsPanel.SetActive(true);
                        if (CarToDisplay != null)
                            CarToDisplay.SetActive(false);
                    }
                }
                else
                {
                    // An already unlocked car costs nothing: it is selected and saved, and the
                    // level starts.
                    PlayerPrefs.SetString("CurrentCar", CarProperties._instance.Cars[i]._CarName);

                    carUnlocked = true;

                    if (CarToDisplay != null)
                        CarToDisplay.SetActive(false);

                    newCarPanel.SetActive(false);

                    PlayerPrefs.Save();

                    logLater = false;

                    TryAnyway();
                }
            }
        }
        
    }

    /// <summary>
    /// Closes the new-car panel without changing the car. Setting carUnlocked stops Update from
    /// showing the display car again. This method does not reopen the upgrade panel.
    /// </summary>
    public void NotNowGetCar()
    {
        if (CarToDisplay != null)
            CarToDisplay.SetActive(false);
        newCarPanel.SetActive(false);

        carUnlocked = true;
    }

    /// <summary>
    /// Leaves without starting a level. It logs a Back event for each stat still flagged, lowers
    /// the showing flag, destroys both spawned cars and unloads this scene by name.
    /// </summary>
    public void Back()
    {
        RALVENIXGameConstants.isShowingUpgradeAndRecommendation = false;

        if(speedBlip.activeInHierarchy)
        {
            GAHelper.LogEventST("Engine Upgrade Prompt", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, "Back", 1);
        }

        if (brakeBlip.activeInHierarchy)
        {
            GAHelper.LogEventST("Brake Upgrade Prompt", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, "Back", 1);
        }

        if (handlingBlip.activeInHierarchy)
        {
            GAHelper.LogEventST("Handling Upgrade Prompt", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, "Back", 1);
        }

        // The cars spawned here sit in the active scene, which the unload leaves in place.
        Destroy(currentCar);
        Destroy(CarToDisplay);
        UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("QuickUpgradeGlobal");
    }

    public void TryAnyway()
    {
        RALVENIXGameConstants.isShowingUpgradeAndRecommendation = false;
        // MissionName becomes the level scene that StartSceneCo adds on top.
        StartCoroutine(StartSceneCo(RALVENIXGameConstants.MissionName));
    }
    IEnumerator StartSceneCo(string levelName)
    {
        // The scenes change 0.1 seconds later, so code after a TryAnyway call still runs first.
        yield return new WaitForSeconds(0.1f);
        // The island scene loads in single mode, which replaces every open scene including this
        // one. The mission scene is then added on top of it.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Stunt Island Free");
        UnityEngine.SceneManagement.SceneManager.LoadScene(levelName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

	void Update ()
    {
        // The two checks run in this order so that carUnlocked wins: the display car shows while
        // the shortfall panel is closed, unless a car was taken or declined.
        if (!notEnoughCoinsPanel.activeInHierarchy)
            if (CarToDisplay != null)
                CarToDisplay.SetActive(true);

        if (carUnlocked && CarToDisplay != null)
            CarToDisplay.SetActive(false);

        coinBalance.text = ScoreManager.GetCoinBalance().ToString();

        // Read fresh each frame from the hidden car. This has to happen before the calls below,
        // which all use these two fields.
        currentCarUpgrades = currentCar.GetComponent<CarUpgrades>();
		vehicleDamagePersistant = currentCar.GetComponent<VehicleDamagePersistant> ();

		UpdateUpgradeButtons ();
        UpdateVehicleDamage();
        UpdateCarFuel();
        // Called every frame, but its comparison block only runs while carUpgradesChecked is
        // false.
        CheckIfUpdateNeeded();
	}

    public void OpenStore()
    {
        notEnoughCoinsPanel.SetActive(false);
        // The store is added on top, so this screen and its state stay loaded.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Store", UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }
    public void CloseNotEnoughCoinsPanel()
    {
        notEnoughCoinsPanel.SetActive(false);
    }

	public void UpdateUpgradeButtons()
	{
        if (currentCarUpgrades != null)
        {
			// Each shown cost is the entry at the current level index. For a maxed stat, the text
			// is overwritten with Max below.
			engineUpgradeCostText.text = currentCarUpgrades.speedUpgrades [currentCarUpgrades.CurrentLevelSpeed].upgradeCost.ToString ();
			brakesUpgradeCostText.text = currentCarUpgrades.brakeUpgrades [currentCarUpgrades.CurrentLevelBrakes].upgradeCost.ToString ();
			handlingUpgradeCostText.text = currentCarUpgrades.handlingUpgrades [currentCarUpgrades.CurrentLevelHandling].upgradeCost.ToString ();

			for (int i = 0; i < engineBars.Length; i++) 
			{

				// Lights bars 0 through the current level. For example, level 1 lights bars 0 and
				// 1 and leaves bar 2 off.
				if (i <= currentCarUpgrades.CurrentLevelSpeed)
				{
					engineBars [i].sprite = upgradeON;
				} 
				else 
				{
					engineBars [i].sprite = upgradeOFF;
				}
			}

			for (int i = 0; i < brakesBars.Length; i++) 
			{
				if (i <= currentCarUpgrades.CurrentLevelBrakes)
				{
					brakesBars [i].sprite = upgradeON;
				} 
				else 
				{
					brakesBars [i].sprite = upgradeOFF;
				}
			}

			for (int i = 0; i < handlingBars.Length; i++) 
			{
				if (i <= currentCarUpgrades.CurrentLevelHandling)
				{
					handlingBars [i].sprite = upgradeON;
				} 
				else 
				{
					handlingBars [i].sprite = upgradeOFF;
				}
			}

			// A level of 2 or above counts as maxed: the button is disabled and the cost text set
			// above is replaced with Max.
			if (currentCarUpgrades.CurrentLevelSpeed >= 2) 
			{
				speedUpgradeButton.interactable = false;
				engineUpgradeCostText.text = "Max";

			}
			else
			{
				speedUpgradeButton.interactable = true;
			}

			if (currentCarUpgrades.CurrentLevelBrakes >= 2) 
			{
				brakeUpgradeButton.interactable = false;
				brakesUpgradeCostText.text = "Max";

			}
			else
			{
				brakeUpgradeButton.interactable = true;
			}

			if (currentCarUpgrades.CurrentLevelHandling >= 2) 
			{
				handlingUpgradeButton.interactable = false;
				handlingUpgradeCostText.text = "Max";

			}
			else
			{
				handlingUpgradeButton.interactable = true;
			}
		}
	}

    public void UpdateVehicleDamage()
    {
        // The repair cost comes straight from the damage component on every frame.
        repairCost.text = vehicleDamagePersistant.GetCostOfRepair().ToString();

        // Ten bars, one per whole unit of GetCurrentDamage. Whole units get barON, and a partial
        // unit gets upgradeON on its bar. For example, 3.5 gives barON on bars 0 to 2, upgradeON
        // on bar 3 and leaves bars 4 to 9 off, while exactly 3.0 leaves bar 3 off.
        for (int i = 0; i < 10; i++)
        {
            if (vehicleDamagePersistant.GetCurrentDamage() > i)
            {
                healthBars[i].GetComponent<UnityEngine.UI.Image>().sprite = barON;
            }
            else
            {
                healthBars[i].GetComponent<UnityEngine.UI.Image>().sprite = barOFF;
            }

            if(vehicleDamagePersistant.GetCurrentDamage() > i && vehicleDamagePersistant.GetCurrentDamage() < i + 1)
            {
                healthBars[i].GetComponent<UnityEngine.UI.Image>().sprite = upgradeON;
            }
        }

        // Below 0.4 the first bar switches to the critical sprite, replacing whatever the loop set
        // there.
        if(vehicleDamagePersistant.GetCurrentDamage() < 0.4f)
        {
            healthBars[0].GetComponent<UnityEngine.UI.Image>().sprite = criticalBar;
        }
    }

	/// <summary>
	/// Buys every flagged stat at once for totalUpgradeCoins and starts the level. With nothing
	/// flagged the total is 0, so the balance test passes and the level starts with no charge.
	/// </summary>
	public void LetsUpgrade()
	{
        if (currentCarUpgrades != null)
        {
            if (ScoreManager.GetCoinBalance() >= totalUpgradeCoins)
            {
                if (speedBlip.activeInHierarchy)
                {
                    GAHelper.LogEventST("Engine Upgrade Prompt", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, "Let's upgrade", 1);
                }

                if (brakeBlip.activeInHierarchy)
                {
                    GAHelper.LogEventST("Brake Upgrade Prompt", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, "Let's upgrade", 1);
                }

                if (handlingBlip.activeInHierarchy)
                {
                    GAHelper.LogEventST("Handling Upgrade Prompt", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, "Let's upgrade", 1);
                }

                // A single deduction covers all flagged stats. The blips are then cleared one by
                // one below, so the total is paid and nothing is left to pay.
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - totalUpgradeCoins);
                totalUpgradeCoins = 0;

                // Each flagged stat gains exactly one level, and its blip is turned off so that
                // Back no longer sees it.
                if (speedBlip.activeSelf)
                {
                    currentCarUpgrades.CurrentLevelSpeed++;
                    PlayerPrefs.Save();

                    speedBlip.SetActive(false);
                }

                if (brakeBlip.activeSelf)
                {
                    currentCarUpgrades.CurrentLevelBrakes++;
                    PlayerPrefs.Save();

                    brakeBlip.SetActive(false);
                }

                if (handlingBlip.activeSelf)
                {
                    currentCarUpgrades.CurrentLevelHandling++;
                    PlayerPrefs.Save();

                    handlingBlip.SetActive(false);
                }

                logLater = false;
                // TryAnyway only starts a delayed coroutine, so the balance text below still
                // updates before the scenes change.
                TryAnyway();

                coinBalance.text = ScoreManager.GetCoinBalance().ToString();
            }
            else
            {
                notEnoughCoinsPanel.SetActive(true);
            }
        }
	}

	/// <summary>
	/// Buys one engine level at the current level's cost, then recomputes the flags and the total
	/// and logs the purchase. The brake and handling methods follow the same steps on their own
	/// tables.
	/// </summary>
	public void UpgradeCarSpeed()
	{
        if (currentCarUpgrades != null)
        {
            // Both the affordability test and the charge use the entry at the current level, read
            // before the increment.
            if (ScoreManager.GetCoinBalance() >= currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed].upgradeCost)
            {
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed].upgradeCost);
                // After this increment, CurrentLevelSpeed - 1 indexes the level just paid for,
                // which the logging below relies on.
                currentCarUpgrades.CurrentLevelSpeed++;
                PlayerPrefs.Save();

                print("cost speed upgrade :" + currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed].upgradeCost + " " + currentCarUpgrades.GetComponent<Cars>().carName);

                coinBalance.text = ScoreManager.GetCoinBalance().ToString();
                speedBlip.SetActive(false);


                // Resetting these three makes the CheckIfUpdateNeeded call below redo the full
                // comparison and cost total against the new level, and reopen the upgrade panel.
                carUpgradesChecked = false;
                coinsAdded = false;
                totalUpgradeCoins = 0;
                CheckIfUpdateNeeded();

                GAHelper.LogEventST("Upgrade Car - Cumulative", "Engine", currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), " Engine " + currentCarUpgrades.CurrentLevelSpeed, RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(), 1);
                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(), 1);

                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", CarProperties._instance.Cars[RALVENIXGameConstants.Last_Current_Index]._CarName + " " + RALVENIXGameConstants.Last_Current_Index, 1);
                GAHelper.LogEventST("Engine Upgrade Prompt", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, "Let's upgrade", 1);

                // The spend counts as "Bought" when 80% of the cost just paid fits in the
                // purchased-coin balance. For example, cost 500 gives 400, and a purchased balance
                // of 450 counts as bought.
                if ((currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost) * 0.8f <= Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0))
                {
                    GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Bought", 1);
                    // The purchased-coin balance is reduced, down to none, by the cost of the level just bought,
                    // which is why the index is one less.
                    Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, System.Math.Max(0, ScoreManager.GetPurchasedCoins() - currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost));
                    GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Engine : Bought", currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
                    GAHelper.LogEventST("Spend Coins", "Upgrade bought", currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
                }
                else
                {
                    GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Earned", 1);
                    GAHelper.LogEventST("Spend Coins", "Upgrade earned", currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
                    GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Engine : Earned", currentCarUpgrades.speedUpgrades[currentCarUpgrades.CurrentLevelSpeed - 1].upgradeCost.ToString(), 1);
                }

                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "Upgrade Prompt", 1);
            }
            else
            {
                notEnoughCoinsPanel.SetActive(true);
            }
        }
	}

	public void UpgradeCarBrakes()
	{
        if (currentCarUpgrades != null)
        {
            if (ScoreManager.GetCoinBalance() >= currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes].upgradeCost)
            {
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes].upgradeCost);
                // From here on, CurrentLevelBrakes - 1 refers to the brake level just bought.
                currentCarUpgrades.CurrentLevelBrakes++;
                PlayerPrefs.Save();

                coinBalance.text = ScoreManager.GetCoinBalance().ToString();
                brakeBlip.SetActive(false);

                // Same reset as the engine upgrade, so the comparison reruns against the new brake
                // level.
                carUpgradesChecked = false;
                coinsAdded = false;
                totalUpgradeCoins = 0;
                CheckIfUpdateNeeded();


                GAHelper.LogEventST("Upgrade Car - Cumulative", "Brakes", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), " Brakes " + currentCarUpgrades.CurrentLevelBrakes, RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(), 1);
                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(), 1);

                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", CarProperties._instance.Cars[RALVENIXGameConstants.Last_Current_Index]._CarName + " " + RALVENIXGameConstants.Last_Current_Index, 1);
                GAHelper.LogEventST("Brake Upgrade Prompt", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, "Let's upgrade", 1);

                // The same 80% rule as the engine decides whether the spend is logged as bought
                // and taken from the purchased-coin balance.
                if ((currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost) * 0.8f <= Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0))
                {
                    GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Bought", 1);
                    Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, System.Math.Max(0, ScoreManager.GetPurchasedCoins() - currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost));
                    GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Brakes : Bought", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
                    GAHelper.LogEventST("Spend Coins", "Upgrade bought", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
                }
                else
                {
                    GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Earned", 1);
                    GAHelper.LogEventST("Spend Coins", "Upgrade earned", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
                    GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Brakes : Earned", currentCarUpgrades.brakeUpgrades[currentCarUpgrades.CurrentLevelBrakes - 1].upgradeCost.ToString(), 1);
                }

                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "Upgrade Prompt", 1);
            }
            else
            {
                notEnoughCoinsPanel.SetActive(true);
            }
        }
	}

	public void UpgradeCarHandling()
	{
        if (currentCarUpgrades != null)
        {
            if (ScoreManager.GetCoinBalance() >= currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling].upgradeCost)
            {
                Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling].upgradeCost);
                // From here on, CurrentLevelHandling - 1 refers to the handling level just bought.
                currentCarUpgrades.CurrentLevelHandling++;
                PlayerPrefs.Save();

                coinBalance.text = ScoreManager.GetCoinBalance().ToString();
                handlingBlip.SetActive(false);

                carUpgradesChecked = false;
                coinsAdded = false;
                totalUpgradeCoins = 0;
                CheckIfUpdateNeeded();

                GAHelper.LogEventST("Upgrade Car - Cumulative", "Handling", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
                // Handling is logged under the label Grip.
                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), " Grip " + currentCarUpgrades.CurrentLevelHandling, RALVENIXGameConstants.LastUnlockedLevelStunts.ToString(), 1);
                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString(), 1);
                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Number of gameplays", RALVENIXGameConstants.GamePlayCounter.ToString(), 1);

                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Car name and no", CarProperties._instance.Cars[RALVENIXGameConstants.Last_Current_Index]._CarName + " " + RALVENIXGameConstants.Last_Current_Index, 1);
                GAHelper.LogEventST("Handling Upgrade Prompt", RALVENIXGameConstants.GameMode + " " + RALVENIXGameConstants.startLevelNo, "Let's upgrade", 1);

                // Here too, 80% of the cost just paid is compared with the purchased-coin balance.
                // For example, a 1000-coin level counts as bought when 800 or more purchased coins
                // remain.
                if ((currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost) * 0.8f <= Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0))
                {
                    GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Bought", 1);
                    Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, System.Math.Max(0, ScoreManager.GetPurchasedCoins() - currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost));
                    GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Handling : Bought", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
                    GAHelper.LogEventST("Spend Coins", "Upgrade bought", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
                }
                else
                {
                    GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Coins Used", "Earned", 1);
                    GAHelper.LogEventST("Spend Coins", "Upgrade earned", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
                    GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel, "Handling : Earned", currentCarUpgrades.handlingUpgrades[currentCarUpgrades.CurrentLevelHandling - 1].upgradeCost.ToString(), 1);
                }

                GAHelper.LogEventST("Upgrade Car" + (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "Upgrade Prompt", 1);
            }
            else
            {
                notEnoughCoinsPanel.SetActive(true);
            }
        }
	}

    /// <summary>
    /// Reads the shared VehicleFuel instance every frame. Its countdown text is shown as given, and
    /// bars below the fuel count are lit, so fuel 3 lights bars 0 to 2.
    /// </summary>
    public void UpdateCarFuel()
    {
        int fuelTotal = VehicleFuel.instance.currentFuel;

        nextFuelInText.text = VehicleFuel.instance.nextFuelInTime;

        for (int i = 0; i < fuelBars.Length; i++)
        {
            if (i < fuelTotal)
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
    /// Charges the repair cost and repairs through the hidden car's damage component. When coins
    /// fall short, nothing happens and no panel opens.
    /// </summary>
    public void RepairCar()
    {
        VehicleDamagePersistant vdp = currentCar.GetComponent<VehicleDamagePersistant>();

        if (ScoreManager.GetCoinBalance() >= vdp.GetCostOfRepair())
        {
            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - vdp.GetCostOfRepair());
            vdp.RepairCar();
        }
    }

    public void AddFuel()
    {
        GAHelper.LogEventST("Select Fuel", "Source", "Lose Screen", 1);
        // The fuel screen is added on top of this one, so this screen stays loaded underneath.
        UnityEngine.SceneManagement.SceneManager.LoadScene("NotEnoughFuel", UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

    public void RepairCarOpen()
    {
        // The health flag is raised before the health screen is added on top.
        RALVENIXGameConstants.isShowingNotEnoughHealth = true;
        GAHelper.LogEventST("Select Health", "Source", "Lose Screen", 1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("NotEnoughHealth", UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }
}
