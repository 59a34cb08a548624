/*
 * Stand-in for Unity 4's engine (namespace UnityEngine), which can't be had here. It keeps only the
 * members that the game's scripts and the host call: game objects with a transform, tags, the
 * active hierarchy and their components; script methods found by name and called as Unity calls
 * them (Awake, Start, Update, LateUpdate, OnGUI, OnDestroy, SendMessage); Instantiate, Destroy and
 * level loading through the host; Resources, Time, Input, Screen and PlayerPrefs; sounds, music,
 * vibration and logs printed one line each; an orthographic Camera; trigger contacts between
 * Colliders. Engine is the stand-in-only entry that runs one frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { Android }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { S, UpArrow, DownArrow, RightArrow, LeftArrow }

	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class ExecuteInEditMode : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public void Set(float newX, float newY) { x = newX; y = newY; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }
		public void Normalize()
		{
			float m = (float)Math.Sqrt(x * x + y * y + z * z);
			if (m > 1e-5f) { x /= m; y /= m; z /= m; } else { x = y = z = 0; }
		}
		public override string ToString() { return string.Format("({0:0.#}, {1:0.#}, {2:0.#})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis.Normalize();
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public void Set(float newX, float newY, float newWidth, float newHeight) { x = newX; y = newY; width = newWidth; height = newHeight; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode(); }
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Lerp(float from, float to, float t) { t = Math.Clamp(t, 0f, 1f); return from + (to - from) * t; }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 1, and Engine.Reset reseeds it, so every run draws the same numbers; Unity
		/// seeds its generator differently on each start.
		/// </summary>
		internal static System.Random rng = new System.Random(1);
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		internal static float frameLength;
		public static float timeScale = 1f;
		public static float deltaTime { get { return frameLength * timeScale; } }
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static bool multiTouchEnabled;
		public static int touchCount { get { return Engine.touches.Count; } }
		public static Touch[] touches { get { return Engine.touches.ToArray(); } }
		/// <summary>
		/// True only for button 0, and only in the frame after the host's lift command; Unity reads
		/// the real mouse.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
		/// <summary>
		/// Always false here, so no key is ever reported down, unlike Unity, which reads the
		/// keyboard.
		/// </summary>
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
		public static bool fullScreen;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Application
	{
		/// <summary>
		/// Always Android here, unlike Unity, which gives the platform the game runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath
		{
			get
			{
				// Reading dataPath creates device/app/Data under the working folder, plus a
				// device/Documents beside app; Unity's dataPath creates nothing.
				string path = Path.Combine(Directory.GetCurrentDirectory(), "device", "app", "Data");
				Directory.CreateDirectory(path);
				Directory.CreateDirectory(path + "/../../Documents");
				return path;
			}
		}
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
	}

	/// <summary>Ints kept in PlayerPrefs.txt in the working folder, written on every set.</summary>
	public static class PlayerPrefs
	{
		public const string File = "PlayerPrefs.txt";
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File))
						{
							int eq = line.LastIndexOf('=');
							if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
						}
				}
				return values;
			}
		}
		internal static void Forget() { values = null; }
		public static int GetInt(string key, int defaultValue) { int v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			System.IO.File.WriteAllLines(File, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class Resources
	{
		/// <summary>A TextAsset from Resources/PATH.csv beside the program, else the prefab registered for PATH.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".csv");
			if (System.IO.File.Exists(file)) return new TextAsset { text = System.IO.File.ReadAllText(file) };
			GameObject prefab;
			return Engine.prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log " + message); }
		public static void LogWarning(object message) { Console.WriteLine("warning " + message); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("vibrate"); }
	}

	/// <summary>Draws nothing; it keeps the last texture rectangle it was given.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static Rect drawnPosition, drawnTexCoords;
		public static void DrawTexture(Rect position, Texture image) { drawnPosition = position; drawnTexCoords = new Rect(0, 0, 1, 1); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
			drawnPosition = position;
			drawnTexCoords = texCoords;
		}
	}

	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>As in Unity, a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = Engine.Clone((GameObject)original, null);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}
		public static void Destroy(Object obj) { Engine.toDestroy.Add(obj.Owner()); }
		public static void DestroyImmediate(Object obj) { Engine.Kill(obj.Owner()); }
		public static void DontDestroyOnLoad(Object obj) { obj.Owner().kept = true; }
		GameObject Owner() { return this as GameObject ?? ((Component)this).gameObject; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, kept, asset;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		/// <summary>Unity 4's active: the object's own flag.</summary>
		public bool active { get { return self; } set { self = value; } }
		public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActiveRecursively(bool state)
		{
			self = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) { T t = c as T; if (t != null) return t; }
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Awaken(c);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					received |= Engine.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("error SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Any tag string works, and an unknown tag gives an empty array, unlike Unity, which
			// throws for a tag that is not defined.
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field: moving a parent does not move its children, unlike Unity, where a child's
		/// position follows its parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
	}

	public class MonoBehaviour : Component { }
	public class Collider : Component { public float radius = 8f; }
	public class Rigidbody : Component { }
	public class TextAsset : Object { public string text; }
	public class Texture : Object { }
	public class Texture2D : Texture { public static readonly Texture2D whiteTexture = new Texture2D(); }

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public float volume = 1f;
		public AudioClip clip;
		public void PlayOneShot(AudioClip sound) { Console.WriteLine("sound " + sound.name); }
		public void Play() { Console.WriteLine("music play " + (clip != null ? clip.name : name)); }
		public void Pause() { Console.WriteLine("music pause " + (clip != null ? clip.name : name)); }
	}

	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;
		public static Camera main { get { return Engine.Active<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }

		/// <summary>Orthographic projection through the camera's rect: pixels from the bottom left.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float pixelW = rect.width * Screen.width, pixelH = rect.height * Screen.height;
			float halfH = orthographicSize, halfW = orthographicSize * pixelW / pixelH;
			Vector3 c = transform.position;
			return new Vector3(rect.x * Screen.width + (p.x - c.x + halfW) / (2 * halfW) * pixelW,
				rect.y * Screen.height + (p.y - c.y + halfH) / (2 * halfH) * pixelH, p.z - c.z);
		}
	}

	/// <summary>
	/// Stand-in only: the scene, the prefabs, the touches and one frame of the engine's loop. The host
	/// sets LevelBuilder, registers prefabs and moves the touches.
	/// </summary>
	public static class Engine
	{
		public static Action<int> LevelBuilder;
		public static int level = -1;
		public static readonly List<Touch> touches = new List<Touch>();
		public static bool mouseUp;
		internal static int pendingLevel = -1;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<GameObject> toDestroy = new List<GameObject>();
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<Component> sleeping;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>Builds objects as a scene holds them: Awake runs once all of them are set up.</summary>
		public static void Build(Action build) { Deferred(() => { build(); return 0; }); }

		/// <summary>Holds back Awake for the components made by make until it returns; nested, they join the outer wait.</summary>
		static T Deferred<T>(Func<T> make)
		{
			List<Component> outer = sleeping;
			sleeping = new List<Component>();
			T made;
			try { made = make(); }
			finally
			{
				List<Component> wake = sleeping;
				sleeping = outer;
				foreach (Component c in wake) if (!c.destroyed) Awaken(c);
			}
			return made;
		}

		/// <summary>Takes an object out of the scene as the prefab loaded from path; it never wakes.</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			foreach (GameObject go in Tree(prefab))
			{
				objects.Remove(go);
				go.asset = true;
			}
			prefabs[path] = prefab;
		}

		/// <summary>Destroys every object, kept ones too, forgets PlayerPrefs' cache and resets time and input.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Kill(go);
			toDestroy.Clear();
			contacts.Clear();
			touches.Clear();
			mouseUp = false;
			pendingLevel = -1;
			level = -1;
			Time.timeScale = 1f;
			Screen.SetResolution(960, 640, false);
			PlayerPrefs.Forget();
			Random.rng = new System.Random(1);
		}

		internal static void Awaken(Component c)
		{
			if (c.gameObject.asset) return;
			if (sleeping != null) sleeping.Add(c); else Call(c, "Awake", null);
		}

		internal static T[] Active<T>() where T : Component
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray())
				foreach (GameObject go in Tree(child.gameObject)) yield return go;
		}

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			return Deferred(() => Copy(original, parent, original.name + "(Clone)"));
		}

		static GameObject Copy(GameObject original, Transform parent, string name)
		{
			GameObject go = new GameObject(name) { tag = original.tag, self = original.self };
			go.transform.parent = parent;
			go.transform.position = original.transform.position;
			go.transform.localScale = original.transform.localScale;
			go.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				// Only public fields are copied, as they stand, so a field pointing into the
				// prefab still points at the prefab. Unity's Instantiate also copies serialized
				// private fields and points such references at the new copy.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (!f.IsInitOnly && f.DeclaringType != typeof(Component)) f.SetValue(n, f.GetValue(c));
				go.components.Add(n);
				sleeping.Add(n);
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, go.transform, child.gameObject.name);
			return go;
		}

		internal static void Kill(GameObject root)
		{
			if (root.destroyed) return;
			foreach (GameObject go in Tree(root).ToArray())
			{
				if (go.destroyed) continue;
				foreach (Component c in go.components.ToArray()) Call(c, "OnDestroy", null);
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.destroyed = true;
				objects.Remove(go);
			}
			root.transform.parent = null;
		}

		static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a script method by name, passing value where it takes one; an exception is printed.</summary>
		internal static bool Call(Component c, string name, object value)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null || c.destroyed) return false;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e)
			{
				Console.WriteLine("exception in " + c.GetType().Name + "." + name + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			return true;
		}

		static void Each(string name)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (go.activeInHierarchy && !c.destroyed && c.started) Call(c, name, null);
		}

		/// <summary>Runs Start for every active component that has not started yet.</summary>
		public static void StartPending()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (!c.started && go.activeInHierarchy && !c.destroyed)
					{
						c.started = true;
						Call(c, "Start", null);
					}
		}

		/// <summary>One frame of the given length: Start, FixedUpdate and triggers, Update, LateUpdate, OnGUI, then destroys and level loads.</summary>
		public static void Frame(float seconds)
		{
			Time.frameLength = seconds;
			StartPending();
			// FixedUpdate runs once per frame with that frame's deltaTime, unlike Unity, which
			// runs it on a fixed timestep, as often per frame as time has passed.
			Each("FixedUpdate");
			Triggers();
			Each("Update");
			Each("LateUpdate");
			Each("OnGUI");
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = new Vector2(0, 0);
				touches[i] = t;
			}
			mouseUp = false;
			while (toDestroy.Count > 0)
			{
				GameObject[] dying = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (GameObject go in dying) Kill(go);
			}
			if (pendingLevel >= 0)
			{
				level = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject go in objects.ToArray()) if (!go.kept && go.transform.parent == null) Kill(go);
				contacts.Clear();
				Console.WriteLine("level " + level);
				Build(() => LevelBuilder(level));
			}
		}

		/// <summary>Two colliders that start to overlap, one with a Rigidbody, send OnTriggerEnter to both.</summary>
		static void Triggers()
		{
			Collider[] cs = Active<Collider>();
			contacts.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
			for (int i = 0; i < cs.Length; i++)
				for (int j = i + 1; j < cs.Length; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
					float dx = a.transform.position.x - b.transform.position.x, dy = a.transform.position.y - b.transform.position.y;
					// Overlap is tested as circles of each radius in x and y, and no trigger flag
					// is needed. Unity sends OnTriggerEnter only when one of the colliders is a
					// trigger.
					bool touching = dx * dx + dy * dy < (a.radius + b.radius) * (a.radius + b.radius);
					var key = a.id < b.id ? (a, b) : (b, a);
					if (touching == contacts.Contains(key)) continue;
					string message = touching ? "OnTriggerEnter" : "OnTriggerExit";
					if (touching) contacts.Add(key); else contacts.Remove(key);
					a.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
					b.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
				}
		}
	}
}
