/// <summary>
/// GameStateMachine's states, with the ids of g_Constants' GAME_STATE_*.
/// </summary>
public enum eState
{
	INIT = g_Constants.GAME_STATE_INIT,
	LOADING = g_Constants.GAME_STATE_SPLASH,
	INTERLUDE = g_Constants.GAME_STATE_TITLE,
	MAINMENU = g_Constants.GAME_STATE_MAIN,
	GAMEPLAY = g_Constants.GAME_STATE_GAMEPLAY,
	GAMEOVER = g_Constants.GAME_STATE_GAME_OVER,
	TUTORIAL = g_Constants.GAME_STATE_TUTORIAL,
	IAPS = g_Constants.GAME_STATE_IAP
}
