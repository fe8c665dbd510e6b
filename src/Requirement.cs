using System;

/// <summary>
/// What one level asks of the player's car: the car, and its engine, brake and handling upgrade
/// levels (indexes into that car's CarUpgrades arrays).
/// </summary>
[Serializable]
public class Requirement
{
	public string carName;
	public int engineLevel;
	public int brakeLevel;
	public int handlingLevel;
}
