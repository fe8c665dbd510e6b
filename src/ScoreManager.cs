using UnityEngine;

/// <summary>
/// The player's coins and credits, read from the PlayerPrefs keys that the purchase and reward code
/// writes through P31Prefs, and the level unlock rule.
/// </summary>
public static class ScoreManager
{
	/// <summary>
	/// All coins the player holds, earned and bought.
	/// </summary>
	public static int GetCoinBalance()
	{
		return PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
	}

	/// <summary>
	/// The part of the balance that came from coin packs (tracked for analytics).
	/// </summary>
	public static int GetPurchasedCoins()
	{
		return PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE_PURCHASE, 0);
	}

	public static int CreditBalance
	{
		get { return PlayerPrefs.GetInt("CreditBalance", 0); }
		set { PlayerPrefs.SetInt("CreditBalance", value); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// Level 1 is always open; a later level opens once the level before it has earned a star in
	/// the current chapter, under the same key LevelSelect counts completed levels with.
	/// </summary>
	public static bool IsLevelUnlocked(int level)
	{
		int chapter = 0;
		for (int m = 0; m < 11; m++)
		{
			if (RALVENIXGameConstants.GameMode == "Chapter" + m)
				chapter = m;
		}
		return level <= 1 || PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_LEVELSTARS + "Level_" + chapter + "_" + (level - 1)) > 0;
	}
}
