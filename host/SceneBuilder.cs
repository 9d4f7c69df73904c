/*
 * Builds the whole object tree in one pass, handed to EngineLoop.LoadScene, so every GameObject
 * and component exists before any of them is woken. The ReferenceManager is made first and filled
 * as each item is created: its lists hold the main menu, the IAP texts and the gameplay groups,
 * and its fields hold the game-over texts, target and bullet templates, audio sources and
 * managers. The helpers Child, Label, Inactive and Audio each create and return an object, so
 * their calls nest. The colours are set on the picker before the targets read them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store.Example;

/// <summary>
/// Builds the scene that the scripts look up, with the names they look for, as the Unity editor's
/// scene would hold it. Engine scenes are not written: this is the host's plain replacement.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Indexed by colour number: ColorChecker.m_Color i and colours[i] below use the same order, so
	/// Program.Colour prints side 0 as red and side 4 as purple, and any number outside 0..4 as its
	/// digits.
	/// </summary>
	public static readonly string[] ColourNames = { "red", "green", "yellow", "blue", "purple" };
	/// <summary>
	/// The radius at which each side sits from its target's centre.
	/// </summary>
	public const float SideDistance = 1.0f;

	/// <summary>Loads the scene: builds it whole, then the engine wakes it (CameraSetup last).</summary>
	public static void Load()
	{
		EngineLoop.LoadScene(Build);
	}

	static void Build()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		SimpleColorPicker picker = camera.AddComponent<SimpleColorPicker>();
		// These must be set before the colours array is built from them, because Color is a value
		// and that array takes copies of these values.
		picker.m_RED = new Color(1, 0, 0);
		picker.m_GREEN = new Color(0, 1, 0);
		picker.m_YELLOW = new Color(1, 1, 0);
		picker.m_BLUE = new Color(0, 0, 1);
		picker.m_PURPLE = new Color(0.5f, 0, 0.5f);

		ReferenceManager references = new GameObject("ReferenceManager").AddComponent<ReferenceManager>();
		GameObject canvas = new GameObject("Canvas");

		GameObject mainMenu = Child(canvas, "MainMenu");
		// The MainMenu parent itself comes first in m_MainMenuUIItems, followed by its five
		// buttons.
		references.m_MainMenuUIItems.Add(mainMenu);
		foreach (string button in new[] { "Button", "Button 1", "Button 2", "Button 3", "Button 4" })
		{
			GameObject item = Child(mainMenu, button);
			item.AddComponent<Button>();
			Child(item, "Text 1").AddComponent<Text>();
			references.m_MainMenuUIItems.Add(item);
		}
		foreach (string iap in new[] { "Normal", "Hard", "VeryHard", "Impossible" })
			references.m_IAPTexts.Add(Inactive(Label(mainMenu, iap, "")));
		GameObject panel = Inactive(Child(canvas, "Panel"));
		references.m_IAPTexts.Add(panel);
		// ScoreText and LevelText are active themselves but sit under the inactive Panel, so they
		// show only once Panel is turned on; Program.Describe checks activeInHierarchy and skips
		// them until then.
		references.m_IAPTexts.Add(Label(panel, "ScoreText", ""));
		references.m_IAPTexts.Add(Label(panel, "LevelText", ""));

		// Gameplay starts off, and its Button, Insane, HighScore and Score children appear
		// together with it; GameOver and Tutorial are direct Canvas children with their own
		// inactive flag.
		GameObject gameplay = Inactive(Child(canvas, "Gameplay"));
		references.m_GameplayUIItems.Add(gameplay);
		references.m_GameplayUIItems.Add(Child(gameplay, "Button"));
		references.m_GameplayUIItems.Add(Child(gameplay, "Insane"));
		GameObject highScore = Child(gameplay, "HighScore");
		Label(highScore, "Text", "HighScore: ");
		references.m_GameplayUIItems.Add(highScore);
		GameObject score = Child(gameplay, "Score");
		Label(score, "Text", "Score: ");
		references.m_GameplayUIItems.Add(score);
		GameObject gameOver = Inactive(Child(canvas, "GameOver"));
		references.m_GameplayUIItems.Add(gameOver);
		references.m_GameOverScore = Label(gameOver, "GameOverScore", "").GetComponent<Text>();
		references.m_GameOverHighScore = Label(gameOver, "GameOverHighScore", "").GetComponent<Text>();
		references.m_GameOverLevel = Label(gameOver, "GameOverLevel", "").GetComponent<Text>();
		references.m_GameplayUIItems.Add(Inactive(Child(canvas, "Tutorial")));

		GameObject soundButton = Child(canvas, "SoundButton");
		// Program.Screen reports this Image as gray when its red channel is below 1 and as white
		// otherwise.
		soundButton.AddComponent<Image>();
		soundButton.AddComponent<SoundButton>();

		// The root is inactive, so the target and bullet templates under it are never active in
		// the hierarchy themselves.
		GameObject prefabs = Inactive(new GameObject("Prefabs"));
		string[] shapes = { "VERY_EASY", "EASY", "NORMAL", "HARD" };
		Color[] colours = { picker.m_RED, picker.m_GREEN, picker.m_YELLOW, picker.m_BLUE, picker.m_PURPLE };
		// Shape index 0..3 gives 2..5 sides (VERY_EASY 2, EASY 3, NORMAL 4, HARD 5), and colours
		// has five entries, so colours[i] stays in range.
		for (int shape = 0; shape < shapes.Length; shape++)
			references.m_GameTargets.Add(Target(prefabs, shapes[shape], shape + 2, colours));
		GameObject bullet = Child(prefabs, "Bullet");
		bullet.AddComponent<BulletBehaviour>();
		bullet.AddComponent<SpriteRenderer>();
		bullet.AddComponent<Collider2D>().radius = 0.25f;
		references.m_BulletArchetype = bullet;

		references.m_Music = Audio("Music", true);
		references.m_SoundOK = Audio("SoundOK", false);
		references.m_SoundWRONG = Audio("SoundWRONG", false);
		// Two separate TargetRotation instances, so normal and insane rotation state do not share
		// fields.
		references.m_RotationInfo = new TargetRotation();
		references.m_InsaneRotationInfo = new TargetRotation();

		new GameObject("GameStateMachine").AddComponent<GameStateMachine>();
		new GameObject("AppStateMachine").AddComponent<AppStateMachine>();
		references.m_TheAdManager = new GameObject("AdManager").AddComponent<AdManager>();
		references.m_TheGooglePlayManager = new GameObject("GooglePlayBehaviour").AddComponent<GooglePlayBehaviour>();
		new GameObject("ObjectPool").AddComponent<ObjectPool>();
		references.m_TheStore = new GameObject("ExampleWindow").AddComponent<ExampleWindow>();

		// Added after every other object and component has been built.
		camera.AddComponent<CameraSetup>();
	}

	/// <summary>A target prefab: side i carries colour i and sits at 90 - i*step degrees, so i taps bring it to the top.</summary>
	static GameObject Target(GameObject parent, string name, int sides, Color[] colours)
	{
		GameObject target = Child(parent, name);
		Target shape = target.AddComponent<Target>();
		for (int i = 0; i < sides; i++)
		{
			GameObject side = Child(target, "Side " + i);
			// Example with 4 sides, where the step is 90: side 0 is at 90 degrees (0, 1), side 1
			// at 0 (1, 0), side 2 at -90 (0, -1) and side 3 at -180 (-1, 0).
			double angle = (90.0 - i * 360.0 / sides) * System.Math.PI / 180.0;
			side.transform.localPosition = new Vector3(SideDistance * (float)System.Math.Cos(angle), SideDistance * (float)System.Math.Sin(angle), 0);
			side.AddComponent<ColorChecker>().m_Color = i;
			side.AddComponent<SpriteRenderer>().color = colours[i];
			Collider2D collider = side.AddComponent<Collider2D>();
			collider.radius = 0.6f;
			// The list order equals the colour index. Program.BulletsInFlight calls
			// GetComponent<ColorChecker> on these colliders, so the collider and its ColorChecker
			// must stay on the same side object.
			shape.m_ColorCheckers.Add(collider);
		}
		return target;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Passing false keeps the local transform, so a new child starts at its parent's origin
		// until localPosition is set.
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static GameObject Label(GameObject parent, string name, string text)
	{
		GameObject label = Child(parent, name);
		label.AddComponent<Text>().text = text;
		return label;
	}

	static GameObject Inactive(GameObject item)
	{
		// Only this object's own flag is cleared; its children keep theirs and become active in
		// the hierarchy again when it is re-enabled.
		item.SetActive(false);
		return item;
	}

	static AudioSource Audio(string name, bool loop)
	{
		// Each source is on a root GameObject of its own; only Music is set to loop.
		AudioSource source = new GameObject(name).AddComponent<AudioSource>();
		source.loop = loop;
		return source;
	}
}
