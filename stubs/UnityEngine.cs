// Stand-in for the Unity engine (UnityEngine, UnityEngine.Analytics, UnityEngine.Cloud.Analytics),
// which can't run here: objects, components and the player loop that the scripts call, with no
// renderer, physics or audio. What would reach the outside is printed through Player.print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Player.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object target) {
			(target as GameObject ?? ((Component)target).gameObject).keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Component {
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		/// <summary>Clones a GameObject tree; references inside the tree point to the copies.</summary>
		public static Object Instantiate(Object original) {
			var copies = new Dictionary<Object, Object>();
			// Only a GameObject can be cloned here, because a Component passed in throws
			// InvalidCastException; Unity instead clones that component's GameObject and returns
			// the copy of the component.
			GameObject copy = clone((GameObject)original, copies);
			copy.name += "(Clone)";
			foreach (Component c in copies.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(c);
						if (value is Object o && copies.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
						else if (value is Delegate) f.SetValue(c, null);
					}
			if (copy.activeInHierarchy) Player.activate(copy, true);
			return copy;
		}

		static GameObject clone(GameObject original, Dictionary<Object, Object> copies) {
			var copy = new GameObject(original.name);
			copy.active = original.activeSelf;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				// MemberwiseClone copies every field, private and non-serialized ones included;
				// Unity copies only serialized fields, and the rest keep the values their
				// initialisers give.
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is Behaviour b) b.awoken = b.started = false;
				copy.components.Add(k);
				copies[c] = k;
			}
			foreach (Transform child in original.transform.children)
				clone(child.gameObject, copies).transform.parent = copy.transform;
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep;

		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (activeInHierarchy != was) Player.activate(this, !was);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (activeInHierarchy) Player.wake(c);
			return c;
		}

		public void SendMessage(string methodName) {
			// A message that no component answers is dropped silently here; Unity's SendMessage
			// requires a receiver by default and logs an error when there is none.
			foreach (Component c in components.ToArray()) Player.send(c, methodName);
		}

		/// <summary>By name, or by a path "a/b" of names ending at the object; active objects only.</summary>
		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			return scene.FirstOrDefault(g => g.activeInHierarchy && matches(g.transform, names, names.Length - 1));
		}

		static bool matches(Transform t, string[] names, int i) {
			return t != null && t.name == names[i] && (i == 0 || matches(t.parent, names, i - 1));
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1), eulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		// No rotation or scale is applied between parent and child.
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }
		public void Rotate(float x, float y, float z) { eulerAngles += new Vector3(x, y, z); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		internal bool awoken, started;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Player.send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) {
			Player.timers.Add(new Player.Call { owner = this, name = methodName, at = Time.time + time });
		}

		public void CancelInvoke(string methodName) {
			Player.timers.RemoveAll(c => ReferenceEquals(c.owner, this) && c.name == methodName);
		}

		/// <summary>Runs the coroutine to its first yield now, then a step each frame.</summary>
		public void StartCoroutine(string methodName) {
			var routine = new Player.Call { owner = this, name = methodName, body = (IEnumerator)Player.send(this, methodName) };
			Player.routines.Add(routine);
			if (!routine.body.MoveNext()) Player.routines.Remove(routine);
		}

		public void StopCoroutine(string methodName) {
			Player.routines.RemoveAll(c => ReferenceEquals(c.owner, this) && c.name == methodName);
		}

		public void StopAllCoroutines() { Player.routines.RemoveAll(c => ReferenceEquals(c.owner, this)); }
	}

	/// <summary>
	/// The player loop. frame() runs one frame: Start, Update, OnDrawGizmos, due Invoke calls, a
	/// step of each coroutine, end-of-frame destroys, then a requested level load.
	/// </summary>
	public static class Player {
		internal class Call {
			public MonoBehaviour owner;
			public string name;
			public float at;
			public IEnumerator body;
		}

		public static readonly List<string> log = new List<string>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Call> timers = new List<Call>(), routines = new List<Call>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string levelToLoad;
		static AsyncOperation loading;

		public static void print(string line) {
			Console.WriteLine(line);
			log.Add(line);
		}

		/// <summary>What a level load builds under that name.</summary>
		public static void addScene(string sceneName, Action build) { scenes[sceneName] = build; }

		public static void frame() {
			// Coroutines started during this frame take their next step in the next one.
			Call[] stepping = routines.ToArray();
			foreach (Behaviour b in behaviours())
				if (!b.started && live(b)) {
					b.started = true;
					// The value send returns is dropped, so a Start written as an IEnumerator runs
					// none of its body; Unity runs such a Start as a coroutine.
					send(b, "Start");
				}
			foreach (Behaviour b in behaviours()) if (b.started && live(b)) send(b, "Update");
			// OnDrawGizmos is called every frame here, in a running player, whereas Unity calls it
			// only in the Editor.
			foreach (Behaviour b in behaviours()) if (live(b)) send(b, "OnDrawGizmos");
			foreach (Call c in timers.ToArray()) if (c.at <= Time.time && timers.Remove(c)) send(c.owner, c.name);
			// Whatever a coroutine yields is ignored, so WaitForSeconds or a nested coroutine
			// still waits exactly one frame; Unity waits for them.
			foreach (Call c in stepping) if (routines.Contains(c) && !c.body.MoveNext()) routines.Remove(c);
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				destroy(o);
			}
			if (levelToLoad != null) {
				string level = levelToLoad;
				levelToLoad = null;
				foreach (GameObject g in roots().Where(g => !g.keep)) destroy(g);
				if (scenes.ContainsKey(level)) scenes[level]();
				loading.isDone = true;
			}
			Time.time += Time.deltaTime;
			Input.key = KeyCode.None;
			Input.mouse = false;
		}

		/// <summary>A new start of the player: every object goes, persistent ones too.</summary>
		public static void reset() {
			foreach (GameObject g in roots()) destroy(g);
			destroyQueue.Clear();
			timers.Clear();
			routines.Clear();
			levelToLoad = null;
			log.Clear();
			Time.time = 0;
		}

		internal static AsyncOperation load(string level) {
			levelToLoad = level;
			return loading = new AsyncOperation();
		}

		static GameObject[] roots() { return GameObject.scene.Where(g => g.transform.parent == null).ToArray(); }

		static Behaviour[] behaviours() {
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToArray();
		}

		static bool live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Calls the named parameterless method, private or public, as Unity's messages do.</summary>
		internal static object send(Component c, string message) {
			for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			return null;
		}

		internal static void wake(Component c) {
			if (!(c is Behaviour b)) return;
			if (!b.awoken) {
				b.awoken = true;
				send(b, "Awake");
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) send(b, "OnEnable");
		}

		/// <summary>Awake and OnEnable, or OnDisable, through a tree whose activity changed.</summary>
		internal static void activate(GameObject g, bool isActive, bool isTop = true) {
			if (!isTop && !g.activeSelf) return;
			foreach (Component c in g.components.ToArray()) {
				if (isActive) wake(c);
				else if (c is MonoBehaviour m && m.awoken) {
					if (m.enabled) send(m, "OnDisable");
					m.StopAllCoroutines();
				}
			}
			foreach (Transform child in g.transform.children.ToArray()) activate(child.gameObject, isActive, false);
		}

		static void destroy(Object o) {
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g == null) {
				kill((Component)o, ((Component)o).gameObject.activeInHierarchy);
				((Component)o).gameObject.components.Remove((Component)o);
				return;
			}
			foreach (Transform child in g.transform.children.ToArray()) destroy(child.gameObject);
			bool wasActive = g.activeInHierarchy;
			foreach (Component c in g.components.ToArray()) kill(c, wasActive);
			g.destroyed = true;
			g.transform.parent = null;
			GameObject.scene.Remove(g);
		}

		static void kill(Component c, bool wasActive) {
			if (c is MonoBehaviour b && b.awoken) {
				if (wasActive && b.enabled) send(b, "OnDisable");
				send(b, "OnDestroy");
				timers.RemoveAll(t => ReferenceEquals(t.owner, b));
				b.StopAllCoroutines();
			}
			c.destroyed = true;
		}

		internal static void detach(GameObject g) {
			GameObject.scene.Remove(g);
			foreach (Transform child in g.transform.children) detach(child.gameObject);
		}
	}

	public class AsyncOperation {
		public bool isDone;
		public int priority;
	}

	public record struct Vector2(float x, float y);

	/// <summary>
	/// As a record struct, == compares the components exactly and ToString prints the record form;
	/// Unity's Vector3 == counts very close vectors as equal and prints "(x, y, z)".
	/// </summary>
	public record struct Vector3(float x, float y, float z) {
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public record struct Color(float r, float g, float b, float a) {
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public class BoxCollider : Component {
		public bool enabled = true;
		public Vector3 size, center;
	}

	public class MeshRenderer : Component {
		public bool enabled = true;
	}

	public class Texture2D : Object { }

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		/// <summary>Makes a built object the prefab at that path: it leaves the scene.</summary>
		public static void register(string path, GameObject prefab) {
			Player.detach(prefab);
			prefabs[path] = prefab;
		}

		/// <summary>A registered prefab, else the text of the file Resources/path.* beside the binaries.</summary>
		public static Object Load(string path) {
			if (prefabs.ContainsKey(path)) return prefabs[path];
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static bool isPlaying = true;
		static string dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player");

		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static void LoadLevel(string name) { LoadLevelAsync(name); }

		/// <summary>The level is loaded at the end of the frame.</summary>
		public static AsyncOperation LoadLevelAsync(string name) {
			Player.print("load level " + name);
			return Player.load(name);
		}

		public static void OpenURL(string url) { Player.print("open url " + url); }
	}

	/// <summary>Kept in a file in the persistent data folder.</summary>
	public static class PlayerPrefs {
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static string loadedFile;
		static Dictionary<string, string> prefs;

		// Read once per device folder, as Unity keeps them in memory; every set writes the file.
		static Dictionary<string, string> read() {
			if (loadedFile != file) {
				loadedFile = file;
				prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
			return prefs;
		}

		public static string GetString(string key, string defaultValue = "") {
			string value;
			return read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) {
			read()[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			// An int is read back from its string form, so GetInt also parses a value stored with
			// SetString; Unity keeps the types apart and gives the default for a key that was set
			// as a string.
			return int.TryParse(GetString(key), out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
	}

	public enum KeyCode { None, C, Space, Return, Escape }

	/// <summary>key and mouse hold what is pressed during the next frame.</summary>
	public static class Input {
		public static KeyCode key;
		public static bool mouse;
		/// <summary>
		/// Only keys count here; in Unity a mouse button press also makes anyKeyDown true.
		/// </summary>
		public static bool anyKeyDown { get { return key != KeyCode.None; } }
		public static bool GetKeyUp(KeyCode k) { return key == k && k != KeyCode.None; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts exactly 1/60 s, so Time.time grows by 1/60 each frame; Unity measures
		/// each frame's real duration.
		/// </summary>
		public static float deltaTime = 1 / 60f;
		public static float time;
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();
		/// <summary>
		/// NextDouble never gives 1, while Unity's Random.value can return 1.0 as well as 0.0.
		/// </summary>
		public static float value { get { return (float)generator.NextDouble(); } }
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public static class Gizmos {
		public static void DrawLine(Vector3 from, Vector3 to) { Player.print("gizmo line " + from + " " + to); }
	}

	public static class Debug {
		// Unity writes these to the player's log file, not the screen.
		public static void Log(object message) {
			File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + "\n");
		}
	}

	public class LocalUser {
		public bool authenticated;

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Player.print("signed in");
			callback(true);
		}
	}

	/// <summary>Sign-in and achievements: a local user; reported achievements are kept in memory.</summary>
	public static class Social {
		public static readonly LocalUser localUser = new LocalUser();
		static readonly SortedSet<string> reported = new SortedSet<string>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			reported.Add(achievementID);
			callback(true);
		}

		public static void ShowAchievementsUI() { Player.print("achievements: " + string.Join(", ", reported)); }
	}
}

// Only named by a using directive; a namespace needs a type to exist.
namespace UnityEngine.Analytics {
	internal static class Analytics { }
}

namespace UnityEngine.Cloud.Analytics {
	public static class UnityAnalytics {
		public static void StartSDK(string appId) { Player.print("analytics started"); }
	}
}
