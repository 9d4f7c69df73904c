using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, from the start, as the player would click.</summary>
public class JobTests
{
	/// <summary>
	/// Level buttons a fresh install must not show on the main menu; the first level's button,
	/// named just "Button", is expected instead, with its best score.
	/// </summary>
	static readonly string[] Locked = { "Button 1", "Button 2", "Button 3", "Button 4" };

	[Fact]
	public void StartRunsToTheMainMenuWithSettingsMusicStoreAdsAndPlayGames()
	{
		Game.Start();

		string screen = Game.Screen;
		Assert.Equal((int)eState.MAINMENU, Game.State);
		Assert.Contains("ui MainMenu/Button/Text 1: \"Best Score: 0\"", screen);
		foreach (string button in Locked)
			Assert.DoesNotContain("ui MainMenu/" + button, screen);
		foreach (string iap in new[] { "Normal", "Hard", "VeryHard", "Impossible" })
			Assert.Contains("ui MainMenu/" + iap + "\n", screen);
		Assert.Contains("banner up", screen);
		Assert.Contains("music playing", screen);
		Assert.True(PlayerPrefs.HasKey("Sound") && PlayerPrefs.HasKey("Music") && PlayerPrefs.HasKey("Counter"));
		Assert.True(SoomlaStore.Initialized);
		Assert.True(Game.Refs.m_TheAdManager.GetInterstitial().IsLoaded());
		Assert.Same(PlayGamesPlatform.Instance, Social.Active);
	}

	/// <summary>
	/// Level n spawns a target of n + 2 sides and fires colours 0 to n + 1. For level 1, one bullet
	/// is still in flight at 3.5 s and a second has appeared by 4.0 s.
	/// </summary>
	[Theory]
	[InlineData(0, "VERY_EASY", 3.5f)]
	[InlineData(1, "EASY", 4.0f)]
	[InlineData(2, "NORMAL", 4.5f)]
	[InlineData(3, "HARD", 5.0f)]
	public void EachLevelSpawnsItsTargetAndFiresItsColoursAtItsInterval(int level, string shape, float interval)
	{
		Game.Start();
		Game.Do("StartGame " + level);

		string screen = Game.Screen;
		Assert.Contains("no banner", screen);
		Assert.Contains("target " + shape + "(Clone) sides " + (level + 2) + " z 0.0", screen);
		Assert.Contains("ui Gameplay/HighScore/Text: \"HighScore: 0\"", screen);
		Assert.Contains("ui Gameplay/Score/Text: \"0\"", screen);
		Program.BulletView first = Program.BulletsInFlight().Single();
		Assert.InRange(first.m_Bullet.m_Color, 0, level + 1);

		// Stopping half a second short of the interval separates "the first bullet moved" from "a
		// second one was fired".
		Game.Wait(interval - 0.5f);
		Program.BulletView moved = Program.BulletsInFlight().Single();
		Assert.True(moved.m_Distance < first.m_Distance);
		Assert.True(moved.m_Bullet.m_Speed > 1);
		Game.Wait(0.5f);
		Assert.Equal(2, Program.BulletsInFlight().Count);
	}

	[Fact]
	public void InputTurnsTheTargetByTheLevelsStepEased()
	{
		Game.Start();
		Game.Do("StartGame 2");
		Game.Do("Input");
		// After one 1/60 s frame the angle must lie strictly between 0 and 90, so the turn eases
		// in rather than jumping. After a second it rests at 90, which is 360 / 4 for level 2's
		// four-sided target.
		Game.Wait(1 / 60f);

		Target target = Game.Refs.m_CurrentTarget.GetComponent<Target>();
		Assert.InRange(target.transform.rotation.eulerAngles.z, 1f, 89f);
		Game.Wait(1);
		Assert.Equal(90f, target.transform.rotation.eulerAngles.z, 3);
		Assert.False(Game.Refs.m_RotationInfo.m_IsRotating);
	}

