using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started the README's way with a prefs file of its own, played through typed commands.
/// </summary>
public sealed class Game : IDisposable {
	readonly string prefs = Path.GetTempFileName();
	public readonly string started;

	public Game(int seed = 1) {
		PlayerPrefs.path = prefs;
		started = Output(() => Program.Start(seed));
	}

	public void Dispose() { File.Delete(prefs); }

	static string Output(Action run) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { run(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	// Runs the commands and returns what was printed.
	public string Play(params string[] commands) {
		return Output(() => { foreach (string command in commands) Program.Command(command); });
	}

	/// <summary>
	/// Lays the board anew with the scene's own prefabs, a string a row from the top, a character a
	/// cell: '.' free, 0 to 5 a simple ball of that colour, M the first multi ball, B bomb,
	/// V ventilator, C clepsidra.
	/// </summary>
	public string Lay(params string[] rows) {
		foreach (Collider2D old in Physics2D.OverlapAreaAll(Board.topLeftCorner, Board.bottomRightCorner).Where(c => c.tag == "Ball")) {
			old.enabled = false;
			UnityEngine.Object.Destroy(old.gameObject);
		}
		Spawner spawner = Spawner.spawnerParent;
		for (int row = 0; row < rows.Length; row++)
			for (int column = 0; column < rows[row].Length; column++) {
				char kind = rows[row][column];
				if (kind == '.') continue;
				GameObject prefab = kind == 'M' ? spawner.multiBalls[0] : kind == 'B' ? spawner.powerBalls[0]
					: kind == 'V' ? spawner.powerBalls[1] : kind == 'C' ? spawner.powerBalls[2] : spawner.simpleBalls[kind - '0'];
				GameObject ball = (GameObject)UnityEngine.Object.Instantiate(prefab, Board.abstractToCoord(column, row), Quaternion.identity);
				ball.transform.parent = spawner.transform;
			}
		return Play("wait 1");
	}

	public string Cell(int column, int row) { return Program.Cell(column, row); }

	public int Balls { get { return Enumerable.Range(0, 64).Count(i => Cell(i % 8, i / 8) != "."); } }

	public static string[] Next() {
		Transform next = GameObject.Find("Next Balls").transform;
		return UnityEngine.Object.FindObjectsOfType<Ball>().Where(b => b.transform.parent == next).Select(b => b.name).ToArray();
	}

	public static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	public static Vector3 Place(string name) { return GameObject.Find(name).transform.position; }

	// Where the restart button stands while the game over panel shows.
	public static readonly Vector3 restartPlace = new Vector3(Menu.playPos.x, Menu.playPos.y - 2, -11);

	public static bool Near(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }

	// A full board with no line of 5: the colour changes along every row, column and diagonal.
	public static string[] Full(int balls) {
		return Enumerable.Range(0, 8).Select(row => new string(Enumerable.Range(0, 8)
			.Select(column => row * 8 + column < balls ? (char)('0' + (column + 2 * row) % 4) : '.').ToArray())).ToArray();
	}
}
