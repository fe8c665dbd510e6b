using UnityEngine;
using System;

/// <summary>
/// One car of the garage, set in the inspector on CarProperties. _CarName is also the name of the
/// car's prefab under Resources/CarsPrefab.
/// </summary>
[Serializable]
public class _CarProperties
{
	public string _CarName;
	public int _CarNumbInGarage;		// 1-based order in the garage
	public int _Health;					// bars shown in the garage
	public int _Speed;					// shown with "kph"
	public Color[] _PalleteColor;		// the four preset colours
	public bool _IsCarUnlocked;
	public bool _UnlockByCoin;
	public bool _UnlockByIAP;
	public bool _UnlockByLevel;
	public string _UnlockByLevelText;
	public int CoinValue;
	public string _IAP_id;
}
