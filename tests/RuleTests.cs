/*
 * Tests drive the game through the Game harness, checking unlocks, records, ads, taps, rotation,
 * the Very Hard phases, the store and offline behaviour. Every test first calls Game.Start, then
 * sends named actions with Game.Do, advances time with Game.Wait or ends a run with Game.Lose.
 * Results are read from PlayerPrefs, fields under Game.Refs, Game.State and the text lines of
 * Game.Screen. Platform classes expose counters and switches such as InterstitialAd.ShownCount and
 * SoomlaStore.MarketPays, which tests read or set.
 */
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: their branches and the mistakes the code checks for.</summary>
public class RuleTests
{
	[Fact]
	public void LevelsUnlockAtTheirThresholdsAndStayUnlocked()
	{
		Game.Start();
		string[] keys = { "HighScoreVeryEasy", "HighScoreEasy", "HighScoreNormal", "HighScoreHard" };
		// Keys and thresholds pair by index with button level+1: a VeryEasy best of 14 keeps
		// Button 1 hidden, while 15 shows it.
		int[] thresholds = { 15, 10, 5, 2 };
		for (int level = 0; level < 4; level++)
		{
			string button = "ui MainMenu/Button " + (level + 1);
			PlayerPrefs.SetInt(keys[level], thresholds[level] - 1);
			// The tutorial round trip brings the main menu back before Screen is checked.
			Game.Do("StartTut");
			Game.Do("ExitTut");
			Assert.DoesNotContain(button, Game.Screen);

			PlayerPrefs.SetInt(keys[level], thresholds[level]);
			Game.Do("StartTut");
			Game.Do("ExitTut");
			Assert.Contains(button, Game.Screen);
		}

		// With every score reset to 0, all four buttons still show, so an unlock outlasts the
		// score that earned it.
		foreach (string key in keys)
			PlayerPrefs.SetInt(key, 0);
		Game.Do("StartTut");
		Game.Do("ExitTut");
		for (int level = 1; level <= 4; level++)
			Assert.Contains("ui MainMenu/Button " + level + "/Text 1: \"Best Score: 0\"", Game.Screen);
		Assert.DoesNotContain("ui MainMenu/Normal", Game.Screen);
	}

	[Fact]
	public void ARecordIsReplacedOnlyByAHigherScoreAndOnlyThenPosted()
	{
		Game.Start();
		// Level 2 is Normal, matching the HighScoreNormal key and the LEADERBOARD_ID_NORMAL board.
		Game.Do("StartGame 2");
		Game.Refs.m_Score = 3;
		Game.Lose();
		Assert.Equal(3, PlayerPrefs.GetInt("HighScoreNormal"));
		// A first score of 3 is saved locally, yet the leaderboard still reads 0.
		Assert.Equal(0, PlayGamesPlatform.Instance.BestScore("LEADERBOARD_ID_NORMAL"));

		Game.Do("RestartGame");
		Game.Refs.m_Score = 3;
		Game.Lose();
		// Equalling the record with 3 posts nothing.
		Assert.Equal(0, PlayGamesPlatform.Instance.BestScore("LEADERBOARD_ID_NORMAL"));

		Game.Do("RestartGame");
		Game.Refs.m_Score = 4;
		Game.Lose();
		Assert.Equal(4, PlayerPrefs.GetInt("HighScoreNormal"));
		Assert.Equal(4, PlayGamesPlatform.Instance.BestScore("LEADERBOARD_ID_NORMAL"));
		Assert.Contains("ui GameOver/GameOverHighScore: \"4\"", Game.Screen);
		Assert.Contains("ui GameOver/GameOverLevel: \"Normal\"", Game.Screen);
	}

	[Fact]
	public void AnInterstitialShowsOnEveryThirdGameOverAndTheNextIsLoaded()
	{
		Game.Start();
		// Counter starts at 1; after two game overs it reads 3 and exactly one interstitial has
		// been shown.
		PlayerPrefs.SetInt("Counter", 1);
		Game.Do("StartGame 0");
		Game.Lose();
		Assert.Equal(0, InterstitialAd.ShownCount);

		Game.Do("RestartGame");
		Game.Lose();
		Assert.Equal(1, InterstitialAd.ShownCount);
		Assert.Equal(3, PlayerPrefs.GetInt("Counter"));
		// A fresh interstitial must already be loaded after one is shown.
		Assert.True(Game.Refs.m_TheAdManager.GetInterstitial().IsLoaded());
	}