	[Fact]
	public void AMatchingSideScoresAndAnotherEndsTheGame()
	{
		Game.Start();
		Game.Do("StartGame 1");

		BulletBehaviour nearest = null;
		// While the score is still 0, the callback keeps noting the nearest bullet, so once the
		// score reaches 1 it holds the bullet that scored. That bullet must then be inactive and
		// back in the bullet pool.
		Game.PlayUntil(() =>
		{
			if (Game.Refs.m_Score == 0)
				nearest = Program.BulletsInFlight().OrderBy(b => b.m_Distance).First().m_Bullet;
			return Game.Refs.m_Score == 1;
		});
		Assert.Equal(1, Game.Refs.m_SoundOK.playCount);
		Assert.Equal(0, Game.Refs.m_SoundWRONG.playCount);
		Assert.False(nearest.gameObject.activeSelf);
		Assert.Contains(nearest.GetPool(), g_SingletonMonoBehaviour<ObjectPool>.g_Instance.g_BulletPool);
		// The score label is checked only after one more frame.
		Game.Wait(1 / 60f);
		Assert.Contains("ui Gameplay/Score/Text: \"1\"", Game.Screen);

		// Lose plays with match false, so a bullet meets a side of another colour and only the
		// WRONG sound plays.
		Game.Lose();
		Assert.Equal(1, Game.Refs.m_SoundWRONG.playCount);
	}

	[Fact]
	public void GameOverStoresTheBestPostsABeatenRecordAndShowsScoreBestAndLevel()
	{
		Game.Start();
		// A stored best of 0 makes a score of 1 a beaten record. That 1 must reach both the prefs
		// and the VERY_EASY leaderboard, and m_Score must be back to 0 after game over.
		PlayerPrefs.SetInt("HighScoreVeryEasy", 0);
		Game.Do("StartGame 0");
		Game.Score(1);
		Game.Lose();

		string screen = Game.Screen;
		Assert.Contains("ui GameOver/GameOverScore: \"1\"", screen);
		Assert.Contains("ui GameOver/GameOverHighScore: \"1\"", screen);
		Assert.Contains("ui GameOver/GameOverLevel: \"Very Easy\"", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("HighScoreVeryEasy"));
		Assert.Equal(1, PlayGamesPlatform.Instance.BestScore("LEADERBOARD_ID_VERY_EASY"));
		Assert.Equal(0, Game.Refs.m_Score);
	}

	[Fact]
	public void RestartPlaysTheSameLevelAgainAndHomeGoesToTheMainMenu()
	{
		Game.Start();
		Game.Do("StartGame 3");
		Game.Lose();

		// Restarting must give a target of the same five sides as level 3.
		Game.Do("RestartGame");
		Assert.Equal((int)eState.GAMEPLAY, Game.State);
		Assert.Contains("target HARD(Clone) sides 5", Game.Screen);
		Assert.DoesNotContain("ui GameOver", Game.Screen);
		Game.Do("Home");
		Assert.Equal((int)eState.MAINMENU, Game.State);
		Assert.DoesNotContain("target", Game.Screen);
		Assert.Contains("ui MainMenu/Button/Text 1", Game.Screen);
	}

	[Fact]
	public void AnUnlockedLevelStaysUnlockedAndBestScoresSurviveARestart()
	{
		Game.Start();
		PlayerPrefs.SetInt("HighScoreVeryEasy", 15);
		PlayerPrefs.SetInt("HighScoreEasy", 3);
		// Going into the tutorial and back is what makes the main menu show level 1's stored best
		// of 3.
		Game.Do("StartTut");
		Game.Do("ExitTut");
		Assert.Contains("ui MainMenu/Button 1/Text 1: \"Best Score: 3\"", Game.Screen);

		// The second Start keeps the prefs file, so both best scores survive. Normal's purchase
		// entry must be gone, and level 1 must start without paying.
		Game.Start(keepPrefs: true);
		Assert.Contains("ui MainMenu/Button/Text 1: \"Best Score: 15\"", Game.Screen);
		Assert.Contains("ui MainMenu/Button 1/Text 1: \"Best Score: 3\"", Game.Screen);
		Assert.DoesNotContain("ui MainMenu/Normal", Game.Screen);
		Game.Do("StartGame 1");
		Assert.Contains("target EASY(Clone) sides 3", Game.Screen);
	}

