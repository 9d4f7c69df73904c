/*
 * Central table of game-wide values: integer codes for states, difficulties and on/off settings,
 * string keys and labels, timers, rotation steps, bullet colors and speed, and screen-derived
 * target and fire positions. Const members are fixed at compile time. The static fields are
 * computed once, no later than the first use of any of them, from Camera.main and the screen size
 * at that moment. Camera.main must therefore exist by then, and later resolution changes are not
 * reflected. BulletBehaviour and ColorChecker read the difficulty codes, color lists, bullet
 * speed, sound key and on/off codes from here.
 */
using UnityEngine;
using System.Collections.Generic;

// game app states
public struct g_Constants
{
    // APP STATES
    public const int APP_STATE_INIT = 0;

    // GAME STATES
    public const int GAME_STATE_INIT = 0;
    public const int GAME_STATE_SPLASH = 1;
    public const int GAME_STATE_TITLE = 2;
    public const int GAME_STATE_MAIN = 3;
    public const int GAME_STATE_GAMEPLAY = 4;
    public const int GAME_STATE_GAME_OVER = 5;
    public const int GAME_STATE_GAME_PAUSED = 6;
    public const int GAME_STATE_ROTATE = 7;
    public const int GAME_STATE_TUTORIAL = 8;
    public const int GAME_STATE_IAP = 9;

    // GAME DIFFICULTY
    public const int GAME_DIFFICULTY_VERY_EASY = 0;
    public const int GAME_DIFFICULTY_EASY = 1;
    public const int GAME_DIFFICULTY_NORMAL = 2;
    public const int GAME_DIFFICULTY_HARD = 3;
    public const int GAME_DIFFICULTY_VERY_HARD = 4;

    // ROTATION SPEED
    public const float ROTATION_SPEED = 20;

    // UI KEYS
    public const string MAIN_MENU_ROOT = "MainMenu";
    public const string MAIN_MENU_V_EASY_BUTTON = "Button";
    public const string MAIN_MENU_EASY_BUTTON = "Button 1";
    public const string MAIN_MENU_NORMAL_BUTTON = "Button 2";
    public const string MAIN_MENU_HARD_BUTTON = "Button 3";
    public const string MAIN_MENU_V_HARD_BUTTON = "Button 4";
    public const string HIGH_SCORE_TEXT_KEY = "Text 1";
    public const string BEST_SCORE_HELPER_KEY = "Best Score: ";

    // IAP
    public const string IAP_NORMAL_KEY = "Normal";
    public const string IAP_HARD_KEY = "Hard";
    public const string IAP_V_HARD_KEY = "VeryHard";
    public const string IAP_IMPOSSIBLE_KEY = "Impossible";
    public const string IAP_SCORE_LEVEL_KEY = "ScoreText";
    public const string IAP_SCORE_HELPER = "SCORE ";
    public const string IAP_LEVEL_HELPER = " LEVEL";
    public const string IAP_LEVEL_KEY = "LevelText";
    public const string IAP_DIALOG_ROOT_KEY = "Panel";
    public const string IAP_COUNTER = "Counter";

    public const string GAMEPLAY_MENU_ROOT = "Gameplay";
    public const string HIGH_SCORE = "HighScore";
    public const string SCORE = "Score";
    public const string GAMEPLAY_BUTTON = "Button";
    public const string GAMEPLAY_INSANE_BUTTON = "Insane";

    public const string GAMEPLAY_GAME_OVER_ROOT = "GameOver";

    public const string VERY_EASY_TARGET = "VERY_EASY";
    public const string EASY_TARGET = "EASY";
    public const string NORMAL_TARGET = "NORMAL";
    public const string HARD_TARGET = "HARD";
    public const string VERY_HARD_TARGET = "VERY_HARD";

    /// <summary>
    /// Each level has a starting and a minimum time, and both rise by 0.5 per level from very easy
    /// to hard. Very hard has no pair here.
    /// </summary>
    public const float VERY_EASY_MODE_TIMER = 3.5f;
    public const float VERY_EASY_MODE_TIMER_MIN = 1f;
    public const float EASY_MODE_TIMER = 4f;
    public const float EASY_MODE_TIMER_MIN = 1.5f;
    public const float NORMAL_MODE_TIMER = 4.5f;
    public const float NORMAL_MODE_TIMER_MIN = 2f;
    public const float HARD_MODE_TIMER = 5f;
    public const float HARD_MODE_TIMER_MIN = 2.5f;

