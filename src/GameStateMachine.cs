/*
 * Runs the game as a state machine and drives its UI, difficulty, bullets and persistent progress.
 * InitStateMachine starts at INIT, which sets defaults and chains to MAINMENU. After that, the
 * game moves between MAINMENU, GAMEPLAY, GAMEOVER, TUTORIAL and IAPS. EnterState shows a state's
 * panel and does its setup, and ExitState hides the panel and undoes that setup. During GAMEPLAY,
 * UpdateStateMachine shortens the bullet spawn interval, raises a shared bullet speed, eases the
 * targets' rotation and requests bullets when the countdown expires. LateUpdate then pushes that
 * speed onto every bullet in use. The ReferenceManager singleton holds the shared game state, and
 * PlayerPrefs holds settings, best scores, unlock flags and a game counter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Holds the difficulty, the spawn countdown and the bullet speed for the current run. Shared
/// objects such as the score, targets and UI lists are reached through the ReferenceManager
/// singleton instead.
/// </summary>
public class GameStateMachine : BasicStateMachine
{
    /// <summary>
    /// Stays -1 until SetDifficulty is called. Every difficulty switch compares it against
    /// eDifficultyLevel values cast to int, and a value matching no case leaves that switch doing
    /// nothing.
    /// </summary>
    private int m_GameDifficulty = -1;
    /// <summary>
    /// Used only in GAMEPLAY, to compute the next m_Timer from the current countdown and
    /// m_ResetTimerValue.
    /// </summary>
    private Timer m_TimerUtility = new Timer();

    /// <summary>
    /// Countdown to the next bullet request. At 0.1 or below, while a current target exists, it is
    /// refilled from m_ResetTimerValue and a bullet is requested.
    /// </summary>
    private float m_Timer = -1;
    /// <summary>
    /// Interval that m_Timer is refilled with. Each GAMEPLAY frame it shrinks by deltaTime / 10
    /// until it drops below the difficulty's minimum. At 60 fps that is about 0.0167 / 10 = 0.00167
    /// per frame, or roughly 0.1 per second of play.
    /// </summary>
    private float m_ResetTimerValue = -1;

    /// <summary>
    /// Bullet speed that LateUpdate copies onto every bullet in use. ResetGameplay sets it back to
    /// BULLET_SPEED, and each GAMEPLAY frame adds m_Timestep / 10 to it.
    /// </summary>
    private float m_Speed = 0;
    /// <summary>
    /// Last deltaTime recorded while the interval was still shrinking. Once the interval reaches
    /// its minimum this value stops changing, but m_Speed keeps growing by the stored step each
    /// frame. ResetGameplay zeroes it, so speed holds still until the interval shrinks again.
    /// </summary>
    private float m_Timestep = 0;

    /// <summary>
    /// Score label, cached by the first ActivateGameplayUI. UpdateStateMachine writes to it every
    /// GAMEPLAY frame, so GAMEPLAY must have been entered through EnterState first.
    /// </summary>
    private Text m_Score;

    protected GameStateMachine() { }


    /// <summary>
    /// After the base update, matches the music to the Music preference every frame. Checking
    /// isPlaying first means Play or Stop is only issued when the state differs. A preference value
    /// that is neither ON nor OFF leaves the music untouched.
    /// </summary>
    public override void Update()
    {
        base.Update();

        switch (PlayerPrefs.GetInt("Music"))
        {
            case g_Constants.ON:
                    if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Music.isPlaying.Equals(false))
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Music.Play();
                break;
            case g_Constants.OFF:
                    if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Music.isPlaying.Equals(true))
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Music.Stop();
                break;
        }
        
    }

    /// <summary>
    /// Works only in GAMEPLAY. Unity runs LateUpdate after every Update in the frame, so the speed
    /// applied is whatever this frame's updates left in m_Speed.
    /// </summary>
    public override void LateUpdate()
    {
        if (GetState().Equals((int)eState.GAMEPLAY))
        {
            for (int i = 0; i < g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_BulletsInUse.Count; i++)
            {
                // The speed is assigned before MoveBullet so each bullet moves at the current
                // shared speed, and all bullets move at the same speed.
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_BulletsInUse[i].m_Bullet.GetComponent<BulletBehaviour>().m_Speed = m_Speed;
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_BulletsInUse[i].m_Bullet.GetComponent<BulletBehaviour>().MoveBullet();
            }
        }
    }

    /// <summary>
    /// Shows the main menu and rebuilds the difficulty buttons from saved progress. Each later tier
    /// unlocks when the tier before it reaches a best score (15, 10, 5, then 2) or when the tier's
    /// flag key already exists. The first unlock writes that flag, so the button stays open from
    /// then on. For example, a HighScoreVeryEasy of 15 opens "Button 1" and saves "NORMAL", and
    /// "Button 2" then waits for HighScoreEasy to reach 10.
    /// </summary>
    private void ActivateMainMenu()
    {
        // Activate the MainMenu Panel
        GameObject item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_MainMenuUIItems.Find(obj => obj.name == "MainMenu");
        item.SetActive(true);

        // "Button" is always available and shows the VeryEasy best score. Each later button's
        // label reads the key of the tier one step up from the score that unlocks it.
        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_MainMenuUIItems.Find(obj => obj.name == "Button");
        item = item.transform.FindChild("Text 1").gameObject;
        item.GetComponent<Text>().text = "Best Score: " + PlayerPrefs.GetInt("HighScoreVeryEasy").ToString();

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_MainMenuUIItems.Find(obj => obj.name == "Button 1");
        // The best score of 15 is read from the VeryEasy key, while the label below shows the Easy
        // best score.
        if (PlayerPrefs.GetInt("HighScoreVeryEasy") >= 15 || PlayerPrefs.HasKey("NORMAL").Equals(true))
        {
            item.SetActive(true);
            item.GetComponent<Button>().interactable = true;

            item = item.transform.FindChild("Text 1").gameObject;
            item.GetComponent<Text>().text = "Best Score: " + PlayerPrefs.GetInt("HighScoreEasy").ToString();

            // Writes the flag once, so a later drop in stored scores cannot lock this tier again.
            if (!PlayerPrefs.HasKey("NORMAL"))
                PlayerPrefs.SetInt("NORMAL", 1);
        }
        else
        {
            // Locked path: the button is disabled and hidden, and the matching purchase text is
            // shown in its place.
            item.GetComponent<Button>().interactable = false;
            item.SetActive(false);

            item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find(obj => obj.name.Equals("Normal"));
            item.SetActive(true);
        }

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_MainMenuUIItems.Find(obj => obj.name == "Button 2");
        // Same pattern as above: HighScoreEasy of 10 or the HARD flag opens "Button 2", whose
        // label shows the Normal best score.
        if (PlayerPrefs.GetInt("HighScoreEasy") >= 10 || PlayerPrefs.HasKey("HARD").Equals(true))
        {
            item.SetActive(true);
            item.GetComponent<Button>().interactable = true;

            item = item.transform.FindChild("Text 1").gameObject;
            item.GetComponent<Text>().text = "Best Score: " + PlayerPrefs.GetInt("HighScoreNormal").ToString();

            if (!PlayerPrefs.HasKey("HARD"))
                PlayerPrefs.SetInt("HARD", 1);
        }
        else
        {
            item.GetComponent<Button>().interactable = false;
            item.SetActive(false);
            
            item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find (obj => obj.name.Equals ("Hard"));
            item.SetActive (true);
        }

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_MainMenuUIItems.Find(obj => obj.name == "Button 3");
        // HighScoreNormal of 5 or the VERY HARD flag opens "Button 3", whose label shows the Hard
        // best score.
        if (PlayerPrefs.GetInt("HighScoreNormal") >= 5 || PlayerPrefs.HasKey("VERY HARD").Equals(true))
        {
            item.SetActive(true);
            item.GetComponent<Button>().interactable = true;

            item = item.transform.FindChild("Text 1").gameObject;
            item.GetComponent<Text>().text = "Best Score: " + PlayerPrefs.GetInt("HighScoreHard").ToString();

            if (!PlayerPrefs.HasKey("VERY HARD"))
                PlayerPrefs.SetInt("VERY HARD", 1);
        }
        else
        {
            item.GetComponent<Button>().interactable = false; 
            item.SetActive(false);
            
            item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find (obj => obj.name.Equals ("VeryHard"));
            item.SetActive (true);
        }

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_MainMenuUIItems.Find(obj => obj.name == "Button 4");
        // HighScoreHard of 2 or the IMPOSSIBLE flag opens "Button 4", whose label shows the
        // VeryHard best score.
        if (PlayerPrefs.GetInt("HighScoreHard") >= 2 || PlayerPrefs.HasKey("IMPOSSIBLE").Equals(true))
        {
            item.SetActive(true);
            item.GetComponent<Button>().interactable = true;

            item = item.transform.FindChild("Text 1").gameObject;
            item.GetComponent<Text>().text = "Best Score: " + PlayerPrefs.GetInt("HighScoreVeryHard").ToString();

            if (!PlayerPrefs.HasKey("IMPOSSIBLE"))
                PlayerPrefs.SetInt("IMPOSSIBLE", 1);
        }
        else
        {
            item.GetComponent<Button>().interactable = false;
            item.SetActive(false);
            
            item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find (obj => obj.name.Equals ("Impossible"));
            item.SetActive (true);
        }
    }

    /// <summary>
    /// Hides the menu panel and all four purchase texts, whether or not ActivateMainMenu showed
    /// them.
    /// </summary>
    private void DeactivateMainMenu()
    {
        // Deactivate the MainMenu Panel
        GameObject item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_MainMenuUIItems.Find(obj => obj.name == "MainMenu");
        item.SetActive(false);

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find(obj => obj.name.Equals("Normal"));
        item.SetActive(false);

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find(obj => obj.name.Equals("Hard"));
        item.SetActive(false);

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find(obj => obj.name.Equals("VeryHard"));
        item.SetActive(false);

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find(obj => obj.name.Equals("Impossible"));
        item.SetActive(false);
    }

    /// <summary>
    /// Shows the gameplay panel and its labels for the chosen difficulty. VERYHARD swaps the
    /// "Button" object for the "Insane" object, and every other listed level does the reverse.
    /// </summary>
    private void ActivateGameplayUI()
    {
        // Activate the GameplayUI Panel
        GameObject item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "Gameplay");
        item.SetActive(true);

        switch (GetDifficulty())
        {
            case (int)eDifficultyLevel.VERYEASY:
            case (int)eDifficultyLevel.EASY:
            case (int)eDifficultyLevel.NORMAL:
            case (int)eDifficultyLevel.HARD:
                item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "Button");
                item.SetActive(true);
                item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "Insane");
                item.SetActive(false);
                break;
            case (int)eDifficultyLevel.VERYHARD:
                item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "Button");
                item.SetActive(false);
                item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "Insane");
                item.SetActive(true);
                break;
        }

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "HighScore");
        item.SetActive(true);
        // Appends the stored best score to whatever the label already says. This relies on
        // DeactivateGameplayUI resetting the label to "HighScore: ", which gives, for example,
        // "HighScore: " + 12 = "HighScore: 12" rather than a growing string.
        switch (GetDifficulty())
        {
            case (int)eDifficultyLevel.VERYEASY:
                item.GetComponentInChildren<Text>().text = item.GetComponentInChildren<Text>().text + PlayerPrefs.GetInt("HighScoreVeryEasy").ToString();
                break;
            case (int)eDifficultyLevel.EASY:
                item.GetComponentInChildren<Text>().text = item.GetComponentInChildren<Text>().text + PlayerPrefs.GetInt("HighScoreEasy").ToString();
                break;
            case (int)eDifficultyLevel.NORMAL:
                item.GetComponentInChildren<Text>().text = item.GetComponentInChildren<Text>().text + PlayerPrefs.GetInt("HighScoreNormal").ToString();
                break;
            case (int)eDifficultyLevel.HARD:
                item.GetComponentInChildren<Text>().text = item.GetComponentInChildren<Text>().text + PlayerPrefs.GetInt("HighScoreHard").ToString();
                break;
            case (int)eDifficultyLevel.VERYHARD:                
                item.GetComponentInChildren<Text>().text = item.GetComponentInChildren<Text>().text + PlayerPrefs.GetInt("HighScoreVeryHard").ToString();
                break;
        }

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "Score");
        item.SetActive(true);
        // Caches the label only on the first call, so later calls reuse the same Text component.
        if (m_Score == null)
            m_Score = item.GetComponentInChildren<Text>();

        // Shows the score right away, before the first UpdateStateMachine frame refreshes it.
        m_Score.text = g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score.ToString();
    }

    /// <summary>
    /// Resets the label texts so the next ActivateGameplayUI starts its append from a known prefix.
    /// </summary>
    private void DeactivateGameplayUI()
    {
        // Deactivate the GameplayUI Panel
        GameObject item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "HighScore");
        item.GetComponentInChildren<Text>().text = "HighScore: ";
        item.SetActive(false);

        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "Score");
        item.GetComponentInChildren<Text>().text = "Score: ";
        item.SetActive(true);

        // Deactivate the GameplayUI Panel
        item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "Gameplay");
        item.SetActive(false);
    }

    /// <summary>
    /// Shows the game-over panel with the level name and the stored best score. EnterState calls
    /// CheckForHighScore first, so a new record from this run already appears here.
    /// </summary>
    private void ActivateGameOverScreen()
    {
        // Activate the GameOver Panel
        GameObject item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "GameOver");
        item.SetActive(true);

        // The score for this run is not set here. ResetGameplay writes m_GameOverScore, which
        // depends on it running before CheckForHighScore zeroes m_Score.
        switch (GetDifficulty())
        {
            case (int)eDifficultyLevel.VERYEASY:
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverHighScore.text = PlayerPrefs.GetInt("HighScoreVeryEasy").ToString();
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverLevel.text = "Very Easy";
                break;
            case (int)eDifficultyLevel.EASY:
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverHighScore.text = PlayerPrefs.GetInt("HighScoreEasy").ToString();
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverLevel.text = "Easy";
                break;
            case (int)eDifficultyLevel.NORMAL:
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverHighScore.text = PlayerPrefs.GetInt("HighScoreNormal").ToString();
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverLevel.text = "Normal";
                break;
            case (int)eDifficultyLevel.HARD:
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverHighScore.text = PlayerPrefs.GetInt("HighScoreHard").ToString();
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverLevel.text = "Hard";
                break;
            case (int)eDifficultyLevel.VERYHARD:
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverHighScore.text = PlayerPrefs.GetInt("HighScoreVeryHard").ToString();
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverLevel.text = "Very Hard";
                break;
        }
    }

    private void DeactivateGameOverScreen()
    {
        GameObject item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name == "GameOver");
        item.SetActive(false);
    }

    /// <summary>
    /// Each target eases toward its target z angle until it is within 0.5 degrees, then snaps to
    /// the exact angle, clears the rotating flag and records the final rotation on its Target. The
    /// factor smoothDeltaTime * ROTATION_SPEED (20) means a frame at about 0.016 s covers roughly a
    /// third of the remaining gap.
    /// </summary>
    private void RotateTargets()
    {
        // If the current target should rotate
        if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_RotationInfo.m_IsRotating)
        {
            // If the difference between the target rotation and the current target rotation is bigger than 0.5,
            // interpolate between the 2 values. Else just set the target to the correct rotation.
            if (Mathf.Abs(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.transform.rotation.eulerAngles.z - g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_RotationInfo.m_TargetRotation) > 0.5f)
            {
                float z_rotation = g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.transform.rotation.eulerAngles.z;

                // Mathf.Lerp clamps its factor to 1. A 0.05 s frame gives 0.05 * 20 = 1, which
                // jumps straight to the target angle.
                z_rotation = Mathf.Lerp(z_rotation, g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_RotationInfo.m_TargetRotation, Time.smoothDeltaTime * g_Constants.ROTATION_SPEED);

                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.transform.rotation = Quaternion.Euler(new Vector3(0, 0, z_rotation));
            }
            else
            {
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.transform.rotation = Quaternion.Euler(new Vector3(0, 0, g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_RotationInfo.m_TargetRotation));
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_RotationInfo.m_IsRotating = false;
                // Passes the snapped euler angles to the target's Target component, after the flag
                // has been cleared so this branch runs once per rotation.
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.GetComponent<Target>().SetCurrentRotation(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget.transform.rotation.eulerAngles);
            }
        }

        // Insane Mode target rotation
        if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneRotationInfo.m_IsRotating)
        {
            // If the difference between the target rotation and the current target rotation is bigger than 0.5,
            // interpolate between the 2 values. Else just set the target to the correct rotation.
            if (Mathf.Abs(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneTarget.transform.rotation.eulerAngles.z - g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneRotationInfo.m_TargetRotation) > 0.5f)
            {
                // The insane-mode target is eased separately with its own flag and angle, so both
                // targets can turn in the same frame.
                float z_rotation = g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneTarget.transform.rotation.eulerAngles.z;

                z_rotation = Mathf.Lerp(z_rotation, g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneRotationInfo.m_TargetRotation, Time.smoothDeltaTime * g_Constants.ROTATION_SPEED);

                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneTarget.transform.rotation = Quaternion.Euler(new Vector3(0, 0, z_rotation));
            }
            else
            {
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneTarget.transform.rotation = Quaternion.Euler(new Vector3(0, 0, g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneRotationInfo.m_TargetRotation));
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneRotationInfo.m_IsRotating = false;
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneTarget.GetComponent<Target>().SetCurrentRotation(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneTarget.transform.rotation.eulerAngles);
            }
        }
    }

    /// <summary>
    /// Ends or restarts a run's play field. It runs when GAMEPLAY exits and at each insane-mode
    /// phase change.
    /// </summary>
    private void ResetGameplay()
    {
        // Copies the score into the game-over text before anything else can clear m_Score.
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameOverScore.text = g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score.ToString();

        // Unity defers Destroy to the end of the frame. Nulling the references as well makes the
        // spawn check in UpdateStateMachine see no target immediately, so spawning waits until a
        // new current target is assigned.
        GameObject.Destroy(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget);
        GameObject.Destroy(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneTarget);
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget = null;
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneTarget = null;
        
        // Both target angles go back to 0, so a new target begins from an unrotated goal.
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_RotationInfo.m_TargetRotation = 0;
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneRotationInfo.m_TargetRotation = 0;
        
        // Zeroing the step stops m_Speed from growing until the interval shrinks again. The speed
        // itself restarts from BULLET_SPEED.
        m_Timestep = 0;
        m_Speed = g_Constants.BULLET_SPEED;

        // Returns every BulletBehaviour that FindObjectsOfType finds (active objects only) to the
        // pool through its GetPool result.
        BulletBehaviour[] bullets = FindObjectsOfType<BulletBehaviour>();
        for (int i = 0; i < bullets.Length; i++)
            g_SingletonMonoBehaviour<ObjectPool>.g_Instance.ReturnObjectToPool(bullets[i].GetPool());
    }

    /// <summary>
    /// Restores phase 0 with Easy set and Normal and Hard cleared, which is exactly the flag
    /// combination the first insane-mode check in UpdateStateMachine requires.
    /// </summary>
    private void ResetInsaneMode()
    {
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Easy = true;
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase = 0;
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Normal = false;
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Hard = false;
    }

    /// <summary>
    /// Saves the run's score as the best score for the current difficulty, then clears m_Score. A
    /// first score for a level is stored without posting. After that, only a strictly higher score
    /// is stored and posted through PostHighScore: for example, a best of 8 followed by a run of 8
    /// changes nothing, while a run of 9 stores and posts.
    /// </summary>
    private void CheckForHighScore()
    {
        switch (GetDifficulty())
        {
            case (int)eDifficultyLevel.VERYEASY:
                if (PlayerPrefs.HasKey("HighScoreVeryEasy").Equals(false))
                    PlayerPrefs.SetInt("HighScoreVeryEasy", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                else if (PlayerPrefs.GetInt("HighScoreVeryEasy") < g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score)
                {
                    PlayerPrefs.SetInt("HighScoreVeryEasy", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                    g_SingletonMonoBehaviour<GooglePlayBehaviour>.g_Instance.PostHighScore();
                }

                // On VERYEASY, a run of 15 or more writes a separate key to 1, once.
                if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score >= 15)
                {
                    if (PlayerPrefs.HasKey("CgkI85Kg1KQXEAIQAg").Equals(false))
                        PlayerPrefs.SetInt("CgkI85Kg1KQXEAIQAg", 1);
                }

                break;

            case (int)eDifficultyLevel.EASY:
                if (PlayerPrefs.HasKey("HighScoreEasy").Equals(false))
                    PlayerPrefs.SetInt("HighScoreEasy", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                else if (PlayerPrefs.GetInt("HighScoreEasy") < g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score)
                {
                    PlayerPrefs.SetInt("HighScoreEasy", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                    g_SingletonMonoBehaviour<GooglePlayBehaviour>.g_Instance.PostHighScore();
                }
                break;

            case (int)eDifficultyLevel.NORMAL:
                if (PlayerPrefs.HasKey("HighScoreNormal").Equals(false))
                    PlayerPrefs.SetInt("HighScoreNormal", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                else if (PlayerPrefs.GetInt("HighScoreNormal") < g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score)
                {
                    PlayerPrefs.SetInt("HighScoreNormal", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                    g_SingletonMonoBehaviour<GooglePlayBehaviour>.g_Instance.PostHighScore();
                }
                break;

            case (int)eDifficultyLevel.HARD:
                if (PlayerPrefs.HasKey("HighScoreHard").Equals(false))
                    PlayerPrefs.SetInt("HighScoreHard", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                else if (PlayerPrefs.GetInt("HighScoreHard") < g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score)
                {
                    PlayerPrefs.SetInt("HighScoreHard", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                    g_SingletonMonoBehaviour<GooglePlayBehaviour>.g_Instance.PostHighScore();
                }
                break;

            case (int)eDifficultyLevel.VERYHARD:
                if (PlayerPrefs.HasKey("HighScoreVeryHard").Equals(false))
                    PlayerPrefs.SetInt("HighScoreVeryHard", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                else if (PlayerPrefs.GetInt("HighScoreVeryHard") < g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score)
                {
                    PlayerPrefs.SetInt("HighScoreVeryHard", g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score);
                    g_SingletonMonoBehaviour<GooglePlayBehaviour>.g_Instance.PostHighScore();
                }
                break;
        }

        // Clearing the score here means anything that shows this run's score must read it before
        // this call.
        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score = 0;
    }

    /// <summary>
    /// Any existing "NoAds" key, whatever its value, skips both ad requests.
    /// </summary>
    private void InitAds()
    {
        if (PlayerPrefs.HasKey("NoAds").Equals(true))
            return;

        g_SingletonMonoBehaviour<AdManager>.g_Instance.RequestBanner();
        g_SingletonMonoBehaviour<AdManager>.g_Instance.RequestInterstitial();
    }

    private void InitGPG()
    {
        g_SingletonMonoBehaviour<GooglePlayBehaviour>.g_Instance.Init();
    }

    /// <summary>
    /// Only fills a default, so a value the player already chose is kept.
    /// </summary>
    private void InitSoundSettings()
    {
        if (!PlayerPrefs.HasKey("Sound"))
            PlayerPrefs.SetInt("Sound", g_Constants.ON);
    }

    private void InitMusicSettings()
    {
        if (!PlayerPrefs.HasKey("Music"))
            PlayerPrefs.SetInt("Music", g_Constants.ON);
    }

    private void InitStore()
    {
        g_SingletonMonoBehaviour<Soomla.Store.Example.ExampleWindow>.g_Instance.Init();
    }

    public void SetDifficulty(int game_difficulty)
    {
        m_GameDifficulty = game_difficulty;
    }

    public int GetDifficulty()
    {
        return m_GameDifficulty;
    }

    public void SetTimer(float timer)
    {
        m_Timer = timer;
    }

    public float GetTimer()
    {
        return m_Timer;
    }

    public void SetResetTimer(float reset_timer)
    {
        m_ResetTimerValue = reset_timer;
    }

    public float GetResetTimer()
    {
        return m_ResetTimerValue;
    }

    /// <summary>
    /// Entering INIT chains straight through to MAINMENU, as EnterState describes.
    /// </summary>
    public override void InitStateMachine()
    {
        SetState((int)eState.INIT);
    }

    /// <summary>
    /// INIT, LOADING and INTERLUDE each call SetState from inside EnterState, so startup chains
    /// straight through to MAINMENU before the first SetState returns.
    /// </summary>
    public override void EnterState()
    {
        switch (m_State)
        {
            case (int)eState.INIT:
                InitStore();

                // "Counter" counts finished games. GAMEOVER increments it and uses it to pace
                // interstitials.
                if (!PlayerPrefs.HasKey("Counter"))
                    PlayerPrefs.SetInt("Counter", 0);

                InitSoundSettings();
                InitMusicSettings();
                InitAds();
                InitGPG();

                SetState((int)eState.LOADING);
                // Set after SetState returns, when MAINMENU is already entered; nothing there
                // reads m_Speed.
                m_Speed = g_Constants.BULLET_SPEED;

                break;

            case (int)eState.LOADING:
                SetState((int)eState.INTERLUDE);

                break;

            case (int)eState.INTERLUDE:
                SetState((int)eState.MAINMENU);
                break;

            case (int)eState.MAINMENU:
                ActivateMainMenu();

                // Requests the banner again if GAMEPLAY destroyed it, unless ads are switched off.
                if (!PlayerPrefs.HasKey("NoAds").Equals(true) && g_SingletonMonoBehaviour<AdManager>.g_Instance.GetBanner() == null)
                    g_SingletonMonoBehaviour<AdManager>.g_Instance.RequestBanner();
                break;

            case (int)eState.GAMEPLAY:
                if (g_SingletonMonoBehaviour<AdManager>.g_Instance.GetBanner() != null)
                    g_SingletonMonoBehaviour<AdManager>.g_Instance.DestroyBanner();

                // Order matters here: targets and timers are set up first, then the pool is
                // prepared, and one bullet is requested at once. The false argument matches the
                // phase-0 request in UpdateStateMachine.
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.InitTargetAndTimers();
                g_SingletonMonoBehaviour<ObjectPool>.g_Instance.Init();
                g_SingletonMonoBehaviour<ObjectPool>.g_Instance.RequestFromPool(false);

                ActivateGameplayUI();
                break;

            case (int)eState.GAMEOVER:
                // The counter is incremented before the modulo check. Going from 2 to 3 shows an
                // ad, and so do 6, 9 and so on.
                PlayerPrefs.SetInt("Counter", PlayerPrefs.GetInt("Counter") + 1);

                CheckForHighScore();
                ActivateGameOverScreen();

                //Show an Interstitial
                if (!PlayerPrefs.HasKey("NoAds").Equals(true) && PlayerPrefs.GetInt("Counter") % 3 == 0)
                {
                    // Shows the loaded interstitial, then requests the next one so it can load
                    // before the next ad is due.
                    g_SingletonMonoBehaviour<AdManager>.g_Instance.ShowInterstitial();
                    g_SingletonMonoBehaviour<AdManager>.g_Instance.RequestInterstitial();
                }
                break;

            case (int)eState.TUTORIAL:
                GameObject item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name.Equals("Tutorial"));
                item.SetActive(true);
                break;

            case (int)eState.IAPS:

                GameObject IAPpanel = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find(obj => obj.name.Equals("Panel"));
                IAPpanel.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Undoes what EnterState did for the state being left. States with empty cases need no
    /// cleanup.
    /// </summary>
    public override void ExitState()
    {
        switch (m_State)
        {
            case (int)eState.INIT:

                break;

            case (int)eState.LOADING:

                break;

            case (int)eState.INTERLUDE:

                break;

            case (int)eState.MAINMENU:
                DeactivateMainMenu();
                break;

            case (int)eState.GAMEPLAY:
                // ResetGameplay runs first because it reads m_Score and the targets.
                // ResetInsaneMode then puts the phase flags back so the next VERYHARD run starts
                // at phase 0.
                ResetGameplay();
                ResetInsaneMode();
                DeactivateGameplayUI();
                break;

            case (int)eState.GAMEOVER:
                DeactivateGameOverScreen();
                break;

            case (int)eState.TUTORIAL:
                GameObject item = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_GameplayUIItems.Find(obj => obj.name.Equals("Tutorial"));
                item.SetActive(false);
                break;

            case (int)eState.IAPS:
                GameObject IAPpanel = (GameObject)g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_IAPTexts.Find(obj => obj.name.Equals("Panel"));
                IAPpanel.SetActive(false);

                // -1 clears the level remembered by the purchase panel.
                g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.SetClickedLevel(-1);
                break;
        }
    }

    /// <summary>
    /// Only GAMEPLAY does per-frame work. All other states rely on their EnterState and ExitState
    /// actions alone.
    /// </summary>
    public override void UpdateStateMachine()
    {
        switch (m_State)
        {
            case (int)eState.INIT:

                break;

            case (int)eState.LOADING:

                break;

            case (int)eState.INTERLUDE:

                break;

            case (int)eState.MAINMENU:

                break;

            case (int)eState.GAMEPLAY:
                // Shrinks the spawn interval while it is at or above the difficulty's minimum. For
                // example, 1.0 at 60 fps falls to about 0.9 after one second, and each step is
                // also kept in m_Timestep for the speed increase below.
                switch(GetDifficulty())
                {
                    case (int)eDifficultyLevel.VERYEASY:
                        if (m_ResetTimerValue >= g_Constants.VERY_EASY_MODE_TIMER_MIN)
                        {
                            m_Timestep = Time.deltaTime;
                            m_ResetTimerValue = m_ResetTimerValue - m_Timestep / 10;
                        }
                        break;
                    case (int)eDifficultyLevel.EASY:
                        if (m_ResetTimerValue >= g_Constants.EASY_MODE_TIMER_MIN)
                        {
                            m_Timestep = Time.deltaTime;
                            m_ResetTimerValue = m_ResetTimerValue - m_Timestep / 10;
                        }
                        break;
                    case (int)eDifficultyLevel.NORMAL:
                        if (m_ResetTimerValue >= g_Constants.NORMAL_MODE_TIMER_MIN)
                        {
                            m_Timestep = Time.deltaTime;
                            m_ResetTimerValue = m_ResetTimerValue - m_Timestep / 10;
                        }
                        break;
                    case (int)eDifficultyLevel.HARD:
                        if (m_ResetTimerValue >= g_Constants.HARD_MODE_TIMER_MIN)
                        {
                            m_Timestep = Time.deltaTime;
                            m_ResetTimerValue = m_ResetTimerValue - m_Timestep / 10;
                        }
                        break;
                    case (int)eDifficultyLevel.VERYHARD:
                        if (m_ResetTimerValue >= g_Constants.VERY_EASY_MODE_TIMER_MIN)
                        {
                            m_Timestep = Time.deltaTime;
                            m_ResetTimerValue = m_ResetTimerValue - m_Timestep / 10;
                        }
                        break;
                }

                // VERYHARD advances through three insane-mode phases at scores of 15, 25 and 30.
                // The phase number and the Easy, Normal and Hard flags must all match for each
                // step to fire, so each step fires once per run. The checks run in order, so a
                // score already at 25 passes phases 0 and 1 in the same frame.
                if (GetDifficulty().Equals((int)eDifficultyLevel.VERYHARD))
                {
                    if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score >= 15 && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase.Equals(0) && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Easy.Equals(true) && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Normal.Equals(false) && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Hard.Equals(false))
                    {
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase++;
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Normal = true;

                        // Rebuilds the field for the new phase. This also resets the bullet speed
                        // and step, but m_ResetTimerValue keeps its shrunk value.
                        ResetGameplay();
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.InsaneModeTargets(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase);
                    }

                    if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score >= 25 && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase.Equals(1) && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Easy.Equals(true) && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Normal.Equals(true) && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Hard.Equals(false))
                    {
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase++;
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Easy = false;
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Hard = true;

                        ResetGameplay();
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.InsaneModeTargets(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase);
                    }

                    if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score >= 30 && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase.Equals(2) && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Easy.Equals(false) && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Normal.Equals(true) && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Hard.Equals(true))
                    {
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase++;

                        ResetGameplay();
                        g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.InsaneModeTargets(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase);
                    }
                }

                // Runs every GAMEPLAY frame using the last stored step, whether or not the
                // interval shrank this frame.
                m_Speed+= (m_Timestep / 10);

                RotateTargets();

                // Timer.UpdateTimers computes the new countdown from the current value and the
                // refill interval.
                m_Timer = m_TimerUtility.UpdateTimers(m_Timer, m_ResetTimerValue);
              
                // The implicit bool of a Unity object is false once it is null or destroyed, so no
                // bullets are requested while the targets are being replaced.
                if (m_Timer <= 0.1f && g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_CurrentTarget)
                {
                    m_Timer = m_ResetTimerValue;
                    // From insane phase 1 onward, bullets are requested with true instead of
                    // false.
                    if (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_InsaneModePhase < 1)
                        g_SingletonMonoBehaviour<ObjectPool>.g_Instance.RequestFromPool(false);
                    else
                        g_SingletonMonoBehaviour<ObjectPool>.g_Instance.RequestFromPool(true);
                }

                // Refreshes the cached score label every frame from the shared score.
                m_Score.text = g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score.ToString();
                break;

            case (int)eState.GAMEOVER:

                break;
        }
    }
}