	[Fact]
	public void VeryHardHasTwoTargetsEachTurnedByItsOwnTapAndFedFromItsOwnPlace()
	{
		Game.Start();
		Game.Do("StartGame 4");

		// Level 4 shows two two-sided VERY_EASY targets. InputInsane turns only the insane one, by
		// 180 (360 / 2), and leaves the other at 0.
		Assert.Equal(2, Game.Screen.Split('\n').Count(line => line.StartsWith("target VERY_EASY(Clone) sides 2")));
		Assert.Contains("ui Gameplay/Insane", Game.Screen);
		Assert.DoesNotContain("ui Gameplay/Button", Game.Screen);
		Game.Do("InputInsane");
		Game.Wait(1);
		Assert.Equal(180f, Game.Refs.m_InsaneTarget.transform.rotation.eulerAngles.z, 3);
		Assert.Equal(0f, Game.Refs.m_CurrentTarget.transform.rotation.eulerAngles.z, 3);

		// After ten seconds of firing, every bullet must share its own target's x and use colour 0
		// or 1.
		Game.Wait(10);
		foreach (Program.BulletView bullet in Program.BulletsInFlight())
		{
			Assert.Equal(bullet.m_Target.transform.position.x, bullet.m_Bullet.transform.position.x, 3);
			Assert.InRange(bullet.m_Bullet.m_Color, 0, 1);
		}
		Game.Score(2);
	}

	[Fact]
	public void TheTutorialOpensAndCloses()
	{
		Game.Start();
		Game.Do("StartTut");
		Assert.Equal((int)eState.TUTORIAL, Game.State);
		Assert.Contains("ui Tutorial", Game.Screen);
		Assert.DoesNotContain("ui MainMenu", Game.Screen);

		Game.Do("ExitTut");
		Assert.DoesNotContain("ui Tutorial", Game.Screen);
		Assert.Contains("ui MainMenu", Game.Screen);
	}

	[Fact]
	public void SoundAndMusicSwitches()
	{
		Game.Start();
		Game.Do("ToggleMusicSettings");
		Game.Do("ToggleSoundSettings");
		// Both switches are flipped off. The first Score then checks that a match plays no OK
		// sound while sound is off.
		Assert.Contains("sound off, music stopped", Game.Screen);
		Assert.Contains("ui SoundButton gray", Game.Screen);

		Game.Do("StartGame 0");
		Game.Score(1);
		Assert.Equal(0, Game.Refs.m_SoundOK.playCount);

		Game.Do("ToggleMusicSettings");
		Game.Do("ToggleSoundSettings");
		Assert.Contains("sound on, music playing", Game.Screen);
		Assert.Contains("ui SoundButton white", Game.Screen);
	}

	[Fact]
	public void ALockedLevelShowsItsPriceAndAnUnpaidPurchaseLeavesItLocked()
	{
		Game.Start();
		// Clicking locked level 2 opens the purchase panel showing SCORE 10 and NORMAL LEVEL.
		// BuyLevel with the market not paying returns to the menu with nothing unlocked and the
		// clicked level cleared to -1.
		Game.Do("ClickedLevel 2");

		Assert.Equal((int)eState.IAPS, Game.State);
		Assert.Contains("ui Panel/ScoreText: \"SCORE 10\"", Game.Screen);
		Assert.Contains("ui Panel/LevelText: \"NORMAL LEVEL\"", Game.Screen);
		Game.Do("BuyLevel");
		Assert.Equal((int)eState.MAINMENU, Game.State);
		Assert.DoesNotContain("ui Panel", Game.Screen);
		Assert.DoesNotContain("ui MainMenu/Button 2", Game.Screen);
		Assert.False(PlayerPrefs.HasKey("HARD"));
		Assert.Equal(-1, Game.Refs.GetClickedLevel());
	}

