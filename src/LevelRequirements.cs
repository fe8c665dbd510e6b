using UnityEngine;

/// <summary>
/// The car and upgrades each level asks for. Kept across scenes: level select and the upgrade
/// prompt in the level both read it.
/// </summary>
public class LevelRequirements : MonoBehaviour
{
	public static LevelRequirements _inst;

	// One entry per level, level 1 first.
	public Requirement[] requirements;

	void Awake()
	{
		if (_inst != null && _inst != this)
		{
			Destroy(gameObject);
			return;
		}
		_inst = this;
		DontDestroyOnLoad(gameObject);
	}

	public Requirement GetLevelRequirement(int level)
	{
		return requirements[level - 1];
	}

	/// <summary>
	/// True when the upgrade or recommended-car prompt has something to offer for the level about
	/// to start (startLevelNo): the current car is not the required one, or one of its upgrades is
	/// below the required level.
	/// </summary>
	public bool CheckIfPopUpToShow()
	{
		Requirement requirement = GetLevelRequirement(RALVENIXGameConstants.startLevelNo);
		string car = PlayerPrefs.GetString("CurrentCar");
		if (car != requirement.carName)
		{
			return true;
		}
		CarUpgrades upgrades = Resources.Load<GameObject>("CarsPrefab/" + car).GetComponent<CarUpgrades>();
		return upgrades.CurrentLevelSpeed < requirement.engineLevel || upgrades.CurrentLevelBrakes < requirement.brakeLevel || upgrades.CurrentLevelHandling < requirement.handlingLevel;
	}
}
