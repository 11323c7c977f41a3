// Stand-in for the Unity engine's objects, components and frame loop: only what the game's scripts
// call, plus Engine, the host's side that a start uses to build scenes and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	string objectName;
	internal bool destroyed;

	public virtual string name { get { return objectName; } set { objectName = value; } }

	static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
	public static implicit operator bool(Object o) { return !Dead(o); }
	public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : ReferenceEquals(a, b); }
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public override bool Equals(object o) { return o is Object && this == (Object)o; }
	public override int GetHashCode() { return base.GetHashCode(); }

	// Takes effect at the end of the frame.
	public static void Destroy(Object o) {
		if (o) Engine.doomed.Add(o);
	}

	// Every live component of type T in the scene.
	public static T[] FindObjectsOfType<T>() where T : Component {
		return Engine.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		// Only a GameObject can be copied here; a component passed in fails the cast, whereas
		// Unity's Instantiate also accepts a component, clones its object and returns the copied
		// component.
		GameObject copy = Engine.Copy((GameObject)original);
		copy.name = original.name + "(Clone)";
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		Engine.Awaken(copy);
		return copy;
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	internal readonly List<Component> components = new List<Component>();
	internal readonly bool prefab;
	public Transform transform { get; private set; }
	public GameObject gameObject { get { return this; } }

	public GameObject(string name) : this(name, false) { }

	internal GameObject(string name, bool prefab) {
		this.name = name;
		this.prefab = prefab;
		transform = (Transform)Attach(new Transform());
		if (!prefab) Engine.objects.Add(this);
	}

	internal Component Attach(Component c) {
		c.go = this;
		components.Add(c);
		return c;
	}

	// Awake runs at once, but for a scene being built only once the whole scene stands.
	public T AddComponent<T>() where T : Component, new() {
		T c = (T)Attach(new T());
		if (!prefab) Engine.Added(c as MonoBehaviour);
		return c;
	}

	public T GetComponent<T>() where T : Component {
		return components.OfType<T>().FirstOrDefault();
	}

	public T GetComponentInChildren<T>() where T : Component {
		T own = GetComponent<T>();
		if (own) return own;
		foreach (Transform child in transform.children) {
			T found = child.gameObject.GetComponentInChildren<T>();
			if (found) return found;
		}
		return null;
	}

	// Live scene objects only, never prefabs.
	public static GameObject Find(string name) {
		// Matches the whole name only; Unity also takes a path with slashes to find a child
		// through its parents' names.
		return Engine.Live().FirstOrDefault(g => g.name == name);
	}
}

public class Component : Object {
	internal GameObject go;
	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public string tag { get { return go.tag; } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
	public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;

	// Runs to the first yield now; the rest runs in later frames, while this object lives.
	public Coroutine StartCoroutine(IEnumerator routine) {
		Engine.Resume(new Engine.Routine { owner = this, body = routine });
		return new Coroutine();
	}
}

public class Coroutine { }

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class AsyncOperation {
	public bool isDone;
}

// Moves only; a parent's rotation and scale do not carry over to its children.
public class Transform : Component {
	public Vector3 localPosition;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Quaternion rotation = Quaternion.identity;
	internal readonly List<Transform> children = new List<Transform>();
	Transform parentTransform;

	public Vector3 position {
		get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
		set { localPosition = parentTransform ? value - parentTransform.position : value; }
	}

	// Keeps the world position, as Unity does.
	public Transform parent {
		get { return parentTransform; }
		set {
			Vector3 world = position;
			if (parentTransform) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value) value.children.Add(this);
			position = world;
		}
	}

	internal Vector3 lossyScale {
		get {
			Vector3 s = parentTransform ? parentTransform.lossyScale : new Vector3(1, 1, 1);
			return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
		}
	}
}

public static class Time {
	public static float time { get; internal set; }
	internal static int frameCount;
}

public static class Application {
	public static AsyncOperation LoadLevelAsync(string name) {
		if (!Engine.scenes.ContainsKey(name)) {
			Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return null;
		}
		Engine.loading = name;
		return Engine.loadOperation = new AsyncOperation();
	}

	public static void Quit() {
		Engine.quit = true;
	}

	// Browser stand-in.
	public static void OpenURL(string url) {
		Debug.Log("browser opens " + url);
	}
}

/// <summary>
/// The host's part: scenes registered under names (the build settings), prefabs, input and frames.
/// </summary>
public static class Engine {
	public const float step = 0.02f;
	public static bool quit;
	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<Object> doomed = new List<Object>();
	internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	internal static string loading;
	internal static AsyncOperation loadOperation;
	static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
	static List<MonoBehaviour> toAwake;
	static readonly List<Routine> routines = new List<Routine>();
	static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

	internal class Routine {
		public MonoBehaviour owner;
		public IEnumerator body;
		public object wait;
		public float since;
		public int frame;
	}

	public static void Reset() {
		foreach (GameObject g in objects) Kill(g);
		objects.Clear(); doomed.Clear(); scenes.Clear(); unstarted.Clear(); routines.Clear();
		loading = null; quit = false; toAwake = null;
		Time.time = 0; Time.frameCount = 0;
		Input.Clear();
		PlayerPrefs.Forget();
	}

	public static void RegisterScene(string name, Action build) { scenes[name] = build; }

