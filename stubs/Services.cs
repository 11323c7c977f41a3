// Stand-in for the Unity engine's input, prefs, camera, output and plain component classes: only
// the members the game's scripts call. Sound, the browser, sign-in and the activity indicator print
// a line each instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

public enum KeyCode { Escape = 27, A = 97, R = 114 }

public static class Input {
	public static Vector3 mousePosition;
	internal static bool down, up;
	internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

	// True only in the frame of the press or the release.
	public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
	public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

	internal static void Clear() { down = up = false; keys.Clear(); }
}

/// <summary>
/// Ints kept in a file, read back at the next start; the file's path is a setting (MARBLES_PREFS).
/// </summary>
public static class PlayerPrefs {
	public static string path = Environment.GetEnvironmentVariable("MARBLES_PREFS") ?? "playerprefs.txt";
	static Dictionary<string, int> ints;

	static Dictionary<string, int> Ints {
		get {
			if (ints == null) {
				ints = new Dictionary<string, int>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path)) {
						string[] pair = line.Split('\t');
						ints[pair[0]] = int.Parse(pair[1]);
					}
			}
			return ints;
		}
	}

	public static int GetInt(string key, int defaultValue = 0) {
		int value;
		return Ints.TryGetValue(key, out value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value) { Ints[key] = value; }
	public static void DeleteAll() { Ints.Clear(); }
	public static void Save() { File.WriteAllLines(path, Ints.Select(p => p.Key + "\t" + p.Value)); }
	internal static void Forget() { ints = null; }
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
}

// Sign-in stand-in: a local user that is always signed in.
public static class Social {
	public class LocalUser {
		public void Authenticate(Action<bool> callback) {
			Debug.Log("signed in as the local user");
			callback(true);
		}
	}

	public static readonly LocalUser localUser = new LocalUser();
	public static void ShowAchievementsUI() { Debug.Log("shows the achievements"); }
	public static void ShowLeaderboardUI() { Debug.Log("shows the leaderboards"); }
}

public static class Handheld {
	public static void StartActivityIndicator() { Debug.Log("activity indicator spins"); }
}

public static class Screen {
	public static int width = 1200, height = 1000;
}

// Orthographic, looking down z at its position.
public class Camera : Behaviour {
	public float orthographicSize = 5;

	public static Camera main {
		get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
	}

	float unit { get { return orthographicSize * 2 / Screen.height; } }

	public Vector3 ScreenToWorldPoint(Vector3 pixel) {
		Vector3 at = transform.position;
		return new Vector3(at.x + (pixel.x - Screen.width / 2f) * unit, at.y + (pixel.y - Screen.height / 2f) * unit, at.z + pixel.z);
	}

	public Vector3 WorldToScreenPoint(Vector3 world) {
		Vector3 at = transform.position;
		return new Vector3((world.x - at.x) / unit + Screen.width / 2f, (world.y - at.y) / unit + Screen.height / 2f, world.z - at.z);
	}
}

// Speaker stand-in: a shot prints its clip's name unless the source is muted.
public class AudioSource : Behaviour {
	public bool mute;

	public void PlayOneShot(AudioClip clip, float volume = 1) {
		if (!mute) Debug.Log("sound " + clip.name);
	}
}

public class AudioClip : Object { }
public class Texture2D : Object { }
public class Material : Object { public Vector2 mainTextureOffset; }
public class Sprite : Object { public Bounds bounds; }

public class Renderer : Component { public Material material = new Material(); }
public class SpriteRenderer : Renderer { public Sprite sprite; }

public class TextMesh : Component {
	public string text = "";
	public int fontSize;
}

public class ParticleSystem : Component {
	public bool isPlaying;
	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }
}

public struct Bounds {
	public Vector3 size;
	public Vector3 extents { get { return new Vector3(size.x / 2, size.y / 2, size.z / 2); } }
}

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspector : Attribute { }
}
