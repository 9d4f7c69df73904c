/*
 * Acts as a scene-wide singleton that holds shared references and game state and offers public
 * entry points for menus, gameplay input and store actions. Most methods forward elsewhere: state
 * and difficulty go to GameStateMachine, purchases and restores to ExampleWindow, and leaderboards
 * to GooglePlayBehaviour. InitTargetAndTimers and InsaneModeTargets spawn target prefabs and set
 * the round timers. The targets they store are what ObjectPool.RequestFromPool aims at, so they
 * must exist before bullets are requested. Input and InputInsane turn the two TargetRotation
 * records by a step chosen by difficulty or phase, and buying a level takes ClickedLevel first and
 * then BuyLevel.
 */
using Soomla.Store.Example;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReferenceManager : g_SingletonMonoBehaviour<ReferenceManager>
{
    #region Containers
    [HideInInspector]
    public List<UnityEngine.Object> m_MainMenuUIItems = new List<UnityEngine.Object>();

    [HideInInspector]
    public List<UnityEngine.Object> m_PauseMenuUIItems = new List<UnityEngine.Object>();

    [HideInInspector]
    public List<UnityEngine.Object> m_GameplayUIItems = new List<UnityEngine.Object>();

    /// <summary>
    /// ClickedLevel looks up entries named "ScoreText" and "LevelText" here and casts them to
    /// GameObject, so both must be GameObjects that carry a Text component.
    /// </summary>
    [HideInInspector]
    public List<UnityEngine.Object> m_IAPTexts = new List<UnityEngine.Object>();

    /// <summary>
    /// Target prefabs are found by exact name: "VERY_EASY", "EASY", "NORMAL" and "HARD"; a missing
    /// name makes Find return null and the following Instantiate call fails.
    /// </summary>
    [HideInInspector]
    public List<UnityEngine.Object> m_GameTargets = new List<UnityEngine.Object>();

    /// <summary>
    /// Bullets currently handed out by ObjectPool; RequestFromPool adds to this list and
    /// ReturnObjectToPool removes from it.
    /// </summary>
    [HideInInspector]
    public List<PooledBullets> m_BulletsInUse = new List<PooledBullets>();   
    #endregion

    #region Variables
    [HideInInspector]
    public int m_Score = 0;
    /// <summary>
    /// Rotation record for the main target, changed by Input; Input reads it without a null check,
    /// so it must be assigned before gameplay input arrives.
    /// </summary>
    [HideInInspector]
    public TargetRotation m_RotationInfo = null;
    /// <summary>
    /// Second rotation record, driven only by InputInsane.
    /// </summary>
    [HideInInspector]
    public TargetRotation m_InsaneRotationInfo = null;
    [HideInInspector]
    public GameObject m_BulletArchetype = null;
    /// <summary>
    /// Set by InitTargetAndTimers and InsaneModeTargets; ObjectPool reads it when aiming bullets.
    /// </summary>
    [HideInInspector]
    public GameObject m_CurrentTarget = null;
    /// <summary>
    /// Only created by the VERY_HARD case of InitTargetAndTimers and by InsaneModeTargets.
    /// </summary>
    [HideInInspector]
    public GameObject m_InsaneTarget = null;
    public AdManager m_TheAdManager;
    public GooglePlayBehaviour m_TheGooglePlayManager;
    public ExampleWindow m_TheStore;

    /// <summary>
    /// In VERY_HARD this picks the rotation step: 0 and 4 use the very-easy step, 1 easy, 2 normal
    /// and 3 hard; any other value adds nothing.
    /// </summary>
    [HideInInspector]
    public int m_InsaneModePhase = 0;

    [HideInInspector]
    public bool m_Easy = true;

    [HideInInspector]
    public bool m_Normal = false;

    [HideInInspector]
    public bool m_Hard = false;
    
    public Text m_GameOverScore;
    public Text m_GameOverHighScore;
    public Text m_GameOverLevel;

    public AudioSource m_Music;
    public AudioSource m_SoundOK;
    public AudioSource m_SoundWRONG;

    /// <summary>
    /// -1 means no level has been chosen, and BuyLevel does nothing while it holds that value.
    /// </summary>
    int m_ClickedLevel = -1;

    #region Store Boolean Members
    public bool onRestoreTransactionsStatrted;
    public bool onRestoreTransactionsFinished;
    public bool onMarketPurchaseCancelled;
    public bool onUnexpectedError;
    public bool onItemPurchaseStarted;
    public bool onMarketPurchase;
    public bool onItemPurchased;
    public bool onMarketPurchaseStarted;
    #endregion



    #endregion


    public int GetClickedLevel()
    {
        return m_ClickedLevel;
    }

    public void SetClickedLevel(int new_level)
    {
        if(m_ClickedLevel.Equals(new_level))
        {
            return;
        }

        m_ClickedLevel = new_level;
    }
    #region Public Functions
    public void SetStateMain()
    {
        g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState(GameState.MAIN);



    }

    /// <summary>
    /// Spawns the target for the current difficulty at a fixed position, records that position as
    /// its reset position, and sets the timer and its reset value to the mode's length. It writes
    /// m_CurrentTarget through g_Instance but then reads the field on this object, so it relies on
    /// this component being the singleton instance.
    /// </summary>
    public void InitTargetAndTimers()
    {
        switch (g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetDifficulty())
        {
            case (int)GameDifficulty.VERY_EASY:
                {
                    g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "VERY_EASY"), g_Constants.TARGET_POSITION_VERY_EASY, Quaternion.identity);

                    // Both get the same value, so the round starts at the same length it is reset
                    // to.
                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetTimer(g_Constants.VERY_EASY_MODE_TIMER);
                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetResetTimer(g_Constants.VERY_EASY_MODE_TIMER);

                    m_CurrentTarget.GetComponent<Target>().SetResetPosition(g_Constants.TARGET_POSITION_VERY_EASY);

                    break;
                }
            case (int)GameDifficulty.EASY:
                {
                    g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "EASY"), g_Constants.TARGET_POSITION_EASY, Quaternion.identity);

                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetTimer(g_Constants.EASY_MODE_TIMER);
                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetResetTimer(g_Constants.EASY_MODE_TIMER);

                    m_CurrentTarget.GetComponent<Target>().SetResetPosition(g_Constants.TARGET_POSITION_EASY);


                    break;
                }
            case (int)GameDifficulty.NORMAL:
                {
                    g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "NORMAL"), g_Constants.TARGET_POSITION_NORMAL_HARD, Quaternion.identity);

                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetTimer(g_Constants.NORMAL_MODE_TIMER);
                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetResetTimer(g_Constants.NORMAL_MODE_TIMER);

                    m_CurrentTarget.GetComponent<Target>().SetResetPosition(g_Constants.TARGET_POSITION_NORMAL_HARD);

                    break;
                }
            case (int)GameDifficulty.HARD:
                {
                    g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "HARD"), g_Constants.TARGET_POSITION_NORMAL_HARD, Quaternion.identity);

                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetTimer(g_Constants.HARD_MODE_TIMER);
                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetResetTimer(g_Constants.HARD_MODE_TIMER);

                    m_CurrentTarget.GetComponent<Target>().SetResetPosition(g_Constants.TARGET_POSITION_NORMAL_HARD);


                    break;
                }
            case (int)GameDifficulty.VERY_HARD:
                {
                    // VERY_HARD starts two targets from the VERY_EASY prefab at the first two
                    // TARGET_POSITIONS_VERY_HARD entries and uses the very-easy timer; indices 0
                    // and 1 match ObjectPool's VERY_HARD fire-position pairing.
                    g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "VERY_EASY"), g_Constants.TARGET_POSITIONS_VERY_HARD[0], Quaternion.identity);
                    m_CurrentTarget.GetComponent<Target>().SetResetPosition(g_Constants.TARGET_POSITIONS_VERY_HARD[0]);
                    m_InsaneTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "VERY_EASY"), g_Constants.TARGET_POSITIONS_VERY_HARD[1], Quaternion.identity);
                    m_InsaneTarget.GetComponent<Target>().SetResetPosition(g_Constants.TARGET_POSITIONS_VERY_HARD[1]);


                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetTimer(g_Constants.VERY_EASY_MODE_TIMER);
                    g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetResetTimer(g_Constants.VERY_EASY_MODE_TIMER);

                    

                    break;
                }
        }
    }

    /// <summary>
    /// Spawns both VERY_HARD targets from the prefab for phase 1 (EASY), 2 (NORMAL) or 3 (HARD) at
    /// the same two positions and sets the matching timer; any other phase spawns nothing.
    /// </summary>
    public void InsaneModeTargets(int insane_mode_phase)
    {
        switch (insane_mode_phase)
        {
            case 1:
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "EASY"), g_Constants.TARGET_POSITIONS_VERY_HARD[0], Quaternion.identity);
                m_InsaneTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "EASY"), g_Constants.TARGET_POSITIONS_VERY_HARD[1], Quaternion.identity);
                g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetTimer(g_Constants.EASY_MODE_TIMER);
                g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetResetTimer(g_Constants.EASY_MODE_TIMER);

                
                break;
            case 2:
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "NORMAL"), g_Constants.TARGET_POSITIONS_VERY_HARD[0], Quaternion.identity);
                m_InsaneTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "NORMAL"), g_Constants.TARGET_POSITIONS_VERY_HARD[1], Quaternion.identity);
                g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetTimer(g_Constants.NORMAL_MODE_TIMER);
                g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetResetTimer(g_Constants.NORMAL_MODE_TIMER);
                break;
            case 3:
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "HARD"), g_Constants.TARGET_POSITIONS_VERY_HARD[0], Quaternion.identity);
                m_InsaneTarget = (GameObject)Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameTargets.Find(obj => obj.name == "HARD"), g_Constants.TARGET_POSITIONS_VERY_HARD[1], Quaternion.identity);
                g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetTimer(g_Constants.HARD_MODE_TIMER);
                g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetResetTimer(g_Constants.HARD_MODE_TIMER);
                break;
        }

        // These lines run for every phase, so when no case matched they reapply the reset
        // positions to whichever targets are already stored.
        m_CurrentTarget.GetComponent<Target>().SetResetPosition(g_Constants.TARGET_POSITIONS_VERY_HARD[0]);
        m_InsaneTarget.GetComponent<Target>().SetResetPosition(g_Constants.TARGET_POSITIONS_VERY_HARD[1]);
    }

    /// <summary>
    /// game_difficulty is an int matching GameDifficulty values; it is stored before the state
    /// becomes GAME.
    /// </summary>
    public void StartGame(int game_difficulty)
    {
        g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetDifficulty(game_difficulty);

        g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState(GameState.GAME);


    }

    /// <summary>
    /// Re-enters GAME with the difficulty already stored, going through StartGame so the steps run
    /// in the same order.
    /// </summary>
    public void RestartGame()
    {
        StartGame(g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetDifficulty());
    }

    public void Home()
    {
        g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState(GameState.MAIN);
    }

    /// <summary>
    /// Turns the main target by one step per accepted input. Input is ignored outside the GAME
    /// state and while m_IsRotating is set, so a new step starts only after something else clears
    /// that flag.
    /// </summary>
    public void Input()
    {
        if(g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetState() != GameState.GAME)
        {
            return;
        }
        if(m_RotationInfo.m_IsRotating)
        {
            return;
        }

        switch(g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetDifficulty())
        {
            case (int)GameDifficulty.VERY_EASY:
                {
                    m_RotationInfo.m_TargetRotation += g_Constants.VERY_EASY_MODE_ROTATION;
                    break;
                }
            case (int)GameDifficulty.EASY:
                {
                    m_RotationInfo.m_TargetRotation += g_Constants.EASY_MODE_ROTATION;
                    break;
                }
            case (int)GameDifficulty.NORMAL:
                {
                    m_RotationInfo.m_TargetRotation += g_Constants.NORMAL_MODE_ROTATION;
                    break;
                }
            case (int)GameDifficulty.HARD:
                {
                    m_RotationInfo.m_TargetRotation += g_Constants.HARD_MODE_ROTATION;
                    break;
                }
            case (int)GameDifficulty.VERY_HARD:
                {
                    switch(m_InsaneModePhase)
                    {
                        case 0:
                            m_RotationInfo.m_TargetRotation += g_Constants.VERY_EASY_MODE_ROTATION;
                            break;
                        case 1:
                            m_RotationInfo.m_TargetRotation += g_Constants.EASY_MODE_ROTATION;
                            break;
                        case 2:
                            m_RotationInfo.m_TargetRotation += g_Constants.NORMAL_MODE_ROTATION;
                            break;
                        case 3:
                            m_RotationInfo.m_TargetRotation += g_Constants.HARD_MODE_ROTATION;
                            break;
                        case 4:
                            m_RotationInfo.m_TargetRotation += g_Constants.VERY_EASY_MODE_ROTATION;
                            break;
                        default:
                            break;
                    }
                    break;
                }
        }

        // The angle wraps at most once per step: with 330 and a step of 45, the sum 375 becomes
        // 15, while a sum of exactly 360 stays 360.
        if (m_RotationInfo.m_TargetRotation > 360.0f)
        {
            m_RotationInfo.m_TargetRotation -= 360.0f;
        }

        // The flag is set last, once the target angle is final, so the guard at the top blocks
        // further input until it is cleared.
        m_RotationInfo.m_IsRotating = true;

        
    }

    public void StartTut()
    {
        g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState(GameState.TUT);
    }

    public void ExitTut()
    {
        g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState(GameState.MAIN);
    }


    /// <summary>
    /// Works like Input but on m_InsaneRotationInfo, with the step chosen only by m_InsaneModePhase
    /// whatever the difficulty; because it has its own m_IsRotating flag, both targets can turn at
    /// once.
    /// </summary>
    public void InputInsane()
    {
        if (g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetState() != GameState.GAME)
        {
            return;
        }
        if (m_InsaneRotationInfo.m_IsRotating)
        {
            return;
        }
        switch(m_InsaneModePhase)
        {
            case 0:
                m_InsaneRotationInfo.m_TargetRotation += g_Constants.VERY_EASY_MODE_ROTATION;
                break;
            case 1:
                m_InsaneRotationInfo.m_TargetRotation += g_Constants.EASY_MODE_ROTATION;
                break;
            case 2:
                m_InsaneRotationInfo.m_TargetRotation += g_Constants.NORMAL_MODE_ROTATION;
                break;
            case 3:
                m_InsaneRotationInfo.m_TargetRotation += g_Constants.HARD_MODE_ROTATION;
                break;
            case 4:
                m_InsaneRotationInfo.m_TargetRotation += g_Constants.VERY_EASY_MODE_ROTATION;
                break;
        }

        if (m_InsaneRotationInfo.m_TargetRotation > 360.0f)
        {
            m_InsaneRotationInfo.m_TargetRotation -= 360.0f;
        }

        m_InsaneRotationInfo.m_IsRotating = true;
    }

    /// <summary>
    /// Flips the stored "Sound" preference between ON and OFF, and a stored value equal to neither
    /// is left unchanged; ON and OFF must be compile-time constants to serve as case labels.
    /// </summary>
    public void ToggleSoundSettings()
    {
        switch(PlayerPrefs.GetInt("Sound"))
        {
            case g_Constants.ON:
                {
                    PlayerPrefs.SetInt("Sound", g_Constants.OFF);
                    break;
                }
            case g_Constants.OFF:
                {
                    PlayerPrefs.SetInt("Sound", g_Constants.ON);
                    break;
                }
        }
    }

    /// <summary>
    /// Applies the same toggle to the "Music" key.
    /// </summary>
    public void ToggleMusicSettings()
    {
        switch (PlayerPrefs.GetInt("Music"))
        {
            case g_Constants.ON:
                {
                    PlayerPrefs.SetInt("Music", g_Constants.OFF);
                    break;
                }
            case g_Constants.OFF:
                {
                    PlayerPrefs.SetInt("Music", g_Constants.ON);
                    break;
                }
        }
    }

    public void ShowLeaderboards()
    {
        g_SingletonMonoBehaviour<GooglePlayBehaviour>.g_Instance.ShowLaderboards();
    }

    public void NoAds()
    {
        g_SingletonMonoBehaviour<ExampleWindow>.g_Instance.NoMoreAds();
    }
    #endregion
    #region Buying Code
    /// <summary>
    /// Stores the chosen level, writes its unlock score and name into the IAP texts, then switches
    /// to the IAP state. VERY_EASY and unknown values have no case, so the texts keep their
    /// previous content while the state still changes.
    /// </summary>
    public void ClickedLevel(int level)
    {
        SetClickedLevel(level);

        GameObject score = (GameObject)m_IAPTexts.Find(obj => obj.name.Equals("ScoreText"));
        GameObject level_text = (GameObject)m_IAPTexts.Find(obj => obj.name.Equals("LevelText"));

        switch (m_ClickedLevel)
        {
            case (int)GameDifficulty.EASY:
                {
                    score.GetComponent<Text>().text = "SCORE " + g_Constants.UNLOCK_EASY.ToString();
                    level_text.GetComponent<Text>().text = "EASY LEVEL";

                    break;
                }
            case (int)GameDifficulty.NORMAL:
                {
                    score.GetComponent<Text>().text = "SCORE " + g_Constants.UNLOCK_NORMAL.ToString();
                    level_text.GetComponent<Text>().text = "NORMAL LEVEL";
                    break;
                }
            case (int)GameDifficulty.HARD:
                {
                    score.GetComponent<Text>().text = "SCORE " + g_Constants.UNLOCK_HARD.ToString();
                    level_text.GetComponent<Text>().text = "HARD LEVEL";
                    break;
                }
            case (int)GameDifficulty.VERY_HARD:
                {
                    score.GetComponent<Text>().text = "SCORE " + g_Constants.UNLOCK_V_HARD.ToString();
                    level_text.GetComponent<Text>().text = "VERY HARD LEVEL";
                    break;
                }
        }
        g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState(GameState.IAP);
    }

    /// <summary>
    /// Buys the level stored by ClickedLevel; each clicked difficulty calls the store method named
    /// one tier above it, so EASY calls BuyNormalMode and VERY_HARD calls BuyImpossibleMode.
    /// </summary>
    public void BuyLevel()
    {
        if(m_ClickedLevel.Equals(-1))
        {
            return;
        }

        switch (m_ClickedLevel)
        {
            case (int)GameDifficulty.EASY:
                {
                    BuyNormalMode();
                    break;
                }
            case (int)GameDifficulty.NORMAL:
                {
                    BuyHardMode();
                    break;
                }
            case (int)GameDifficulty.HARD:
                {
                    BuyVeryHardMode();
                    break;
                }
            case (int)GameDifficulty.VERY_HARD:
                {
                    BuyImpossibleMode();
                    break;
                }
        }
    }

    /// <summary>
    /// Each of these methods passes its request straight to the store singleton.
    /// </summary>
    public void BuyEasyMode()
    {
        g_SingletonMonoBehaviour<ExampleWindow>.g_Instance.BuyEasyMode();
    }

    public void BuyNormalMode()
    {
        g_SingletonMonoBehaviour<ExampleWindow>.g_Instance.BuyNormalMode();
    }

    public void BuyHardMode()
    {
        g_SingletonMonoBehaviour<ExampleWindow>.g_Instance.BuyHardMode();
    }

    public void BuyVeryHardMode()
    {
        g_SingletonMonoBehaviour<ExampleWindow>.g_Instance.BuyVeryHardMode();
    }

    public void BuyImpossibleMode()
    {
        g_SingletonMonoBehaviour<ExampleWindow>.g_Instance.BuyImpossibleMode();
    }

    /// <summary>
    /// Opens the app's store listing with Application.OpenURL.
    /// </summary>
    public void RateApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shapetwist");
    }

    /// <summary>
    /// Shares the listing link as plain text with a subject through an Android ACTION_SEND intent
    /// started from Unity's current activity; the AndroidJavaClass calls work only in an Android
    /// build.
    /// </summary>
    public void ShareOnFaceBook()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");       //javaclass represents a class from API
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");     //javaobject represents an object from API

        // The Intent setters return the Intent itself, hence Call<AndroidJavaObject>; the returned
        // objects are not used.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Shape Twist");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.example.shapetwist");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
    #endregion
    /// <summary>
    /// Passes a request to restore earlier purchases to the store singleton.
    /// </summary>
    public void Rstore()
    {
        g_SingletonMonoBehaviour<ExampleWindow>.g_Instance.RestorePurchasedItems();
    }
}
