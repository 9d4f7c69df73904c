// Stand-in for the Unity engine (UnityEngine): the objects, components, maths, time, prefs and the
// frame loop that the game's scripts use. Not Unity: a plain replacement so the scripts can run here.
// EngineLoop is the stand-in's own entry point: the host and the tests load a scene and run frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 gap = target - current;
			float distance = gap.magnitude;
			if (distance <= maxDistanceDelta || distance == 0)
				return target;
			return current + gap * (maxDistanceDelta / distance);
		}

		public override string ToString() { return "(" + x.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ", " + y.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		/// <summary>
		/// Measures in x and y only, dropping z, where Unity's Vector3.Distance uses all three
		/// axes: (0,0,0) to (3,4,10) gives 5 here.
		/// </summary>
		public static float Distance(Vector3 a, Vector3 b) { return ((Vector2)(a - b)).magnitude; }
	}

	/// <summary>A rotation about z only, which is all a 2D game turns by.</summary>
	public struct Quaternion
	{
		float m_Z;
		public static Quaternion identity { get { return new Quaternion(); } }
		/// <summary>
		/// Keeps only euler.z and drops x and y, unlike Unity's Quaternion.Euler, which turns about
		/// all three axes.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { m_Z = euler.z }; }

		/// <summary>Reported in 0..360, as Unity does.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				float z = m_Z % 360f;
				if (z < 0) z += 360f;
				if (z >= 360f) z = 0;
				return new Vector3(0, 0, z);
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { m_Z = a.m_Z + b.m_Z }; }
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double r = q.m_Z * Math.PI / 180.0;
			return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion { m_Z = -q.m_Z }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Lerp(float a, float b, float t) { t = Math.Clamp(t, 0f, 1f); return a + (b - a) * t; }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random();
		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920, where Unity reports the real screen or window size.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives the machine name, not Unity's per-device identifier.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// A settable field that stays on LAN unless set, where Unity's read-only property reports
		/// the device's network.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>Every address opened, for the host and the tests to read.</summary>
		public static List<string> OpenedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			// Records and logs the address instead of opening it as Unity does.
			Debug.Log("Application.OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static TextWriter Out = Console.Error;
		public static void Log(object message) { Out.WriteLine(message); }
		public static void LogError(object message) { Out.WriteLine("ERROR " + message); }
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	/// <summary>The device's activity spinner: logs what it is asked.</summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { Debug.Log("Handheld.SetActivityIndicatorStyle " + style); }
		public static void StartActivityIndicator() { Debug.Log("Handheld.StartActivityIndicator"); }
		public static void StopActivityIndicator() { Debug.Log("Handheld.StopActivityIndicator"); }
	}

	/// <summary>Android's Java bridge. There is no device here: each call is logged and kept in Calls.</summary>
	public class AndroidJavaObject
	{
		public static List<string> Calls = new List<string>();
		string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			Record("new " + className, args);
		}

		public void Call(string methodName, params object[] args) { Record(m_ClassName + "." + methodName, args); }

		/// <summary>A Java object's setters answer the object itself.</summary>
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Record(m_ClassName + "." + methodName, args);
			return (ReturnType)(object)(typeof(ReturnType) == typeof(string) ? m_ClassName + "." + methodName : this);
		}

		/// <summary>A static field answers its own name, or an object of that name.</summary>
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			string field = m_ClassName + "." + fieldName;
			return (FieldType)(typeof(FieldType) == typeof(string) ? field : (object)new AndroidJavaObject(field));
		}

		static void Record(string call, object[] args)
		{
			string line = call + "(" + string.Join(", ", args) + ")";
			Calls.Add(line);
			Debug.Log("Android " + line);
		}

		public override string ToString() { return m_ClassName; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>Kept in the file that EngineLoop.UsePrefs names, written on each set.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> s_Ints = new Dictionary<string, int>();
		static string s_Path;

		internal static void Load(string path)
		{
			s_Path = path;
			s_Ints.Clear();
			if (path == null || !File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.LastIndexOf('\t');
				if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int value))
					s_Ints[line.Substring(0, tab)] = value;
			}
		}

		public static bool HasKey(string key) { return s_Ints.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return s_Ints.TryGetValue(key, out int value) ? value : defaultValue; }

		public static void SetInt(string key, int value)
		{
			s_Ints[key] = value;
			if (s_Path != null)
				File.WriteAllLines(s_Path, s_Ints.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Object
	{
		static int s_NextId = 1;
		int m_Id = s_NextId++;
		string m_Name;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_Id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return m_Id; }
		/// <summary>
		/// Gives the bare name, where Unity's Object.ToString adds the type in brackets.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			GameObject copy = EngineLoop.Clone(source, position, rotation);
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj) EngineLoop.s_Doomed.Add(obj); }
		/// <summary>
		/// Does nothing: EngineLoop.LoadScene destroys every object, unlike Unity, which keeps a
		/// target marked this way across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineLoop.s_Components.Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		bool m_Active = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			EngineLoop.s_Objects.Add(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			m_Active = value;
			// Only Awake is sent, once per component. Unity also sends OnEnable here, and
			// OnDisable on deactivation; this stub sends neither.
			if (!was && activeInHierarchy)
				EngineLoop.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			EngineLoop.s_Components.Add(c);
			if (!EngineLoop.s_Loading && activeInHierarchy)
				EngineLoop.Awake(c);
			return c;
		}

		public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		/// <summary>This object first, then its children depth first.</summary>
		public T GetComponentInChildren<T>()
		{
			T own = GetComponent<T>();
			if (own != null)
				return own;
			// Inactive children are searched too, unlike Unity's default GetComponentInChildren,
			// which returns only components on active objects.
			foreach (Transform child in transform.m_Children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

		/// <summary>Calls the method on every behaviour of this object and of its parents.</summary>
		public void SendMessageUpwards(string methodName)
		{
			// A component without the method is skipped silently, where Unity's default
			// SendMessageUpwards logs an error when nothing receives it.
			for (Transform t = transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.m_Components.ToArray())
					EngineLoop.Send(c, methodName);
		}
	}

	public class Transform : Component
	{
		Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return m_Parent; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public Transform FindChild(string name) { return m_Children.FirstOrDefault(t => t.name == name); }

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition; }
			set { localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			bool was = gameObject.activeInHierarchy;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null)
				newParent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			if (!was && gameObject.activeInHierarchy)
				EngineLoop.Wake(gameObject);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		internal List<IEnumerator> m_Coroutines = new List<IEnumerator>();

		public static void print(object message) { Debug.Log(message); }

		/// <summary>Runs to its first yield now, then one step a frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Later steps run one a frame whatever is yielded, so the waits Unity reads from
			// yielded values do not happen here.
			if (routine.MoveNext())
				m_Coroutines.Add(routine);
			return new Coroutine();
		}

		public void StopCoroutine(IEnumerator routine) { m_Coroutines.Remove(routine); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.s_Invokes.Add(new EngineLoop.Invoke { m_Target = this, m_Method = methodName, m_Due = Time.time + time, m_Rate = repeatRate });
		}
	}

	public class Coroutine { }

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		/// <summary>The first active camera on an object tagged MainCamera.</summary>
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
			Vector3 centre = transform.position;
			// Treats the camera as orthographic even when orthographic is false, and gives back
			// p.z as the world z. Unity instead reads p.z as a distance in front of the camera.
			return new Vector3(centre.x + (p.x / Screen.width * 2 - 1) * halfWidth, centre.y + (p.y / Screen.height * 2 - 1) * halfHeight, p.z);
		}
	}

	/// <summary>Plays for length seconds, or until stopped when it loops.</summary>
	public class AudioSource : Behaviour
	{
		public bool loop;
		public float length = 0.5f;
		/// <summary>How often Play was called, for the host and the tests.</summary>
		public int playCount;
		bool m_Playing;
		float m_StartTime;

		public bool isPlaying { get { return m_Playing && (loop || Time.time < m_StartTime + length); } }
		public void Play() { m_Playing = true; m_StartTime = Time.time; playCount++; Debug.Log("AudioSource.Play " + name); }
		public void Stop() { if (m_Playing) Debug.Log("AudioSource.Stop " + name); m_Playing = false; }
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	/// <summary>A circle of this radius around its object, for the contacts EngineLoop finds.</summary>
	public class Collider2D : Behaviour
	{
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Collider2D otherCollider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	/// <summary>The stand-in's own loop: loads a scene, wakes it and runs frames, sending Unity's messages.</summary>
	public static class EngineLoop
	{
		internal class Invoke { public MonoBehaviour m_Target; public string m_Method; public float m_Due, m_Rate; }

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Component> s_Components = new List<Component>();
		internal static List<Object> s_Doomed = new List<Object>();
		internal static List<Invoke> s_Invokes = new List<Invoke>();
		internal static bool s_Loading;
		static HashSet<Component> s_Awoken = new HashSet<Component>();
		static HashSet<(int, int)> s_Touching = new HashSet<(int, int)>();
		static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>PlayerPrefs are read from and written to this file.</summary>
		public static void UsePrefs(string path) { PlayerPrefs.Load(path); }

		/// <summary>Destroys the old scene, builds the new one, then wakes it whole, as Unity loads a scene.</summary>
		public static void LoadScene(Action build)
		{
			foreach (GameObject go in s_Objects)
				go.m_Destroyed = true;
			foreach (Component c in s_Components)
				c.m_Destroyed = true;
			s_Objects.Clear();
			s_Components.Clear();
			s_Doomed.Clear();
			s_Invokes.Clear();
			s_Awoken.Clear();
			s_Touching.Clear();
			// Restarts at 0 on each load, where Unity's Time.time keeps counting across scene
			// loads.
			Time.time = 0;
			s_Loading = true;
			try { build(); }
			finally { s_Loading = false; }
			foreach (Component c in s_Components.ToArray())
				if (c.gameObject.activeInHierarchy)
					Awake(c);
		}

		/// <summary>One frame: Start, contacts, Update, invokes, coroutines, LateUpdate, then the destroys.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			// Equals this frame's delta, where Unity smooths it over recent frames.
			Time.smoothDeltaTime = deltaTime;
			Time.time += deltaTime;

			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (!b.m_Started && IsLive(b))
				{
					b.m_Started = true;
					Send(b, "Start");
				}

			Contacts();

			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (IsLive(b))
					Send(b, "Update");

			foreach (Invoke i in s_Invokes.ToArray())
				if (IsLive(i.m_Target) && Time.time >= i.m_Due)
				{
					i.m_Due += i.m_Rate;
					Send(i.m_Target, i.m_Method);
				}

			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				foreach (IEnumerator routine in b.m_Coroutines.ToArray())
					if (IsLive(b) && !Step(routine))
						b.m_Coroutines.Remove(routine);

			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (IsLive(b))
					Send(b, "LateUpdate");

			foreach (Object doomed in s_Doomed.ToArray())
				Remove(doomed);
			s_Doomed.Clear();
		}

		static bool Step(IEnumerator routine)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); return false; }
		}

		static T[] Live<T>() where T : Behaviour { return s_Components.OfType<T>().Where(IsLive).ToArray(); }
		static bool IsLive(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static void Remove(Object doomed)
		{
			if (doomed is GameObject go)
			{
				go.m_Destroyed = true;
				foreach (Transform child in go.transform.m_Children.ToArray())
					Remove(child.gameObject);
				if (go.transform.parent != null)
					go.transform.parent.m_Children.Remove(go.transform);
				foreach (Component c in go.m_Components)
				{
					c.m_Destroyed = true;
					s_Components.Remove(c);
				}
				s_Objects.Remove(go);
			}
			else if (doomed is Component c)
			{
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
				s_Components.Remove(c);
			}
		}

		/// <summary>Two live colliders of different roots that begin to overlap tell both objects' behaviours.</summary>
		static void Contacts()
		{
			Collider2D[] colliders = Live<Collider2D>();
			HashSet<(int, int)> touching = new HashSet<(int, int)>();
			List<(Collider2D, Collider2D)> began = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (Root(a.transform) == Root(b.transform) || Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
						continue;
					(int, int) key = (a.GetInstanceID(), b.GetInstanceID());
					touching.Add(key);
					if (!s_Touching.Contains(key))
						began.Add((a, b));
				}
			s_Touching = touching;

			foreach ((Collider2D a, Collider2D b) in began)
			{
				if (!IsLive(a) || !IsLive(b))
					continue;
				Tell(a.gameObject, new Collision2D { collider = b, otherCollider = a });
				Tell(b.gameObject, new Collision2D { collider = a, otherCollider = b });
			}
		}

		static Transform Root(Transform t) { while (t.parent != null) t = t.parent; return t; }

		static void Tell(GameObject go, Collision2D collision)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour b && IsLive(b))
					Send(c, "OnCollisionEnter2D", collision);
		}

		internal static void Awake(Component c)
		{
			if (!s_Loading && s_Awoken.Add(c))
				Send(c, "Awake");
		}

		internal static void Wake(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				Awake(c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.activeInHierarchy)
					Wake(child.gameObject);
		}

		/// <summary>Calls the named method, private ones included, as Unity sends a message; a script's exception is logged.</summary>
		internal static void Send(Component c, string methodName, params object[] args)
		{
			MethodInfo method = Find(c.GetType(), methodName, args.Length);
			if (method == null)
				return;
			try { method.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		static MethodInfo Find(Type type, string name, int arity)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arity);
			return s_Methods[(type, name)] = found;
		}

		/// <summary>Copies the object tree with its components' public fields; references inside the tree point into the copy.</summary>
		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool loading = s_Loading;
			s_Loading = true;
			GameObject copy = CopyTree(source, map);
			s_Loading = loading;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform))
					foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
						field.SetValue(pair.Value, Remap(field.GetValue(from), map));
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (!s_Loading && copy.activeInHierarchy)
				Wake(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.m_Components)
				if (!(c is Transform))
					map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.m_Children)
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
