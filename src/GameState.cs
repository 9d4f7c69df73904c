/// <summary>
/// The state ids that the buttons and the store set, as plain ints like g_Constants'.
/// </summary>
public struct GameState
{
	public const int LOADING = g_Constants.GAME_STATE_SPLASH;
	public const int MAIN = g_Constants.GAME_STATE_MAIN;
	public const int GAME = g_Constants.GAME_STATE_GAMEPLAY;
	public const int PAUSED = g_Constants.GAME_STATE_GAME_PAUSED;
	public const int TUT = g_Constants.GAME_STATE_TUTORIAL;
	public const int IAP = g_Constants.GAME_STATE_IAP;
}
