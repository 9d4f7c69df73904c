using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app through the host, as `dotnet run --project host` does, clicks and waits with its
/// typed lines, and reads what the player would see.
/// </summary>
static class Game
{
	public static string PrefsPath;
	public static StringWriter Log;

	/// <summary>A new process: fresh stand-ins and, unless kept, fresh prefs.</summary>
	public static void Start(bool offline = false, bool keepPrefs = false, bool keepStore = false)
	{
		if (!keepStore)
			SoomlaStore.Reset();
		PlayGamesPlatform.Reset();
		InterstitialAd.Reset();
		UnityEngine.Application.OpenedURLs.Clear();
		AndroidJavaObject.Calls.Clear();
		Log = new StringWriter();
		UnityEngine.Debug.Out = Log;
		if (!keepPrefs)
		{
			PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid());
		}
		Program.Boot(PrefsPath, offline);
	}

	public static void Do(string line)
	{
		Xunit.Assert.Null(Program.Execute(line));
	}

	public static void Wait(float seconds)
	{
		Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public static string Screen { get { return Program.Screen(); } }
	public static ReferenceManager Refs { get { return g_SingletonMonoBehaviour<ReferenceManager>.g_Instance; } }
	public static int State { get { return g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetState(); } }

	/// <summary>
	/// Plays frame by frame: taps so that the nearest bullet of each target meets a side of its own
	/// colour (match) or of another, until done holds.
	/// </summary>
	public static void PlayUntil(Func<bool> done, bool match = true, float maxSeconds = 60)
	{
		for (int frame = 0; frame < maxSeconds * 60 && !done(); frame++)
		{
			foreach (Program.BulletView bullet in Program.BulletsInFlight().OrderBy(b => b.m_Distance).GroupBy(b => b.m_Target).Select(g => g.First()))
			{
				bool insane = bullet.m_Target.gameObject == Refs.m_InsaneTarget;
				TargetRotation rotation = insane ? Refs.m_InsaneRotationInfo : Refs.m_RotationInfo;
				if (!rotation.m_IsRotating && (bullet.m_FacingColour == bullet.m_Bullet.m_Color) != match)
					Do(insane ? "InputInsane" : "Input");
			}
			EngineLoop.Frame(Program.FrameTime);
		}
		Xunit.Assert.True(done());
	}

	public static void Score(int points)
	{
		PlayUntil(() => Refs.m_Score == points);
	}

	public static void Lose()
	{
		PlayUntil(() => State == (int)eState.GAMEOVER, false);
	}
}
