using UnityEngine;
using System;

/// <summary>
/// One car of the remote car data, as CarDynamicData fills it from its saved arrays. A struct, so
/// the elements of a new array can be written field by field.
/// </summary>
[Serializable]
public struct _DynamicCarProperties
{
	public string _CarName, _CarType, _ColorOption, _IAP_id, _IAPValue;
	public int _CarNumbInGarage, _Health, _Speed, _SelectedColor, _CoinValue;
	public Color _PalleteColor_1, _PalleteColor_2, _PalleteColor_3, _PalleteColor_4;
	public bool _IsCarUnlocked, _UnlockByCoin, _UnlockByIAP, _IsAssetBundle;
	public int _MaxSpeed1, _MaxSpeed2, _EngineTorque1, _EngineTorque2;
	public float _GearShiftDelay1, _GearShiftDelay2;
	public int _LowestEngineRPM1, _LowestEngineRPM2, _HighestEngineRPM1, _HighestEngineRPM2;
	public int _BrakeTorque1, _BrakeTorque2, _DownForce1, _DownForce2;
	public int _SteerAngle1, _SteerAngle2, _HighspeedsteerAngle1, _HighspeedsteerAngle2;
	public float _Grip1, _Grip2;
	public int _SpeedCost1, _SpeedCost2, _BrakesCost1, _BrakesCost2, _HandlingCost1, _HandlingCost2;
	public int _RepairCost;
	public float _MaxDamage, _HealthBonus, _UpgradeBonus;
	public int _Fuel;
}
