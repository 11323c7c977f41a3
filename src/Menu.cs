/*
 * Drives the menu screens: it slides the main camera between a menu height and a play height,
 * opens and closes overlay panels through Mover components, and turns clicks on named objects into
 * actions. Start finds and caches the scene objects by name, and Update relies on them. The chosen
 * difficulty is kept in PlayerPrefs as 4, 5 or 6, and any click that changes it restarts the
 * board.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	/// <summary>
	/// The two positions differ only in y. Update's Escape handling tells the screens apart by
	/// camera y (at or below -20 versus at or above -4), so changing these heights means changing
	/// those thresholds too.
	/// </summary>
	public static Vector3 menuPos = new Vector3(4.31f, -23, -20);
	public static Vector3 playPos = new Vector3(4.31f, -3.3f, -20);

	/// <summary>
	/// Fraction of the remaining distance the camera covers each frame in the Lerp near the end of
	/// Update.
	/// </summary>
	private float movingSpeed = 0.1f; 
	private Mover difficulty;
	private Mover shop;
	private Mover gameOver;
	private Mover tutorial;

	public GameObject camera;
	[HideInInspector]
	public Vector3 targetPos;

	/// <summary>
	/// Start fills this by finding the object named "Big Menu", so it points at that object's Menu
	/// even if this script is on more than one object.
	/// </summary>
	public static Menu objRef;
	private Transform diffGlow;
	private Transform easy;
	private Transform medium;
	private Transform hard;
	/// <summary>
	/// Frame time of the last button shrink. Together with shrunkenObj it keeps one press from
	/// shrinking a button twice in a frame and lets mouse-up undo the scale.
	/// </summary>
	private float timeOfShrink;
	private GameObject shrunkenObj;
	
	void Start() {
		Camera.main.transform.position = menuPos;
		targetPos = menuPos;
		objRef = GameObject.Find("Big Menu").GetComponent<Menu>();
		diffGlow = GameObject.Find("difficultyGlow").transform;
		easy = GameObject.Find("Easy").transform;
		medium = GameObject.Find("Medium").transform;
		hard = GameObject.Find("Hard").transform;
		difficulty = GameObject.Find("Difficulty Menu").GetComponent<Mover>();
		shop = GameObject.Find("Shop Menu").GetComponent<Mover>();
		gameOver = GameObject.Find("Game Over Menu").GetComponent<Mover>();
		tutorial = GameObject.Find("Tutorial Menu").GetComponent<Mover>();
		// A missing key reads as 4, so the glow starts on Easy. A stored value outside 4 to 6
		// leaves the glow where it was placed in the scene.
		switch(PlayerPrefs.GetInt("Difficulty", 4)) {
			case 4 :
				diffGlow.position = easy.position;
				break;
			case 5 :
				diffGlow.position = medium.position;
				break;
			case 6 :
				diffGlow.position = hard.position;
				break;
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// This reads the assigned camera field's local y, not Camera.main's position, which is
			// what the Lerp below moves.
			if(camera.transform.localPosition.y <= -20) {
				Application.Quit();
				Debug.Log("quit");
			}
			if(camera.transform.localPosition.y >= -4) {
				// Mover puts the shadow at z -10 while a panel is open and at 100 once it is
				// closed, so z below 11 means a panel is showing. Escape then closes the panels
				// unless Board.inGO is set; with no panel open it sends the camera back to the
				// menu.
				if(GameObject.Find("Camera Shadow").transform.position.z < 11) {
					if(!Board.inGO) {
						difficulty.Deactivate();
						shop.Deactivate();
						tutorial.Deactivate();
					}
				}
				else targetPos = menuPos;
			}
		}
		if(Input.GetMouseButtonDown(0)) {
			Vector2 pos  = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// A ray with zero direction only tests the click point.
			RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero);
			if(hit) {
				GameObject hitObj;
				// The assignment keeps whichever collider lies at the hit collider's own transform
				// position, which need not be the collider that was hit.
				if(hitObj = Physics2D.OverlapPoint(hit.collider.transform.position).gameObject) {
					if(hitObj.tag == "Button") {
						Sounds.objRef.audio.PlayOneShot(Sounds.objRef.buttonSound, 1);
						// The shrink by 0.8 is undone on mouse-up by 1.25, because 0.8 × 1.25 = 1
						// restores the exact size.
						if(Time.time != timeOfShrink) {
							timeOfShrink = Time.time;
							hitObj.transform.localScale = new Vector3(hitObj.transform.localScale.x * 0.8f, hitObj.transform.localScale.y * 0.8f, 1);
							shrunkenObj = hitObj;
						}
					} 

					// Read before the switch so that the check after it sees a change made by
					// Easy, Medium or Hard. Choosing the difficulty already set does not restart.
					int startingDiff = PlayerPrefs.GetInt("Difficulty", 4);
					switch(hitObj.name) {
						case "Menu" : 
							targetPos = menuPos;
							break;
						case "Play" :
							targetPos = playPos;
							break;
						case "Shop" :
							shop.Activate();
							break;
						case "Difficulty" :
							difficulty.Activate();
							break;
						case "Tutorial" : 
							tutorial.Activate();
							break;
						case "Next Tut Button" :
							Tutorial.nextTut();
							break;
						case "Buy Bomb" :
							Shop.Buy("bombs");
							break;
						case "Buy Hammer" :
							Shop.Buy("hammers");
							break;
						case "Buy Hourglass" :
							Shop.Buy("hourglasses");
							break;
						case "Buy All" :
							Shop.Buy("all");
							break;
						case "Easy" :
							PlayerPrefs.SetInt("Difficulty", 4);
							diffGlow.position = easy.position;
							break;
						case "Medium" :
							PlayerPrefs.SetInt("Difficulty", 5);
							diffGlow.position = medium.position;
							break;
						case "Hard" :
							PlayerPrefs.SetInt("Difficulty", 6);
							diffGlow.position = hard.position;
							break;
						case "Restart" :
							// The panel goes first, so the camera shadow no longer holds back a tip.
							gameOver.Deactivate();
							Board.Restart();
							break;
						case "SFX" :
							hitObj.GetComponentInChildren<SFX>().Toggle();
							break;
						case "Music" :
							hitObj.GetComponentInChildren<Music>().Toggle();
							break;
						case "Facebook" :
							Application.OpenURL("https://www.facebook.com/ExampleStudio");
							break;
						case "Twitter" :
							Application.OpenURL("https://twitter.com/ExampleStudio");
							break;
						case "G+" :
							Application.OpenURL("https://plus.google.com/u/0/000000000000000000000");
							break;
						case "RATE" :
							Application.OpenURL("https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER");
							break;
						case "Achievements" :
							// Authentication runs asynchronously, and the achievements or
							// leaderboard UI is shown only from the callback when it succeeds.
							Social.localUser.Authenticate((bool success) => {
								if(success)
									Social.ShowAchievementsUI();
								else
									Debug.Log("nu m-am logat");
							});
							break;
						case "Leaderboards" :
							Social.localUser.Authenticate((bool success) => {
								if(success)
									Social.ShowLeaderboardUI();
								else
									Debug.Log("nu m-am logat");
							});
							break;
						case "Settings" :
							Collapsable.Collapse();
							MouseControls.deselectBall();
							break;
						case "Camera Shadow" :
							if(!Board.inGO) {
								difficulty.Deactivate();
								shop.Deactivate();
								tutorial.Deactivate();
							}
							break;
						case "Dismiss Tut" :
							Tutorial.GoAway();
							break;
						case "Yes Rate" :
							Application.OpenURL("http://appstore.com/exampledeveloper");
							PlayerPrefs.SetInt("AlreadyRated", 1);
							break;
						case "Add Powerups" :
							Debug.Log("+10 ALL POWERUPS");
							PlayerPrefs.SetInt("BombCharges", 10);
							PlayerPrefs.SetInt("HammerCharges", 10);
							PlayerPrefs.SetInt("HourglassCharges", 10);
							break;
						case "Start Full Screen Ad" :
							// The parity of GameCount chooses the action: an even count, including
							// 0, shows the ad, and an odd count only requests one.
							if(PlayerPrefs.GetInt("GameCount", 0) % 2 == 0) {
								Ads.FullScreenAd();
							}
							else {
								Ads.FullScreenRequest();
							}
							break;
						}
						// Any difficulty change starts a new board with the new setting.
						if(PlayerPrefs.GetInt("Difficulty", 4) != startingDiff) {
							Board.Restart();
						}
						// The search is case-sensitive, so "Yes Rate" matches but "RATE" does not.
						if(hitObj.name.IndexOf("Rate") != -1) {
							GameObject.Find("Board").GetComponent<Board>().answeredRate();
						}
				}
			}
		}

		if(Input.GetMouseButtonUp(0)) {
			if(shrunkenObj) {
				shrunkenObj.transform.localScale = new Vector3(shrunkenObj.transform.localScale.x * 1.25f, shrunkenObj.transform.localScale.y * 1.25f, 1);
				shrunkenObj = null;
			}
		}

		// Unity's Vector3 equality allows a tiny difference, so the Lerp stops once the camera is
		// close enough. For example, going from y -23 to -3.3, the first frame moves 1.97, and
		// each later frame moves 10% of what remains.
		if(Camera.main.transform.position != targetPos) {
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, targetPos, movingSpeed);
		} 

		if(Input.GetKeyDown(KeyCode.R)) {
			// The R key wipes every saved pref, including difficulty and powerup charges.
			PlayerPrefs.DeleteAll();
			Debug.Log("DELETED ALL PLAYER PREFS!");
		}

		// Like the "Add Powerups" button, this sets each charge count to 10 rather than adding to
		// it.
		if(Input.GetKeyDown(KeyCode.A)) {
			Debug.Log("+10 ALL POWERUPS");
			PlayerPrefs.SetInt("BombCharges", 10);
			PlayerPrefs.SetInt("HammerCharges", 10);
			PlayerPrefs.SetInt("HourglassCharges", 10);
		}
	}
}
