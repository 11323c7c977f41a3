/*
 * Registers builders for two scenes with Engine: "Loading" is one object carrying Loading, and
 * "Level" is made by Build, which first creates prefabs outside the scene and then places each
 * scene object at fixed coordinates, wiring prefabs and other objects into the scripts' public
 * fields. Every helper goes through Make, which parents an object before setting its position, so
 * coordinates given with a parent are offsets from it. Fields may be set after AddComponent
 * because Engine.LoadScene holds back each scene script's Awake until Build has returned.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the part of the scene files: builds the "Loading" and "Level" scenes and their prefabs in
/// code, with every object the scripts find by name. Nothing is drawn; sprites and effects are blank.
/// </summary>
public static class Level {
	public static void Register() {
		Engine.RegisterScene("Loading", () => new GameObject("Loading").AddComponent<Loading>());
		Engine.RegisterScene("Level", Build);
	}

	/// <summary>
	/// The parent setter keeps the world position, so the local position must be set after
	/// parenting to count from the parent; for example Easy, at (-3, 2) on the Difficulty Menu at
	/// (100, 100, 100), stands at (97, 102, 100).
	/// </summary>
	static GameObject Make(string name, float x, float y, float z = 0, GameObject parent = null) {
		GameObject made = new GameObject(name);
		if (parent) made.transform.parent = parent.transform;
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	static GameObject Button(string name, float x, float y, GameObject parent = null) {
		GameObject button = Make(name, x, y, 0, parent);
		button.tag = "Button";
		// Physics2D scales this by the object's scale, which stays 1 here, so each button covers
		// 2.4 by 1.2 world units around its position.
		button.AddComponent<BoxCollider2D>().size = new Vector2(2.4f, 1.2f);
		return button;
	}

	static void Text(string name, float x, float y, GameObject parent = null) {
		Make(name, x, y, 0, parent).AddComponent<TextMesh>();
	}

	static GameObject Panel(string name) {
		// From the camera as Build places it, the view reaches 9.6 units sideways and 8 up or down
		// from (0, 0), so a panel at (100, 100) is out of view and Program refuses to tap it.
		GameObject panel = Make(name, 100, 100, 100);
		panel.AddComponent<Mover>();
		return panel;
	}

	static GameObject Blank(string name) {
		// A prefab is never found, updated or awakened; its components, like this SpriteRenderer,
		// act only in the copies Instantiate makes.
		GameObject blank = Engine.Prefab(name);
		blank.AddComponent<SpriteRenderer>();
		return blank;
	}

	/// <summary>
	/// One prefab per name, each given the same three shared prefabs; Instantiate copies public
	/// fields, so every clone keeps these references.
	/// </summary>
	static GameObject[] Balls(GameObject risingText, GameObject explosion, GameObject wind, params string[] names) {
		return names.Select(name => {
			GameObject ball = Blank(name);
			ball.tag = "Ball";
			ball.AddComponent<CircleCollider2D>();
			Ball control = ball.AddComponent<Ball>();
			control.risingText = risingText;
			control.explosion = explosion;
			control.wind = wind;
			return ball;
		}).ToArray();
	}

	/// <summary>
	/// T must have public fields named muteSprite and unmuteSprite: GetField gives null for a
	/// missing one and the SetValue call on it throws. The icon is a child at the button's own
	/// place, (-3.5, y).
	/// </summary>
	static void Toggle<T>(string name, float y) where T : Component, new() {
		GameObject icon = Make(name + " Icon", 0, 0, 0, Button(name, -3.5f, y));
		icon.AddComponent<SpriteRenderer>();
		T toggle = icon.AddComponent<T>();
		foreach (string state in new[] { "muteSprite", "unmuteSprite" })
			typeof(T).GetField(state).SetValue(toggle, new Sprite { name = name + " " + state });
	}

	static void Build() {
		// Prefabs: a simple ball is its colour word and a word of its own; a multi ball its colours;
		// a power ball its power word and every colour word, so it joins a line of any colour.
		GameObject risingText = Engine.Prefab("Rising Text");
		risingText.AddComponent<TextMesh>().fontSize = 60;
		risingText.AddComponent<AddedScore>();
		GameObject explosion = Blank("Explosion"), wind = Blank("Wind");
		string colours = "alba neagra rosie portocalie ablastra verde";
		GameObject glow = Blank("Selected Glow");
		glow.AddComponent<ContinuouslySpin>();

		GameObject camera = Make("Main Camera", 0, 0, -20);
		camera.tag = "MainCamera";
		// With Screen height 1000 and orthographicSize 8, one world unit is 62.5 pixels, so the
		// view spans 19.2 by 16 units, the size given to the Camera Shadow collider.
		camera.AddComponent<Camera>().orthographicSize = 8;
		camera.AddComponent<AudioSource>();

		GameObject board = Make("Board", 4.305f, -4.305f, 1);
		board.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds { size = new Vector3(9.84f, 9.84f, 0) } };
		board.AddComponent<Board>();
		Spawner spawner = board.AddComponent<Spawner>();
		// The index is zero-based, hence the + 1: the first word becomes "alba 1" and the sixth
		// "verde 6".
		spawner.simpleBalls = Balls(risingText, explosion, wind, colours.Split(' ').Select((colour, i) => colour + " " + (i + 1)).ToArray());
		spawner.multiBalls = Balls(risingText, explosion, wind, "alba neagra m1", "neagra rosie m2", "rosie portocalie m3", "portocalie ablastra m4");
		spawner.powerBalls = Balls(risingText, explosion, wind, "bomba " + colours + " p1", "ventilator " + colours + " p2", "clepsidra " + colours + " p3");
		Make("Next Balls", 0, 2.2f).AddComponent<NextBalls>();

		GameObject controls = Make("Controls", 0, 0);
		MouseControls mouse = controls.AddComponent<MouseControls>();
		mouse.selectedBallGlow = glow;
		mouse.hammerStrike = Blank("Hammer Strike");
		Sounds sounds = controls.AddComponent<Sounds>();
		// Each public AudioClip field of Sounds gets a clip named after the field, so a played
		// sound prints that field's name.
		foreach (FieldInfo clip in typeof(Sounds).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			clip.SetValue(sounds, new AudioClip { name = clip.Name });
		controls.AddComponent<AudioSource>();
		controls.AddComponent<Score>();
		controls.AddComponent<Powerups>();
		Make("Big Menu", 0, 0).AddComponent<Menu>().camera = camera;
		Make("Combo", 0, 0).AddComponent<ComboParticle>().lightning = Blank("Lightning");
		Make("Ads", 0, 0).AddComponent<Ads>();
		Make("Store", 0, 0).AddComponent<Shop>();

		// The play view, around Menu.playPos.
		Text("Score Text", 7, 2.2f);
		// An even index names a power's GUI object and the next its text; for i = 0, 2, 4 the GUI
		// stands at y 0, -3, -6 and its text 1.2 lower.
		string[] powers = { "Ciocan GUI", "Hammer Text", "Bomba GUI", "Bomb Text", "Clepsidra GUI", "Clepsidra Text" };
		for (int i = 0; i < powers.Length; i += 2) {
			GameObject gui = Make(powers[i], 11.5f, -3 * i / 2f);
			gui.AddComponent<ParticleSystem>();
			gui.AddComponent<BoxCollider2D>().size = new Vector2(2, 1.5f);
			Text(powers[i + 1], 11.5f, -3 * i / 2f - 1.2f);
		}
		Button("Menu", -3.5f, 3);
		Button("Settings", -3.5f, 1.5f);
		Make("Settings Panel", 0, 0).AddComponent<Collapsable>();
		Make("Square Shadow", -3.5f, 1, 2).transform.localScale = new Vector3(3, 0, 1);
		Make("Cogwheel", -3.5f, 1.5f, -1);
		Button("Shop", -3.5f, 0);
		Button("Difficulty", -3.5f, -1.5f);
		Button("Tutorial", -3.5f, -3);
		Toggle<SFX>("SFX", -6);
		Toggle<Music>("Music", -7.5f);

		// Overlays: hidden until a Mover shows them in front of the camera shadow.
		Make("Camera Shadow", Menu.playPos.x, Menu.playPos.y, 100).AddComponent<BoxCollider2D>().size = new Vector2(19.2f, 16);
		GameObject difficulty = Panel("Difficulty Menu");
		Button("Easy", -3, 2, difficulty);
		Button("Medium", 0, 2, difficulty);
		Button("Hard", 3, 2, difficulty);
		Make("difficultyGlow", 0, 0, 0, difficulty);
		GameObject shop = Panel("Shop Menu");
		Button("Buy Bomb", -3, 2, shop);
		Button("Buy Hammer", 3, 2, shop);
		Button("Buy Hourglass", -3, -2, shop);
		Button("Buy All", 3, -2, shop);
		GameObject gameOver = Panel("Game Over Menu");
		Text("Game Over Text", 0, 3, gameOver);
		Button("Restart", 0, 0, Make("GO Restart Button", 0, -2, 0, gameOver));
		GameObject appRate = Make("App Rate", 50, -2, 0, gameOver);
		Button("Yes Rate", -2, 0, appRate);
		Button("No Rate", 2, 0, appRate);
		GameObject tutorial = Panel("Tutorial Menu");
		Text("Tut Menu Text", 0, 2, tutorial);
		Button("Next Tut Button", 0, -2, tutorial);
		// At z -6 the popup's Dismiss Tut child comes before objects at higher z in Physics2D
		// point queries, which sort nearest to the camera first.
		GameObject popup = Make("Tutorial Popup", 0, 0, -6);
		popup.AddComponent<Tutorial>();
		Text("Tip Text", 0, 0, popup);
		// Built by hand rather than with Button so it carries a circle collider of radius 0.6
		// instead of the box.
		GameObject dismiss = Make("Dismiss Tut", 4, 1.2f, 0, popup);
		dismiss.tag = "Button";
		dismiss.AddComponent<CircleCollider2D>().radius = 0.6f;

		// The menu view, around Menu.menuPos.
		Button("Play", 4.31f, -19.5f);
		Button("Achievements", 0, -22.5f);
		Button("Leaderboards", 8.6f, -22.5f);
		Button("RATE", 4.31f, -25);
		Button("Facebook", 0, -27.5f);
		Button("Twitter", 4.31f, -27.5f);
		Button("G+", 8.6f, -27.5f);
		Button("Add Powerups", 0, -30);
		Button("Start Full Screen Ad", 8.6f, -30);
		Make("Highest Cloud", -4, -15.5f, 5);
		Make("Lowest Cloud", 12, -18, 5);
		// CloudMover runs only in copies made by Instantiate, as prefabs are never updated.
		GameObject[] clouds = { Blank("Cloud 1"), Blank("Cloud 2") };
		foreach (GameObject cloud in clouds) cloud.AddComponent<CloudMover>();
		Make("Clouds", 0, 0, 5).AddComponent<CloudSpawner>().Clouds = clouds;
		GameObject background = Make("Background", Menu.menuPos.x, -13, 10);
		background.AddComponent<Renderer>();
		background.AddComponent<bgmover>().scrollSpeed = 0.05f;
	}
}
