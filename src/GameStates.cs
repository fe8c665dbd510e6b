/// <summary>
/// The screen or play state the menus and the back key act on (RALVENIXGameConstants.gameState).
/// </summary>
public enum GameStates
{
	INTRO,
	CHAPTER_SELECT,
	LEVEL_SELECT,
	STORE,
	GAME_PLAY,
	GAME_PAUSE,
	GAME_WIN,
	GAME_LOSE
}
