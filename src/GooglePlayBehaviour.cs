/*
 * Wraps Unity's Social API on the Play Games platform for sign-in, score posting and the
 * leaderboard and achievement screens. Init activates the platform, which makes it the target of
 * the Social calls, so it is expected to run before the rest. Each public action checks both
 * sign-in flags, then either runs at once or hands its work to AuthentificateUser as the callback
 * for after sign-in. PostHighScore chooses a leaderboard by difficulty and, on a successful
 * report, keeps the higher of the stored and new scores in PlayerPrefs.
 */
using System;
using UnityEngine;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GooglePlayBehaviour : MonoBehaviour {
	public void Init(){
		//START GOOGLE PLAY SERVICES
		PlayGamesPlatform.Activate ();
	}


	/// <summary>
	/// With no network this returns before any sign-in starts, so onSignedIn never runs and the
	/// caller's pending post or screen request is dropped.
	/// </summary>
	public void AuthentificateUser(Action onSignedIn = null){
		//AUTHENTIFICATE
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			print("NO INTERNET CONNECTION!!!");
			return;
		}

		//AUTHENTIFICATE SENDING AND RECEIVING
		Social.localUser.Authenticate((bool success) => {
			switch(success){
			case true:
				print ("SUCCESS - LOCAL USER");
				
				// A second sign-in goes through the active platform after the local user succeeds.
				// Its success runs onSignedIn, when one is given; a failure is ignored.
				Social.Active.Authenticate(Social.localUser, (bool authentification_success) => {
					switch(authentification_success){
					case true:
						if (onSignedIn != null) onSignedIn();
						break;
						
						
					case false:
						break;
						
						
					}
				});
					
				break;
				
				
			// A failed local sign-in ends here; the second step and onSignedIn are skipped.
			case false:
				break;
				
				
			}
		});
		
	}

	/// <summary>
	/// The score and the level are taken when this is called, since the caller zeroes the score
	/// right after; a player who is not signed in yet is signed in first, and the score is reported
	/// once that is through.
	/// </summary>
	public void PostHighScore(){
		int score = g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Score;
		int difficulty = g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetDifficulty();
		// The work is built once as a closure so the same code serves both the immediate path and
		// the path that waits for sign-in.
		Action post = () => {
			// A difficulty that matches none of the five constants reports nothing and saves
			// nothing.
			switch(difficulty)
			{
			case g_Constants.GAME_DIFFICULTY_VERY_EASY:
				Social.ReportScore(score, "LEADERBOARD_ID_VERY_EASY",(bool success) => {
					switch(success){
					// On a failed report nothing is stored locally; only diagnostics are printed.
					case false:
						print("POSTED !OK");
						print("YOUR_PLAY_GAMES_APP_ID");
						print (GameInfo.ApplicationIdInitialized());
						break;
					
					case true:
						print ("Posted OK");
						// When no key exists yet, the score is stored whatever its value, even 0.
						// Otherwise the larger one is kept: a stored 120 against a score of 90
						// stays 120, and against 150 it becomes 150.
						if(!PlayerPrefs.HasKey("HighScoreVeryEasy"))
						{
							PlayerPrefs.SetInt("HighScoreVeryEasy", score);
						}
						else
						{
							if(PlayerPrefs.GetInt("HighScoreVeryEasy") < score)
							{
								PlayerPrefs.SetInt("HighScoreVeryEasy", score);
							}
						}
						break;
					
					
					}
				});
				break;
			case g_Constants.GAME_DIFFICULTY_EASY:
				Social.ReportScore(score, "LEADERBOARD_ID_EASY",(bool success) => {
					switch(success){
					case false:
						print("POSTED !OK");
						print("YOUR_PLAY_GAMES_APP_ID");
						print (GameInfo.ApplicationIdInitialized());
						break;
					
					case true:
						print ("Posted OK");
						if(!PlayerPrefs.HasKey("HighScoreEasy"))
						{
							PlayerPrefs.SetInt("HighScoreEasy", score);
						}
						else
						{
							if(PlayerPrefs.GetInt("HighScoreEasy") < score)
							{
								PlayerPrefs.SetInt("HighScoreEasy", score);
							}
						}
						break;
					
					
					}
				});
				break;
			case g_Constants.GAME_DIFFICULTY_NORMAL:
				Social.ReportScore(score, "LEADERBOARD_ID_NORMAL",(bool success) => {
					switch(success){
					case false:
						print("POSTED !OK");
						print("YOUR_PLAY_GAMES_APP_ID");
						print (GameInfo.ApplicationIdInitialized());
						break;
					
					case true:
						print ("Posted OK");
						if(!PlayerPrefs.HasKey("HighScoreNormal"))
						{
							PlayerPrefs.SetInt("HighScoreNormal", score);
						}
						else
						{
							if(PlayerPrefs.GetInt("HighScoreNormal") < score)
							{
								PlayerPrefs.SetInt("HighScoreNormal", score);
							}
						}
						break;
					
					
					}
				});
				break;
			case g_Constants.GAME_DIFFICULTY_HARD:
				Social.ReportScore(score, "LEADERBOARD_ID_HARD",(bool success) => {
					switch(success){
					case false:
						print("POSTED !OK");
						print("YOUR_PLAY_GAMES_APP_ID");
						print (GameInfo.ApplicationIdInitialized());
						break;
					
					case true:
						print ("Posted OK");
						if(!PlayerPrefs.HasKey("HighScoreHard"))
						{
							PlayerPrefs.SetInt("HighScoreHard", score);
						}
						else
						{
							if(PlayerPrefs.GetInt("HighScoreHard") < score)
							{
								PlayerPrefs.SetInt("HighScoreHard", score);
							}
						}
						break;
					
					
					}
				});
				break;
			case g_Constants.GAME_DIFFICULTY_VERY_HARD:
				Social.ReportScore(score, "LEADERBOARD_ID_VERY_HARD",(bool success) => {
					switch(success){
					case false:
						print("POSTED !OK");
						print("YOUR_PLAY_GAMES_APP_ID");
						print (GameInfo.ApplicationIdInitialized());
						break;
					
					case true:
						print ("Posted OK");
						if(!PlayerPrefs.HasKey("HighScoreVeryHard"))
						{
							PlayerPrefs.SetInt("HighScoreVeryHard", score);
						}
						else
						{
							if(PlayerPrefs.GetInt("HighScoreVeryHard") < score)
							{
								PlayerPrefs.SetInt("HighScoreVeryHard", score);
							}
						}
						break;
					
					
					}
				});
				break;
			}
		};

		// If either flag is false, sign-in runs first, and post runs only if both sign-in steps
		// succeed.
		if (!Social.localUser.authenticated || !Social.Active.localUser.authenticated)
		{
			AuthentificateUser(post);
		}
		else
		{
			post();
		}
	}

	public void ShowLaderboards(){
		// The leaderboard UI is requested once sign-in is through.
		if (!Social.localUser.authenticated || !Social.Active.localUser.authenticated)
		{
			// The method group converts to the Action parameter, so the leaderboard screen opens
			// only after both sign-in steps succeed.
			AuthentificateUser(Social.ShowLeaderboardUI);
			return;
		}
		Social.ShowLeaderboardUI();
	}

	public void ShowAchievements(){

		if (!Social.localUser.authenticated || !Social.Active.localUser.authenticated)
		{
			// Same deferral as the leaderboard screen: the achievements screen opens only after a
			// full sign-in, and not at all when there is no network.
			AuthentificateUser(Social.ShowAchievementsUI);
			return;
		}
		Social.ShowAchievementsUI();
	}


}