    /// <summary>
    /// These values equal 360 divided by 2, 3, 4, 5 and 6. Unlike the timers they are static rather
    /// than const, so they can be reassigned at run time.
    /// </summary>
    public static float VERY_EASY_MODE_ROTATION = 180f;
    public static float EASY_MODE_ROTATION = 120f;
    public static float NORMAL_MODE_ROTATION = 90f;
    public static float HARD_MODE_ROTATION = 72f;
    public static float VERY_HARD_MODE_ROTATION = 60;

    /// <summary>
    /// Screen.height / 9 is integer division, so a 1920-pixel-high screen gives 213, not 213.33.
    /// Each coordinate is converted separately: x from a point on the bottom edge and y from a
    /// point on the left edge.
    /// </summary>
    public static Vector2 TARGET_POSITION_VERY_EASY = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 9)).y);
    /// <summary>
    /// The 7.5f divisor makes this a float division, so 1920 / 7.5f gives exactly 256.
    /// </summary>
    public static Vector2 TARGET_POSITION_EASY = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 7.5f)).y);
    public static Vector2 TARGET_POSITION_NORMAL_HARD = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y);
    /// <summary>
    /// Two targets sit at one quarter and three quarters of the width, at the very easy height.
    /// Each lies directly below the entry with the same position in FIRE_POSITIONS_VERY_HARD.
    /// </summary>
    public static List<Vector2> TARGET_POSITIONS_VERY_HARD = new List<Vector2>() { new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 4, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 9)).y), new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(3 * Screen.width / 4, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 9)).y) };
    

    /// <summary>
    /// Top center of the screen. Static fields initialize in text order, so this must stay above
    /// the lists that copy it, or they would read (0, 0).
    /// </summary>
    public static Vector2 FIRE_POSITION_VERY_EASY_EASY = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y);
    /// <summary>
    /// Top, bottom, left and right edge midpoints, in that order. Screen coordinates start at the
    /// bottom-left corner.
    /// </summary>
    public static List<Vector2> FIRE_POSITIONS_NORMAL = new List<Vector2>() { FIRE_POSITION_VERY_EASY_EASY, new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y), new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y), new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y) };
    /// <summary>
    /// Top center, then the left pair of side points, then the right pair. With a 1920-pixel
    /// height, integer math gives 960 - 576 = 384 and 960 + 192 = 1152 as the two screen heights.
    /// </summary>
    public static List<Vector2> FIRE_POSITIONS_HARD = new List<Vector2>() { FIRE_POSITION_VERY_EASY_EASY, new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2 - 3 * Screen.height / UNLOCK_NORMAL)).y), new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2 + Screen.height / UNLOCK_NORMAL)).y), new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2 - 3 * Screen.height / UNLOCK_NORMAL)).y), new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2 + Screen.height / UNLOCK_NORMAL)).y) };
    public static List<Vector2> FIRE_POSITIONS_VERY_HARD = new List<Vector2>() { new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 4, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y), new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(3 * Screen.width / 4, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y) };
    
    /// <summary>
    /// Entries are indices into SimpleColorPicker.m_Colors, which BulletBehaviour picks from at
    /// random. The hard list needs at least five colors there.
    /// </summary>
    public static List<int> VERY_EASY_MODE_BULLET_COLORS = new List<int>() { 0, 1 };
    public static List<int> EASY_MODE_BULLET_COLORS = new List<int>() { 0, 1, 2 };
    public static List<int> NORMAL_MODE_BULLET_COLORS = new List<int>() { 0, 1, 2, 3 };
    public static List<int> HARD_MODE_BULLET_COLORS = new List<int>() { 0, 1, 2, 3, 4 };

    /// <summary>
    /// Copied into BulletBehaviour.m_Speed on each InitBullet and used as its MoveTowards distance
    /// per second.
    /// </summary>
    public const float BULLET_SPEED = 1;

    /// <summary>
    /// Read by ColorChecker with PlayerPrefs.GetInt and compared against ON and OFF.
    /// </summary>
    public const string SOUND_KEY = "Sound";
    public const string MUSIC_KEY = "Music";

    /// <summary>
    /// Each store or service identifier has separate Android and iOS constants, which are set
    /// independently.
    /// </summary>
    public const string IAP_NO_ADS_KEY_ANDROID = "com.alleria.shapetwist.noads";
    public const string IAP_NO_ADS_KEY_IOS = "";

    public const string IAP_EASY_MODE_KEY_ANDROID = "com.alleria.shapetwist.easymode";
    public const string IAP_EASY_MODE_KEY_IOS = "";

    public const string IAP_NORMAL_MODE_KEY_ANDROID = "com.alleria.shapetwist.normalmode";
    public const string IAP_NORMAL_MODE_KEY_IOS = "";

    public const string IAP_HARD_MODE_KEY_ANDROID = "com.alleria.shapetwist.hardmode";
    public const string IAP_HARD_MODE_KEY_IOS = "";

    public const string IAP_VERY_HARD_MODE_KEY_ANDROID = "com.alleria.shapetwist.veryhardmode";
    public const string IAP_VERY_HARD_MODE_KEY_IOS = "";

    public const string IAP_IMPOSSIBLE_MODE_KEY_ANDROID = "com.alleria.shapetwist.impossible";
    public const string IAP_IMPOSSIBLE_MODE_KEY_IOS = "";

    public const string AD_BANNER_KEY_ANDROID = "YOUR_AD_BANNER_UNIT_ID";
    public const string AD_BANNER_KEY_IOS = "";

    public const string AD_INTERSTITIAL_KEY_ANDROID = "YOUR_AD_INTERSTITIAL_UNIT_ID";
    public const string AD_INTERSTITIAL_KEY_IOS = "";

    public const string LEADERBOARD_V_EASY = "YOUR_LEADERBOARD_V_EASY_ID";
    public const string LEADERBOARD_EASY = "YOUR_LEADERBOARD_EASY_ID";
    public const string LEADEBOARD_NORMAL = "YOUR_LEADERBOARD_NORMAL_ID";
    public const string LEADERBOARD_HARD = "YOUR_LEADERBOARD_HARD_ID";
    public const string LEADERBOARD_V_HARD = "YOUR_LEADERBOARD_V_HARD_ID";

    public const string ACHIEVEMENT_MILESTONE_EASY = "YOUR_ACHIEVEMENT_MILESTONE_EASY_ID";
    public const string ACHIEVEMENT_MILESTONE_NORMAL = "YOUR_ACHIEVEMENT_MILESTONE_NORMAL_ID";
    public const string ACHIEVEMENT_MILESTONE_HARD = "YOUR_ACHIEVEMENT_MILESTONE_HARD_ID";
    public const string ACHIEVEMENT_MILESTONE_V_HARD = "YOUR_ACHIEVEMENT_MILESTONE_V_HARD_ID";
    public const string ACHIEVEMENT_100_POINTS = "YOUR_ACHIEVEMENT_100_POINTS_ID";

    public const string NO_ADS = "NoAds";
    public const string EASY = "EASY";
    public const string NORMAL = "NORMAL";
    public const string HARD = "HARD";
    public const string VERY_HARD = "VERY HARD";
    public const string IMPOSSIBLE = "IMPOSSIBLE";

    /// <summary>
    /// OFF is 0, the value PlayerPrefs.GetInt returns for a missing key, so a setting that was
    /// never saved reads as off.
    /// </summary>
    public const int OFF = 0;
    public const int ON = 1;

    /// <summary>
    /// One high-score key per difficulty, five in all, matching the five difficulty codes.
    /// </summary>
    public const string HIGH_SCORE_VERY_EASY = "HighScoreVeryEasy";
    public const string HIGH_SCORE_EASY = "HighScoreEasy";
    public const string HIGH_SCORE_NORMAL = "HighScoreNormal";
    public const string HIGH_SCORE_HARD = "HighScoreHard";
    public const string HIGH_SCORE_VERY_HARD = "HighScoreVeryHard";
    public const int UNLOCK_EASY = 15;
    /// <summary>
    /// Also the divisor in FIRE_POSITIONS_HARD, so changing it moves the hard-mode side fire points
    /// too.
    /// </summary>
    public const int UNLOCK_NORMAL = 10;
    public const int UNLOCK_HARD = 5;
    public const int UNLOCK_V_HARD = 2;
}
