using UnityEngine;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GooglePlayBehaviour : MonoBehaviour {
	/// <summary>
	/// Activate makes Play Games the platform behind Social, and the other methods here go through
	/// Social.
	/// </summary>
	public void Init(){
		//START GOOGLE PLAY SERVICES
		PlayGamesPlatform.Activate ();
	}


	public void AuthentificateUser(){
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
				// Both of its outcomes are ignored.
				Social.Active.Authenticate(Social.localUser, (bool authentification_success) => {
					switch(authentification_success){
					case true:
						break;
						
						
					case false:
						break;
						
						
					}
				});
					
				break;
				
				
			case false:
				break;
				
				
			}
		});
		
	}

	/// <summary>
	/// Sign-in starts asynchronously and is not awaited, so the score is reported at once, whether
	/// or not sign-in has finished.
	/// </summary>
	public void PostHighScore(){
		if (!Social.localUser.authenticated || !Social.Active.localUser.authenticated)
		{
			AuthentificateUser();
		}

		// Difficulty values 0 to 4 each map to one leaderboard and one local key; any other value
		// posts nothing and stores nothing.
		switch(g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetDifficulty())
		{
		case 0: // VERY EASY
			// The score is read again inside the callback, so a change to m_Score before the
			// callback runs is what gets saved locally.
			Social.ReportScore(ReferenceManager.g_Instance.m_Score, "LEADERBOARD_ID_VERY_EASY",(bool success) => {
				switch(success){
				case false:
					print("POSTED !OK");
					print("YOUR_PLAY_GAMES_APP_ID");
					print (GameInfo.ApplicationIdInitialized());
					break;
					
				// The local best is updated only after the server accepts the post. A failed post
				// never changes PlayerPrefs.
				case true:
					print ("Posted OK");
					// On the first success the score is stored as is. After that it replaces the
					// stored value only when strictly higher. For example, a stored 120 stays
					// against 120 and becomes 150 against 150.
					if(!PlayerPrefs.HasKey("HighScoreVeryEasy"))
					{
						PlayerPrefs.SetInt("HighScoreVeryEasy", ReferenceManager.g_Instance.m_Score);
					}
					else
					{
						if(PlayerPrefs.GetInt("HighScoreVeryEasy") < ReferenceManager.g_Instance.m_Score)
						{
							PlayerPrefs.SetInt("HighScoreVeryEasy", ReferenceManager.g_Instance.m_Score);
						}
					}
					break;
					
					
				}
			});
			break;
		case 1:
			Social.ReportScore(ReferenceManager.g_Instance.m_Score, "LEADERBOARD_ID_EASY",(bool success) => {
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
						PlayerPrefs.SetInt("HighScoreEasy", ReferenceManager.g_Instance.m_Score);
					}
					else
					{
						if(PlayerPrefs.GetInt("HighScoreEasy") < ReferenceManager.g_Instance.m_Score)
						{
							PlayerPrefs.SetInt("HighScoreEasy", ReferenceManager.g_Instance.m_Score);
						}
					}
					break;
					
					
				}
			});
			break;
		case 2:
			Social.ReportScore(ReferenceManager.g_Instance.m_Score, "LEADERBOARD_ID_NORMAL",(bool success) => {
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
						PlayerPrefs.SetInt("HighScoreNormal", ReferenceManager.g_Instance.m_Score);
					}
					else
					{
						if(PlayerPrefs.GetInt("HighScoreNormal") < ReferenceManager.g_Instance.m_Score)
						{
							PlayerPrefs.SetInt("HighScoreNormal", ReferenceManager.g_Instance.m_Score);
						}
					}
					break;
					
					
				}
			});
			break;
		case 3:
			Social.ReportScore(ReferenceManager.g_Instance.m_Score, "LEADERBOARD_ID_HARD",(bool success) => {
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
						PlayerPrefs.SetInt("HighScoreHard", ReferenceManager.g_Instance.m_Score);
					}
					else
					{
						if(PlayerPrefs.GetInt("HighScoreHard") < ReferenceManager.g_Instance.m_Score)
						{
							PlayerPrefs.SetInt("HighScoreHard", ReferenceManager.g_Instance.m_Score);
						}
					}
					break;
					
					
				}
			});
			break;
		case 4:
			Social.ReportScore(ReferenceManager.g_Instance.m_Score, "LEADERBOARD_ID_VERY_HARD",(bool success) => {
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
						PlayerPrefs.SetInt("HighScoreVeryHard", ReferenceManager.g_Instance.m_Score);
					}
					else
					{
						if(PlayerPrefs.GetInt("HighScoreVeryHard") < ReferenceManager.g_Instance.m_Score)
						{
							PlayerPrefs.SetInt("HighScoreVeryHard", ReferenceManager.g_Instance.m_Score);
						}
					}
					break;
					
					
				}
			});
			break;
		}
	}

	public void ShowLaderboards(){
		// Sign-in does not block here either, so the leaderboard UI is requested right away.
		if (!Social.localUser.authenticated || !Social.Active.localUser.authenticated)
		{
			AuthentificateUser();
		}
		Social.ShowLeaderboardUI();
	}

	public void ShowAchievements(){

		if (!Social.localUser.authenticated || !Social.Active.localUser.authenticated)
		{
			AuthentificateUser();
		}
		Social.ShowAchievementsUI();
	}


}
