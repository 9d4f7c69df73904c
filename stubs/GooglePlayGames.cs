// Stand-in for the Google Play Games Unity plugin (GooglePlayGames) and the Unity Social API it plugs into: sign-in needs a network, scores are kept in memory per leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}
	}
}

namespace GooglePlayGames
{
	public static class GameInfo
	{
		public const string ApplicationId = "";

		public static bool ApplicationIdInitialized()
		{
			return !string.IsNullOrEmpty(ApplicationId);
		}
	}

	class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		public bool authenticated { get; set; }

		public void Authenticate(Action<bool> callback)
		{
			platform.Authenticate(this, callback);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }

		readonly PlayGamesLocalUser user;
		readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

		PlayGamesPlatform()
		{
			user = new PlayGamesLocalUser(this);
		}

		public static void Activate()
		{
			if (Instance == null)
				Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			Debug.Log("Play Games platform activated");
		}

		public static void Reset()
		{
			if (Instance != null)
				Instance.user.authenticated = false;
			Instance = null;
			Social.Active = null;
		}

		public ILocalUser localUser { get { return user; } }

		// Sign-in succeeds whenever there is a network; the platform has one player, so whatever
		// user is passed, it is this platform's local user that signs in. A failed try does not
		// sign out a player who is already in.
		public void Authenticate(ILocalUser localUser, Action<bool> callback)
		{
			bool success = Application.internetReachability != NetworkReachability.NotReachable;
			if (success)
				user.authenticated = true;
			Debug.Log(success ? "Play Games sign-in succeeded" : "Play Games sign-in failed: no network connection");
			if (callback != null)
				callback(success);
		}

		// Only a signed-in player's score is taken; a leaderboard keeps its best score.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated)
			{
				Debug.Log("score " + score + " not reported to " + board + ": not signed in");
				if (callback != null)
					callback(false);
				return;
			}
			long best;
			if (!bestScores.TryGetValue(board, out best) || score > best)
				bestScores[board] = score;
			Debug.Log("score " + score + " reported to " + board + " (best " + bestScores[board] + ")");
			if (callback != null)
				callback(true);
		}

		public long BestScore(string board)
		{
			long best;
			return bestScores.TryGetValue(board, out best) ? best : 0;
		}

		public void ShowLeaderboardUI()
		{
			if (bestScores.Count == 0)
			{
				Debug.Log("leaderboards: none held");
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, long> entry in bestScores)
				lines.Add(entry.Key + " = " + entry.Value);
			Debug.Log("leaderboards: " + string.Join(", ", lines));
		}

		// Nothing in this stand-in can report an achievement, so none is ever held.
		public void ShowAchievementsUI()
		{
			Debug.Log("achievements: none held");
		}
	}
}
