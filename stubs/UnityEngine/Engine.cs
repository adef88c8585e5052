// Stand-in for the Unity engine's core: objects and components, scenes, the frame loop and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		public static void Destroy(Object obj, float t = 0f) {
			// Only a GameObject is destroyed here; a component passed in casts to null and is
			// simply dropped when its time comes, where Unity would remove that component.
			Engine.destroys.Add((obj as GameObject, Time.time + t));
		}

		public override string ToString() {
			return name;
		}
	}

	public class GameObject : Object {
		public Transform transform = new Transform();
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool destroyed;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		// Awake and OnEnable run at once on an active object
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeSelf && c is MonoBehaviour b) {
				b.awoken = true;
				Engine.Call(b, "Awake");
				Engine.Call(b, "OnEnable");
			}
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value) {
			bool was = activeSelf;
			activeSelf = value;
			if (value && !was)
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
					if (!b.awoken) { b.awoken = true; Engine.Call(b, "Awake"); }
					Engine.Call(b, "OnEnable");
				}
		}
	}

	public class Transform {
		public Vector3 position;
		public Quaternion rotation;
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// Changing this calls no OnEnable or OnDisable as Unity would; here it only decides
		/// whether Start, Update and OnGUI run, and SetActive(false) likewise calls no OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine_Auto(IEnumerator routine) {
			Engine.Step(new Engine.Coroutine { owner = this, routine = routine });
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute {}

	public static class Time {
		/// <summary>
		/// Every frame advances game time by exactly this step, where Unity's deltaTime follows
		/// real frame time.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public static class Debug {
		public static void Log(object message) {
			Engine.log.Add(message + "");
		}

		public static void LogError(object message) {
			Engine.log.Add("ERROR: " + message);
		}
	}

	public static class Application {
		internal static string pendingLevel;

		// The scene is built at the end of the frame; an unknown name changes nothing
		public static void LoadLevel(string name) {
			if (name != null && Engine.scenes.ContainsKey(name))
				pendingLevel = name;
			else
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static void Quit() {
			Engine.quit = true;
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory and Engine.Reset clears them, whereas Unity's PlayerPrefs
		/// keep them between runs.
		/// </summary>
		internal static Dictionary<string, string> values = new Dictionary<string, string>();

		public static string GetString(string key) {
			string value;
			return values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}
	}

	public static class Random {
		internal static System.Random generator = new System.Random();

		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public static class Resources {
		// the host registers blank textures under folders, and prefabs as builders
		public static Dictionary<string, Object[]> folders = new Dictionary<string, Object[]>();
		public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		public static Object[] LoadAll(string path) {
			Object[] found;
			return folders.TryGetValue(path, out found) ? found : new Object[0];
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static bool lockCursor;
	}

	public static class QualitySettings {
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 5;

		public static int GetQualityLevel() {
			return level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
			level = index;
		}
	}

	public enum KeyCode { Escape, M, BackQuote }

	public static class Input {
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key);
		}

		public static bool GetKey(KeyCode key) {
			// True only on the frame after the key was pressed, like GetKeyDown, while Unity's
			// GetKey stays true for as long as the key is held.
			return down.Contains(key);
		}
	}

	/// <summary>
	/// The loop the host drives: scenes by name, frames of fixed game time, messages by name.
	/// </summary>
	public static class Engine {
		public class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float resumeAt;
			public int stepped;
		}

		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> log = new List<string>();
		public static string loadedLevel;
		public static int frame;
		public static bool quit;
		internal static List<(GameObject obj, float at)> destroys = new List<(GameObject, float)>();
		static List<Coroutine> coroutines = new List<Coroutine>();

		public static void Reset() {
			objects.Clear(); log.Clear(); destroys.Clear(); coroutines.Clear(); scenes.Clear();
			PlayerPrefs.values.Clear(); Resources.folders.Clear(); Resources.prefabs.Clear();
			Input.pressed.Clear(); Input.down.Clear(); GUI.Input(null, null, null);
			Time.time = 0; frame = 0; quit = false; loadedLevel = null; Application.pendingLevel = null;
			AudioListener.volume = 1;
			QualitySettings.SetQualityLevel(5, false);
		}

		// Destroys the scene's objects and builds the named one
		public static void Load(string name) {
			foreach (GameObject go in objects)
				go.destroyed = true;
			objects.Clear();
			loadedLevel = name;
			scenes[name]();
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			return objects.ToList().Where(go => go.activeSelf && !go.destroyed)
				.SelectMany(go => go.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled);
		}

		public static void Frame() {
			frame++;
			Time.time += Time.deltaTime;
			Input.down = Input.pressed;
			Input.pressed = new HashSet<KeyCode>();
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList()) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
				Call(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (c.stepped < frame && Time.time >= c.resumeAt) {
					coroutines.Remove(c);
					Step(c);
				}
			GUI.Pass(Behaviours());
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) {
				destroys.Remove(d);
				if (d.obj != null) { d.obj.destroyed = true; objects.Remove(d.obj); }
			}
			if (Application.pendingLevel != null) {
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				Load(level);
			}
			PhotonNetwork.Pump();
		}

		// Runs a coroutine to its next yield; it ends with its object
		internal static void Step(Coroutine c) {
			if (c.owner.gameObject.destroyed || !c.routine.MoveNext())
				return;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait != null ? Time.time + wait.seconds : 0;
			c.stepped = frame;
			coroutines.Add(c);
		}

		// Messages to every behaviour of the loaded scene
		public static void Broadcast(string methodName, params object[] args) {
			foreach (MonoBehaviour b in objects.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
				Call(b, methodName, args);
		}

		// A method without parameters is called without the arguments; an IEnumerator is started
		internal static void Call(MonoBehaviour b, string methodName, params object[] args) {
			MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m != null)
				Call(b, m, args);
		}

		internal static void Call(MonoBehaviour b, MethodInfo m, object[] args) {
			IEnumerator routine = m.Invoke(b, m.GetParameters().Length == 0 ? null : args) as IEnumerator;
			if (routine != null)
				b.StartCoroutine_Auto(routine);
		}
	}
}
