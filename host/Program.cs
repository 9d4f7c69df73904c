using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part. Loads the scene, wakes it, runs frames, turns typed lines into the
/// button clicks the UI would make, and prints the screen after each line.
/// </summary>
public static class Program
{
	public const float FrameTime = 1f / 60f;

	/// <summary>A bullet in flight, the target it nears and the side of that target now facing it.</summary>
	public class BulletView
	{
		public BulletBehaviour m_Bullet;
		public Target m_Target;
		public float m_Distance;
		public int m_FacingColour;
	}

	public static int Main(string[] args)
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-playerprefs");
		bool offline = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else if (args[i] == "--offline")
				offline = true;
			else
			{
				Console.Error.WriteLine("usage: Host [--prefs FILE] [--offline]");
				return 2;
			}
		}

		Boot(prefs, offline);
		Console.Write(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			string said = Execute(line);
			if (said != null)
				Console.WriteLine(said);
			Console.Write(Screen());
		}
		return 0;
	}

	/// <summary>Starts the app: the network, the prefs file, the scene woken and its first frame run.</summary>
	public static void Boot(string prefsPath, bool offline)
	{
		UnityEngine.Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		EngineLoop.UsePrefs(prefsPath);
		SceneBuilder.Load();
		EngineLoop.Frame(FrameTime);
	}

	/// <summary>Runs one typed line: `wait S`, or `[Component.]Method [int]` clicked on that component (ReferenceManager when none is named) in a frame that then runs to its end. Returns what is to be said, or null.</summary>
	public static string Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words.Length > 2)
			return "unknown line: " + line.Trim();
		if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
		{
			for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
				EngineLoop.Frame(FrameTime);
			return null;
		}
		int argument = 0;
		if (words.Length == 2 && !int.TryParse(words[1], out argument))
			return "unknown line: " + line.Trim();

		string componentName = "ReferenceManager", methodName = words[0];
		int dot = words[0].LastIndexOf('.');
		if (dot >= 0)
		{
			componentName = words[0].Substring(0, dot);
			methodName = words[0].Substring(dot + 1);
		}
		MonoBehaviour component = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == componentName);
		MethodInfo method = component == null ? null : component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == words.Length - 1 && m.GetParameters().All(p => p.ParameterType == typeof(int)));
		if (method == null)
			return "unknown line: " + line.Trim();
		try
		{
			method.Invoke(component, words.Length == 2 ? new object[] { argument } : new object[0]);
		}
		catch (TargetInvocationException e)
		{
			UnityEngine.Debug.LogError(e.InnerException);
		}
		EngineLoop.Frame(FrameTime);
		return null;
	}

	/// <summary>Every bullet in flight, with the target nearest it and the colour of that target's side that faces it.</summary>
	public static List<BulletView> BulletsInFlight()
	{
		List<BulletView> views = new List<BulletView>();
		Target[] targets = UnityEngine.Object.FindObjectsOfType<Target>();
		foreach (BulletBehaviour bullet in UnityEngine.Object.FindObjectsOfType<BulletBehaviour>())
		{
			Vector3 at = bullet.transform.position;
			Target target = targets.OrderBy(t => Vector3.Distance(t.transform.position, at)).FirstOrDefault();
			if (target == null)
				continue;
			Vector3 centre = target.transform.position;
			double towards = Angle(at - centre);
			ColorChecker facing = target.m_ColorCheckers.OrderBy(side => Gap(Angle(side.transform.position - centre), towards)).First().GetComponent<ColorChecker>();
			views.Add(new BulletView { m_Bullet = bullet, m_Target = target, m_Distance = Vector3.Distance(centre, at), m_FacingColour = facing.m_Color });
		}
		return views;
	}

	static double Angle(Vector3 v) { return Math.Atan2(v.y, v.x) * 180.0 / Math.PI; }
	static double Gap(double a, double b) { double d = Math.Abs(a - b) % 360.0; return d > 180.0 ? 360.0 - d : d; }

	public static string Colour(int index) { return index >= 0 && index < SceneBuilder.ColourNames.Length ? SceneBuilder.ColourNames[index] : index.ToString(); }

	/// <summary>What the player sees: the state, the active UI and its texts, the targets, the bullets, the banner, sound and music.</summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		int state = g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetState();
		screen.AppendLine("state " + (Enum.IsDefined(typeof(eState), state) ? ((eState)state).ToString() : state.ToString()));
		GameObject canvas = UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == "Canvas" && g.transform.parent == null);
		if (canvas != null)
			for (int i = 0; i < canvas.transform.childCount; i++)
				Describe(canvas.transform.GetChild(i).gameObject, "", screen);
		foreach (Target target in UnityEngine.Object.FindObjectsOfType<Target>())
			screen.AppendLine("target " + target.name + " sides " + target.m_ColorCheckers.Count + " z " + target.transform.rotation.eulerAngles.z.ToString("0.0") + " at " + (Vector2)target.transform.position);
		foreach (BulletView view in BulletsInFlight())
			screen.AppendLine("bullet " + Colour(view.m_Bullet.m_Color) + " distance " + view.m_Distance.ToString("0.00") + " facing " + Colour(view.m_FacingColour) + " at " + (Vector2)view.m_Bullet.transform.position);
		BannerView banner = g_SingletonMonoBehaviour<AdManager>.g_Instance.GetBanner();
		screen.AppendLine(banner != null && banner.IsShowing ? "banner up" : "no banner");
		screen.AppendLine("sound " + (PlayerPrefs.GetInt("Sound") == 1 ? "on" : "off") + ", music " + (g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_Music.isPlaying ? "playing" : "stopped"));
		return screen.ToString();
	}

	static void Describe(GameObject item, string path, StringBuilder screen)
	{
		if (!item.activeInHierarchy)
			return;
		path += item.name;
		Text text = item.GetComponent<Text>();
		Image image = item.GetComponent<Image>();
		screen.AppendLine("ui " + path + (text != null && text.text.Length > 0 ? ": \"" + text.text + "\"" : "") + (image != null ? " " + (image.color.r < 1 ? "gray" : "white") : ""));
		for (int i = 0; i < item.transform.childCount; i++)
			Describe(item.transform.GetChild(i).gameObject, path + "/", screen);
	}
}