	[Fact]
	public void ATapIsIgnoredOutsideAGameAndWhileTheTargetTurns()
	{
		Game.Start();
		// Before any game, neither tap starts a rotation.
		Game.Do("Input");
		Game.Do("InputInsane");
		Assert.False(Game.Refs.m_RotationInfo.m_IsRotating);
		Assert.Equal(0f, Game.Refs.m_InsaneRotationInfo.m_TargetRotation);

		Game.Do("StartGame 3");
		Game.Do("Input");
		// Level 3 turns 72 degrees per tap; the second tap lands mid-turn, so the target stays 72,
		// not 144.
		Game.Do("Input");
		Assert.Equal(72f, Game.Refs.m_RotationInfo.m_TargetRotation);
		Game.Wait(1);
		Assert.Equal(72f, Game.Refs.m_CurrentTarget.transform.rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void TheRotationWrapsPast360ButNotAt360()
	{
		Game.Start();
		Game.Do("StartGame 0");
		// Level 0 turns 180 per tap: 180, then 360 kept as is, then back to 180 rather than 540.
		float[] expected = { 180f, 360f, 180f };
		foreach (float angle in expected)
		{
			Game.Do("Input");
			Assert.Equal(angle, Game.Refs.m_RotationInfo.m_TargetRotation);
			Game.Wait(1);
			// The transform reports 360 as 0, hence the modulo.
			Assert.Equal(angle % 360f, Game.Refs.m_CurrentTarget.transform.rotation.eulerAngles.z, 3);
			Assert.False(Game.Refs.m_RotationInfo.m_IsRotating);
		}
	}

	[Fact]
	public void VeryHardChangesBothShapesAtScores15And25And30()
	{
		Game.Start();
		Game.Do("StartGame 4");
		// Scores 14, 15, 25 and 30 give phases 0 to 3, with shapes of 2 to 5 sides and steps of
		// 360 divided by the sides: 180, 120, 90, 72.
		int[] scores = { 14, 15, 25, 30 };
		string[] shapes = { "VERY_EASY", "EASY", "NORMAL", "HARD" };
		float[] steps = { 180f, 120f, 90f, 72f };
		for (int phase = 0; phase < scores.Length; phase++)
		{
			Game.Refs.m_Score = scores[phase];
			// One frame lets the new phase take effect.
			Game.Wait(1 / 60f);
			Assert.Equal(2, Game.Screen.Split('\n').Count(line => line.StartsWith("target " + shapes[phase] + "(Clone) sides " + (phase + 2))));
			Assert.Equal(phase, Game.Refs.m_InsaneModePhase);

			Game.Do("Input");
			Game.Do("InputInsane");
			Assert.Equal(steps[phase], Game.Refs.m_RotationInfo.m_TargetRotation);
			Assert.Equal(steps[phase], Game.Refs.m_InsaneRotationInfo.m_TargetRotation);
			Game.Wait(5);
			// Bullet colours stay within 0 to phase+1.
			Assert.All(Program.BulletsInFlight(), bullet => Assert.InRange(bullet.m_Bullet.m_Color, 0, phase + 1));
		}
		Assert.Equal(30, Game.Refs.m_Score);
	}

	[Fact]
	public void TheStoreAnswersUnpaidUntilATestMakesTheMarketPay()
	{
		Game.Start();
		// With no level chosen, buying leaves the main menu in place.
		Game.Do("BuyLevel");
		Assert.Equal((int)eState.MAINMENU, Game.State);

		Game.Do("ClickedLevel 4");
		Game.Do("BuyLevel");
		Assert.False(PlayerPrefs.HasKey("IMPOSSIBLE"));
		Assert.DoesNotContain("ui MainMenu/Button 4", Game.Screen);

		// Only this switch makes purchases succeed.
		SoomlaStore.MarketPays = true;
		Game.Do("ClickedLevel 4");
		Game.Do("BuyLevel");
		Assert.Equal(1, PlayerPrefs.GetInt("IMPOSSIBLE"));
		Assert.Contains("ui MainMenu/Button 4/Text 1: \"Best Score: 0\"", Game.Screen);
		Assert.DoesNotContain("ui MainMenu/Impossible", Game.Screen);
	}

	[Fact]
	public void OfflineTheStartAndTheStoreAndSignInSkipTheirWork()
	{
		// Offline there is no banner, no interstitial and no store; buying and restoring write no
		// keys, the state becomes IAPS, and sign-in stays off.
		Game.Start(offline: true);
		Assert.Equal((int)eState.MAINMENU, Game.State);
		Assert.Contains("no banner", Game.Screen);
		Assert.Null(Game.Refs.m_TheAdManager.GetInterstitial());
		Assert.False(SoomlaStore.Initialized);

		SoomlaStore.MarketPays = true;
		Game.Do("NoAds");
		Game.Do("Rstore");
		Game.Do("ClickedLevel 1");
		Game.Do("BuyLevel");
		Assert.False(SoomlaStore.Initialized);
		Assert.False(PlayerPrefs.HasKey("NoAds") || PlayerPrefs.HasKey("NORMAL"));
		Assert.Equal((int)eState.IAPS, Game.State);

		Game.Do("ShowLeaderboards");
		Assert.False(Social.localUser.authenticated);
	}
}