	// An object outside the scene: never found, started or updated; Instantiate copies it in.
	public static GameObject Prefab(string name) { return new GameObject(name, true); }

	// Replaces every scene object with the scene's own; their Awakes run once all stand.
	public static void LoadScene(string name) {
		foreach (GameObject g in objects.ToArray()) Kill(g);
		toAwake = new List<MonoBehaviour>();
		scenes[name]();
		List<MonoBehaviour> built = toAwake;
		toAwake = null;
		foreach (MonoBehaviour mb in built) if (mb) Send(mb, "Awake");
	}

	internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed); }

	internal static void Added(MonoBehaviour mb) {
		if (mb == null) return;
		unstarted.Add(mb);
		if (toAwake != null) toAwake.Add(mb);
		else Send(mb, "Awake");
	}

	internal static void Awaken(GameObject g) {
		foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Added(mb);
		foreach (Transform child in g.transform.children.ToArray()) Awaken(child.gameObject);
	}

	// Copies an object with its children and components, and the components' public fields.
	internal static GameObject Copy(GameObject original) {
		GameObject copy = new GameObject(original.name);
		copy.tag = original.tag;
		copy.transform.localPosition = original.transform.localPosition;
		copy.transform.localScale = original.transform.localScale;
		copy.transform.rotation = original.transform.rotation;
		foreach (Component c in original.components) {
			if (c is Transform) continue;
			Component made = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
			// Public fields are copied as they are, so a field pointing into the original's own
			// hierarchy still points at the original; Unity's Instantiate remaps such references
			// to the copy and also copies private serialized fields.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				f.SetValue(made, f.GetValue(c));
		}
		foreach (Transform child in original.transform.children) {
			GameObject childCopy = Copy(child.gameObject);
			childCopy.transform.parent = copy.transform;
			childCopy.transform.localPosition = child.localPosition;
		}
		return copy;
	}

	public static void Press(Vector3 pixel) { Input.mousePosition = pixel; Input.down = true; }
	public static void Release() { Input.up = true; }
	public static void PressKey(KeyCode key) { Input.keys.Add(key); }

	// One frame: Starts, FixedUpdate, Update, due coroutines, then what was destroyed goes.
	public static void Frame() {
		while (unstarted.Count > 0) {
			MonoBehaviour[] batch = unstarted.ToArray();
			unstarted.Clear();
			foreach (MonoBehaviour mb in batch) {
				if (!mb) continue;
				mb.started = true;
				IEnumerator body = Send(mb, "Start") as IEnumerator;
				if (body != null) mb.StartCoroutine(body);
			}
		}
		// FixedUpdate runs exactly once each frame, and both messages go to every started
		// behaviour even when its enabled is false, whereas Unity skips disabled behaviours and
		// runs FixedUpdate on its own timestep.
		foreach (string message in new[] { "FixedUpdate", "Update" })
			foreach (MonoBehaviour mb in Behaviours())
				if (mb && mb.started) Send(mb, message);
		foreach (Routine r in routines.ToArray()) {
			if (!r.owner) { routines.Remove(r); continue; }
			if (Due(r)) { routines.Remove(r); Resume(r); }
		}
		foreach (Object o in doomed.ToArray()) Kill(o);
		doomed.Clear();
		objects.RemoveAll(g => g.destroyed);
		if (loading != null) {
			string name = loading;
			loading = null;
			LoadScene(name);
			loadOperation.isDone = true;
		}
		Input.Clear();
		Time.frameCount++;
		// Time advances by a fixed 0.02 seconds each frame, so after 150 frames it reads 3
		// seconds, where Unity's Time.time follows the real clock.
		Time.time = Time.frameCount * step;
		if (quit) PlayerPrefs.Save();
	}

	static MonoBehaviour[] Behaviours() {
		return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
	}

	static bool Due(Routine r) {
		if (r.frame == Time.frameCount) return false;
		if (r.wait is WaitForSeconds) return Time.time >= r.since + ((WaitForSeconds)r.wait).seconds;
		if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
		return true;
	}

	internal static void Resume(Routine r) {
		bool more;
		try { more = r.body.MoveNext(); }
		catch (Exception e) { Report(e); return; }
		if (!more) return;
		r.wait = r.body.Current;
		r.since = Time.time;
		r.frame = Time.frameCount;
		routines.Add(r);
	}

	static void Kill(Object o) {
		o.destroyed = true;
		GameObject g = o as GameObject;
		if (g == null) return;
		foreach (Component c in g.components) c.destroyed = true;
		foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
		g.transform.parent = null;
	}

	// Calls a message method by name, public or private; an exception is reported and the frame
	// goes on, as in Unity.
	static object Send(MonoBehaviour mb, string message) {
		Type type = mb.GetType();
		MethodInfo method;
		if (!messages.TryGetValue((type, message), out method)) {
			method = type.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			messages[(type, message)] = method;
		}
		if (method == null) return null;
		try { return method.Invoke(mb, null); }
		catch (TargetInvocationException e) { Report(e.InnerException); return null; }
	}

	static void Report(Exception e) {
		// Only the exception's type and message reach standard output; Unity's console shows it as
		// an error with its stack trace.
		Debug.Log(e.GetType().Name + ": " + e.Message);
	}
}
}
