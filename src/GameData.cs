/// <summary>
/// The result of the level just played, read by the level-end screen.
/// </summary>
public static class GameData
{
	public static bool levelWon;

	/// <summary>
	/// Forgets the last level's result, so the next level starts as not won.
	/// </summary>
	public static void ClearLevelData()
	{
		levelWon = false;
	}
}