	[Fact]
	public void RemovingAdsUnpaidKeepsThemAndPaidRemovesBannerAndInterstitial()
	{
		Game.Start();
		Game.Do("NoAds");
		Assert.Contains("banner up", Game.Screen);
		Assert.False(PlayerPrefs.HasKey("NoAds"));

		// Only with MarketPays set does NoAds succeed; it then drops the banner and unloads the
		// interstitial. The banner must stay down after a game and Home.
		SoomlaStore.MarketPays = true;
		Game.Do("NoAds");
		Assert.Contains("no banner", Game.Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
		Assert.False(Game.Refs.m_TheAdManager.GetInterstitial().IsLoaded());
		Game.Do("StartGame 0");
		Game.Do("Home");
		Assert.Contains("no banner", Game.Screen);
	}

	[Fact]
	public void RestoringPurchasesOnANewInstallBringsBackNoAds()
	{
		Game.Start();
		SoomlaStore.MarketPays = true;
		Game.Do("NoAds");
		// The payment flag is cleared before the keepStore restart. The new install starts with
		// fresh prefs and its banner up, so NoAds can only return through Rstore.
		SoomlaStore.MarketPays = false;

		Game.Start(keepStore: true);
		Assert.Contains("banner up", Game.Screen);
		Game.Do("Rstore");
		Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
		Assert.Contains("no banner", Game.Screen);
	}

	[Fact]
	public void LeaderboardsAndAchievementsSignInThenShow()
	{
		Game.Start();
		// Showing leaderboards first signs the local user in; the log must then mention the
		// leaderboard.
		Game.Do("ShowLeaderboards");
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("leaderboard", Game.Log.ToString());

		Game.Do("GooglePlayBehaviour.ShowAchievements");
		Assert.Contains("achievement", Game.Log.ToString());
	}

	[Fact]
	public void RateOpensTheStorePageAndShareSendsTheIntent()
	{
		Game.Start();
		Game.Do("RateApp");
		// Exactly one address may be opened, and it must be the store page.
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", UnityEngine.Application.OpenedURLs.Single());

		Game.Do("ShareOnFaceBook");
		// These strings follow the stub's record format, class.method(args), so they show the
		// intent's type and the activity that starts it.
		Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", AndroidJavaObject.Calls);
		Assert.Contains("android.content.Intent.setType(text/plain)", AndroidJavaObject.Calls);
	}

	[Fact]
	public void TheBannerIsUpOnTheMainMenuGoneInPlayAndBackAfterAGame()
	{
		Game.Start();
		Assert.Contains("banner up", Game.Screen);
		Game.Do("StartGame 0");
		Assert.Contains("no banner", Game.Screen);
		// The banner is checked after a lost game and after leaving play early, so both routes
		// back to the menu restore it.
		Game.Lose();
		Game.Do("Home");
		Assert.Contains("banner up", Game.Screen);
		Game.Do("StartGame 0");
		Assert.Contains("no banner", Game.Screen);
		Game.Do("Home");
		Assert.Contains("banner up", Game.Screen);
		Assert.Contains("HandleAdLoaded event received.", Game.Log.ToString());
	}

	[Fact]
	public void SplitInPartsChunksAStringAndRefusesBadInputOnEnumeration()
	{
		// Chunks of 2 leave the remainder as a short last part: "abcde" gives ab, cd, e. An empty
		// string gives no parts.
		Assert.Equal(new[] { "ab", "cd", "e" }, "abcde".SplitInParts(2));
		Assert.Empty("".SplitInParts(3));
		// The call itself must not throw on null: the ArgumentNullException comes only when ToList
		// enumerates, as does the ArgumentException for a part size of 0.
		var bad = ((string)null).SplitInParts(2);
		Assert.Throws<System.ArgumentNullException>(() => bad.ToList());
		Assert.Throws<System.ArgumentException>(() => "abc".SplitInParts(0).ToList());
	}
}
