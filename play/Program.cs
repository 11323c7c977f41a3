using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the host's part of Unity. Loads the "Loading" scene, which loads "Level", then
/// plays the commands typed one a line: tap NAME, cell C R, key NAME, wait S, show.
/// </summary>
public static class Program {
	// Enough frames after each command for moves, lines and the camera to settle.
	const int settleFrames = 150;

	public static void Main(string[] args) {
		Start(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
		// Closing the game writes the prefs, as quitting does.
		PlayerPrefs.Save();
	}

	public static void Start(int seed) {
		Engine.Reset();
		UnityEngine.Random.InitState(seed);
		Level.Register();
		Engine.LoadScene("Loading");
		Frames(settleFrames);
	}

	public static void Command(string line) {
		string[] words = line.Trim().Split(' ');
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0]) {
			case "tap":
				GameObject target = GameObject.Find(rest);
				if (target) Tap(target.transform.position);
				else Console.Error.WriteLine("nothing is named " + rest);
				break;
			case "cell":
				Tap(Board.abstractToCoord(int.Parse(words[1]), int.Parse(words[2])));
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				break;
			case "wait":
				Frames((int)(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.step));
				return;
			case "show":
				Show();
				return;
			default:
				if (line.Trim() != "") Console.Error.WriteLine("commands: tap NAME, cell C R, key NAME, wait S, show");
				return;
		}
		Frames(settleFrames);
	}

	public static void Frames(int count) {
		for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
	}

	static bool InView(Vector3 world) {
		Vector3 pixel = Camera.main.WorldToScreenPoint(world);
		return pixel.x >= 0 && pixel.y >= 0 && pixel.x <= Screen.width && pixel.y <= Screen.height;
	}

	// A press in one frame and the release in the next, at the point's place on the screen.
	public static void Tap(Vector3 world) {
		if (!InView(world)) {
			Console.Error.WriteLine("that is not in view");
			return;
		}
		Engine.Press(Camera.main.WorldToScreenPoint(world));
		Frames(1);
		Engine.Release();
	}

	static string Plain(string name) {
		int clone = name.IndexOf("(Clone)");
		return clone < 0 ? name : name.Substring(0, clone);
	}

	public static string Cell(int column, int row) {
		Collider2D ball = Physics2D.OverlapPointAll(Board.abstractToCoord(column, row)).FirstOrDefault(c => c.tag == "Ball");
		return ball ? Plain(ball.name).Replace(' ', '_') : ".";
	}

	static void Show() {
		for (int row = 0; row < 8; row++)
			Console.WriteLine(string.Join(" ", Enumerable.Range(0, 8).Select(column => Cell(column, row))));
		Transform next = GameObject.Find("Next Balls").transform;
		Console.WriteLine("next: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Ball>()
			.Where(b => b.transform.parent == next).Select(b => Plain(b.name).Replace(' ', '_'))));
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => InView(t.transform.position)))
			Console.WriteLine(Plain(text.name) + ": " + text.text.Replace("\n", " "));
	}
}
