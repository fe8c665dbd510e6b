/*
 * Shows the low-health pop-up and lets the player restore car health with coins or a rewarded
 * video, or leave to the home, garage or store scenes. Awake finds the car's
 * VehicleDamagePersistant, and Update redraws the coin balance, repair cost and two ten-bar health
 * rows from it every frame. Each way out clears RALVENIXGameConstants.isNotEnoughHealthShowing.
 * ClosePOP then either unloads the additive "NotEnoughHealth" scene or loads a level-select scene
 * chosen by the game mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31;

public class NotEnoughHealthPop : MonoBehaviour
{
    /// <summary>
    /// Two parallel rows of bars, one beside the coin option and one beside the video option.
    /// UpdateVehicleDamage indexes both from 0 to 9, so each needs at least ten entries.
    /// </summary>
    public Image[] fuelBarsAds, fuelBarsCoins;
    public Sprite fuelBarON, fuelBarOFF, criticalBar, availableBar, halfHealth;

    public Text repairCostText, currentCoinsText;

    public GameObject notEnoughCoinsPanel;

    public Text dynamicRewardText;

    private VehicleDamagePersistant vehicleDamagePersistant;
    /// <summary>
    /// Cached by UpdateVehicleDamage each frame; RepairUsingCoins compares the balance against this
    /// value.
    /// </summary>
    private int coinsForRepair;

    void Awake()
    {

        RALVENIXGameConstants.isNotEnoughHealthShowing = true;

        // Shows the same RewardHealth amount that RepairUsingAds later passes to RepairCar.
        dynamicRewardText.text = "+" + RALVENIXGameConstants.RewardHealth + " units";

        GameObject car;
        // In the garage the existing car controller supplies the damage data; elsewhere the
        // current car prefab is loaded from Resources and kept inactive under the pop-up only to
        // read its damage, so it goes with the pop-up.
        if(FindObjectOfType<BaseGarage>()!=null)
        {
            car = FindObjectOfType<RCC_CarControllerV3>().gameObject;
            vehicleDamagePersistant = car.GetComponent<VehicleDamagePersistant>();
        }
        else
        {
            car = (GameObject)Instantiate(Resources.Load("CarsPrefab/" + PlayerPrefs.GetString("CurrentCar"))) ;
            vehicleDamagePersistant = car.GetComponent<VehicleDamagePersistant>();
            car.SetActive(false);
            car.transform.parent = transform;
        }
    }

    void Start()
    {
        // Sets the flag again in Start, after all Awake calls in the scene have run.
        RALVENIXGameConstants.isNotEnoughHealthShowing = true;
    }

    void Update()
    {
        // Refreshed every frame, so the balance updates right after a purchase in the additively
        // loaded Store.
        currentCoinsText.text = ScoreManager.GetCoinBalance().ToString();

        if (vehicleDamagePersistant == null)
        {
            // Retries every frame until a component is found; when a GameManager exists, its car
            // overrides the search result.
            vehicleDamagePersistant = FindObjectOfType<VehicleDamagePersistant>();
            if (GameManager.gameManager != null)
            {
                vehicleDamagePersistant = GameManager.gameManager.myCar.GetComponent<VehicleDamagePersistant>();
            }

        }
        else
        {
            // Bars are redrawn only once a damage source exists, which keeps UpdateVehicleDamage
            // from reading a null component.
            UpdateVehicleDamage();
        }

    }
    #region public methods
    public void ClosePOP()
    {

        RALVENIXGameConstants.isNotEnoughHealthShowing = false;

        // The scene is unloaded in three cases: a QuickUpgrade is present, the game is INGAME, or
        // there is no GameManager. Any other GameManager state leaves for a level-select scene
        // instead.
        if (FindObjectOfType<QuickUpgrade>() != null)
        {
            SceneManager.UnloadScene("NotEnoughHealth");
        }
        else if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.currentGameState == GameManager.AllGameStates.INGAME)
            {
                SceneManager.UnloadScene("NotEnoughHealth");
            }
            else
            {

                // Modes "Chapter1" to "Chapter10" map to their own scene; for example "Chapter3"
                // loads "LevelSelect_Chapter_3". Other modes fall through to the checks below.
                for (int i = 1 ; i < 11 ; i++)
                {
                    if(RALVENIXGameConstants.GameMode == "Chapter" + i)
                    {
                        SceneManager.LoadScene("LevelSelect_Chapter_" + i);

                        return;
                    }
                }

                if (RALVENIXGameConstants.GameMode == "License")
                {
                    SceneManager.LoadScene("LevelSelectLicenseTest");
                }
                else if(RALVENIXGameConstants.GameMode == "Academy")
                {
                    SceneManager.LoadScene("LevelSelect");
                }
                else
                {
                    // Any mode not matched above, including chapter numbers above 10, ends in
                    // free-drive level select.
                    SceneManager.LoadScene("LevelSelectFreeDrive");
                }
            }
        }
        else
        {
            SceneManager.UnloadScene("NotEnoughHealth");
        }
    }

    public void Home()
    {

        RALVENIXGameConstants.isNotEnoughHealthShowing = false;
        // Sets the global state before the load so the chapter-select scene starts in
        // CHAPTER_SELECT.
        RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
        GAHelper.LogEvent("Home", "Tapped");
        SceneManager.LoadScene("ChapterSelect");
    }

    public void UpdateVehicleDamage()
    {
        coinsForRepair = vehicleDamagePersistant.GetCostOfRepair();
        repairCostText.text = coinsForRepair.ToString();

        // A bar is ON when the GetCurrentDamage value exceeds its index, and it becomes halfHealth
        // when the value lies strictly between i and i+1. For example, 3.5 gives bars 0–2 ON, bar
        // 3 half, and bars 4–9 OFF.
        for (int i = 0; i < 10; i++)
        {
            if (vehicleDamagePersistant.GetCurrentDamage() > i)
            {
                fuelBarsCoins[i].GetComponent<Image>().sprite = fuelBarON;
                fuelBarsAds[i].GetComponent<Image>().sprite = fuelBarON;
            }
            else
            {
                fuelBarsCoins[i].GetComponent<Image>().sprite = fuelBarOFF;
                fuelBarsAds[i].GetComponent<Image>().sprite = fuelBarOFF;
            }

            if (vehicleDamagePersistant.GetCurrentDamage() > i && vehicleDamagePersistant.GetCurrentDamage() < i+1)
            {
                fuelBarsCoins[i].GetComponent<Image>().sprite = halfHealth;
                fuelBarsAds[i].GetComponent<Image>().sprite = halfHealth;
            }
        }


        // Below 0.5 the first bar is forced to criticalBar. This overrides both OFF at 0 and
        // halfHealth for values such as 0.3.
        if (vehicleDamagePersistant.GetCurrentDamage() < 0.5f)
        {
            fuelBarsCoins[0].GetComponent<Image>().sprite = criticalBar;
            fuelBarsAds[0].GetComponent<Image>().sprite = criticalBar;
        }
    }

    public void Garage()
    {

        RALVENIXGameConstants.isNotEnoughHealthShowing = false;
        // Inside the garage the pop-up just closes; elsewhere it flags GarageFromLevelEnd and
        // switches to the Garage scene.
        if (FindObjectOfType<BaseGarage>() != null)
        {
            ClosePOP();
        }
        else
        {
            GAHelper.LogEventST("Open Garage", "Source", "End Screen", 1);
            RALVENIXGameConstants.GarageFromLevelEnd = true;
            SceneManager.LoadScene("Garage");
        }
    }

    #endregion

    #region coins available
    public void RepairUsingCoins()
    {
        // Compares against the value cached at the last redraw, while the deduction below calls
        // GetCostOfRepair again.
        if (ScoreManager.GetCoinBalance() >= coinsForRepair)
        {
            RALVENIXGameConstants.isNotEnoughHealthShowing = false;
            //analytics//
            GAHelper.LogEventST("Refill health", RALVENIXGameConstants.LastPlayedLevel , coinsForRepair.ToString(), 1);

            // Source checks run in a fixed order, so a GameOver present together with an
            // InterimScreen logs as "Win screen"; with none of them found it logs "Lose screen".
            if(FindObjectOfType<GameOver>()!=null)
            {
                GAHelper.LogEventST("Refill health", "Source", "Win screen", 1);
            }
            else if (FindObjectOfType<InterimScreen>() != null)
            {
                GAHelper.LogEventST("Refill health", "Source", "Interim screen", 1);
            }
            else if (FindObjectOfType<BaseGarage>() != null)
            {
                GAHelper.LogEventST("Refill health", "Source", "Garage", 1);
            }
            else
            {
                GAHelper.LogEventST("Refill health", "Source", "Lose screen", 1);
            }

            P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - vehicleDamagePersistant.GetCostOfRepair());

            // When purchased coins cover at least 80% of the cost, the spend is counted against
            // purchased coins, down to none; otherwise it is logged as earned.
            if(vehicleDamagePersistant.GetCostOfRepair() * .8f <= P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0))
            {
                // Worked example: cost 100 and 80 purchased coins gives 80 <= 80, so
                // GetPurchasedCoins() − 100 is stored, floored at 0.
                P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, System.Math.Max(0, ScoreManager.GetPurchasedCoins() - vehicleDamagePersistant.GetCostOfRepair()));

                ///analytics///
                GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel , "Health : Bought", vehicleDamagePersistant.GetCostOfRepair().ToString(), 1);
                GAHelper.LogEventST("Spend Coins", "Health bought", vehicleDamagePersistant.GetCostOfRepair().ToString(), 1);
            }
            else
            {
                ///analytics///
                GAHelper.LogEventST("Spend Coins", "Health earned", vehicleDamagePersistant.GetCostOfRepair().ToString(), 1);
                GAHelper.LogEventST("Levelwise coin spent " + RALVENIXGameConstants.LastPlayedLevel , "Health : Earned", vehicleDamagePersistant.GetCostOfRepair().ToString(), 1);
            }

            if (FindObjectOfType<InterimScreen>() != null)
            {
                // The interim screen is told to show full health before the car is repaired and
                // the pop-up closes.
                FindObjectOfType<InterimScreen>().ShowFullHealth();
            }

            vehicleDamagePersistant.RepairCar();

            ClosePOP();
        }
        else
        {
            // Shows the shortfall panel, which can lead to OpenStore, and leaves the pop-up open.
            notEnoughCoinsPanel.SetActive(true);
        }
    }

    public void OpenStore()
    {
        // Additive, so the pop-up and its scene stay loaded underneath the store.
        SceneManager.LoadScene("Store",LoadSceneMode.Additive);
    }
    #endregion

    #region watch Ad
    /// <summary>
    /// Logs the source and requests the video; RALVENIXAdHelper grants the reward through
    /// RepairUsingAds.
    /// </summary>
    public void WatchAd()
    {
        GAHelper.LogEventST("Refill health",RALVENIXGameConstants.LastPlayedLevel,"Video", 1);
        

        // Uses the same source order as RepairUsingCoins, so both payment paths log matching
        // sources.
        if (FindObjectOfType<GameOver>() != null)
        {
            GAHelper.LogEventST("Refill health", "Source", "Win screen", 1);
        }
        else if (FindObjectOfType<InterimScreen>() != null)
        {
            GAHelper.LogEventST("Refill health", "Source", "Interim screen", 1);
        }
        else if (FindObjectOfType<BaseGarage>() != null)
        {
            GAHelper.LogEventST("Refill health", "Source", "Garage", 1);
        }
        else
        {
            GAHelper.LogEventST("Refill health", "Source", "Lose screen", 1);
        }


        RALVENIXAdHelper.ShowRewardedVideo();
    }

    /// <summary>
    /// RALVENIXAdHelper calls this when the "Health_Stats" video has been watched.
    /// </summary>
    public void RepairUsingAds()
    {
        // Restores only RewardHealth units, unlike the coin path's parameterless RepairCar call.
        vehicleDamagePersistant.RepairCar(RALVENIXGameConstants.RewardHealth);
        ClosePOP();
    }
    #endregion
}
