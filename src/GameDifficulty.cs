/// <summary>
/// The levels, with the ids of g_Constants' GAME_DIFFICULTY_*.
/// </summary>
public enum GameDifficulty
{
	VERY_EASY = g_Constants.GAME_DIFFICULTY_VERY_EASY,
	EASY = g_Constants.GAME_DIFFICULTY_EASY,
	NORMAL = g_Constants.GAME_DIFFICULTY_NORMAL,
	HARD = g_Constants.GAME_DIFFICULTY_HARD,
	VERY_HARD = g_Constants.GAME_DIFFICULTY_VERY_HARD
}
