/*
 * Holds the static geometry of an 8 by 8 grid, with cell (0,0) at the origin and rows running
 * downward, and converts between cells and world positions. Each physics step it counts the
 * Ball-tagged colliders between the corners taken from the sprite bounds. It ends the game when
 * all 64 cells are full and spawns a new set when none are left. GameOver stores counters and the
 * high score, alternates between showing and requesting an interstitial, and may swap in a rating
 * prompt. Restart clears the pieces, resets the score and colour count, and then spawns again.
 */
using UnityEngine;

public class Board : MonoBehaviour {
	/// <summary>
	/// Distance between cell centres in world units.
	/// </summary>
	public static float quanta = 1.23f;
	public static int gridSize = 8;

	/// <summary>
	/// Set in Start from the sprite bounds plus the board position, and read by isOnBoard and every
	/// area query.
	/// </summary>
	public static Vector2 bottomRightCorner;
	public static Vector2 topLeftCorner;

	public static int ballsInPlay;

	public bool testGO;
	/// <summary>
	/// Stops the FixedUpdate checks while the game-over menu is showing; Restart clears it again.
	/// </summary>
	public static bool inGO;


	Transform restartButton;
	Transform appRate;
	Vector3 regPos;

	/// <summary>
	/// Example: cell (2,3) maps to (2.46, -3.69).
	/// </summary>
	public static Vector2 abstractToCoord(int x, int y) {
		return new Vector2(x * quanta, y * -quanta);
	}

	/// <summary>
	/// Rounds to the nearest cell and flips y back to a positive row: (2.5, -3.6) becomes (2, 3).
	/// </summary>
	public static Vector2 coordToAbstract(Vector2 pos) {
		return new Vector2(Mathf.Round(pos.x/quanta), -Mathf.Round(pos.y/quanta));
	}

	/// <summary>
	/// Nodes are numbered row by row, so node 19 gives x 3 and y 2, which maps to (3.69, -2.46).
	/// </summary>
	public static Vector2 nodeToCoord(int node) {
	
		int 	x = node % gridSize;
		int 	y = (node - x)/gridSize;

		return new Vector2(x * quanta, y  * -quanta);
	}
	
	/// <summary>
	/// Only colliders tagged Ball make a spot occupied; any other collider at the point is ignored.
	/// </summary>
	public static bool isOccupied(Vector2 pos) {
		Collider2D[] orig = Physics2D.OverlapPointAll(pos);


		foreach (Collider2D col in orig) {
			
			if (col.tag == "Ball") {
				return true;
			}
		}
		return false;
	
	}

	/// <summary>
	/// The edges count as on the board, and y grows upward, so the top edge has the largest y.
	/// </summary>
	public static bool isOnBoard(Vector2 pos) {
		if (pos.x < topLeftCorner.x || pos.y >	topLeftCorner.y || 
		    pos.x > bottomRightCorner.x || pos.y < bottomRightCorner.y) {
			return false;
		}

		return true;
	}

	void Start () {
		Bounds bounds = GetComponent<SpriteRenderer>().sprite.bounds;
		bottomRightCorner = 	new Vector2(bounds.extents.x, -bounds.extents.y) + 	(Vector2)transform.position;
		topLeftCorner = 		new Vector2(-bounds.extents.x, bounds.extents.y) + 	(Vector2)transform.position;

		inGO = false;

		restartButton = GameObject.Find("GO Restart Button").transform;

		appRate = GameObject.Find("App Rate").transform;

	}

	void FixedUpdate() {
		if (!inGO) {
			Collider2D[] balls = Physics2D.OverlapAreaAll(topLeftCorner, bottomRightCorner);

			// Recounted from zero each step, because pieces are created and destroyed between
			// steps.
			ballsInPlay = 0;
			
			foreach(Collider2D ball in balls) {
				if (ball.tag == "Ball") {
					ballsInPlay ++;
				}
			}


			// All cells are full. testGO lowers the threshold to more than 9 pieces.
			if (ballsInPlay >= gridSize * gridSize || (testGO && ballsInPlay > 9)) {
				GameOver();
			}
			else if (ballsInPlay == 0) {
				BoardClear();
			}
		}
	}

	void GameOver() {
		inGO = true;
		Sounds.objRef.audio.PlayOneShot(Sounds.objRef.loseSound);
		GameObject.Find("Game Over Menu").GetComponent<Mover>().Activate();
		PlayerPrefs.SetInt("GameCount", PlayerPrefs.GetInt("GameCount", 0) + 1);
		if (Score.score > PlayerPrefs.GetInt("Highscore", 0)) {
			PlayerPrefs.SetInt("Highscore", Score.score);
		}
		PlayerPrefs.Save();

		GameObject.Find("Game Over Text").GetComponent<TextMesh>().text = "Game Over! \nScore: " + Score.score + " \nHighscore: " + PlayerPrefs.GetInt("Highscore");
		// GameCount was just incremented, so even-numbered games show the interstitial and
		// odd-numbered games preload one.
		if (PlayerPrefs.GetInt("GameCount", 0) % 2 == 0) {
			Ads.FullScreenAd();
		}
		else {
			Ads.FullScreenRequest();
		}
		// The rating prompt takes the restart button's place until the player has rated.
		if (PlayerPrefs.GetInt("AlreadyRated", 0) == 0) {
			askRate();
		}
	}

	void askRate() {
		// Saves the restart button's position so answeredRate can restore it, while the button
		// waits at (100,100).
		regPos = restartButton.position;
		restartButton.position = new Vector2(100,100);
		appRate.position = regPos;
	}

	public void answeredRate() {
		appRate.position = new Vector2(100, 100);
		restartButton.position = regPos;
	}

	public static void Restart() {
		// The difficulty tutorial shows from the fourth restart on, once the counter reaches 3;
		// before that, each restart only increments the counter.
		if (PlayerPrefs.GetInt("timesStarted", 0) >= 3) {
			Tutorial.Show("difficulty");
		}
		else {
			PlayerPrefs.SetInt("timesStarted", PlayerPrefs.GetInt("timesStarted", 0) + 1);
		}


		Collider2D[] balls = Physics2D.OverlapAreaAll(topLeftCorner, bottomRightCorner);
		
		foreach(Collider2D ball in balls) {
			if (ball.tag == "Ball") {
				// Destroy waits for the frame's end, so the collider goes now to free the cell
				// for the new balls.
				ball.enabled = false;
				Destroy(ball.gameObject);
			}
		}

		Score.score = 0;
		Score.updateText();
		// The colour count comes from the stored Difficulty, or 4 if nothing is stored.
		Spawner.ballColors = PlayerPrefs.GetInt("Difficulty", 4);
		Spawner.spawnInitial(true);
		NextBalls.SpawnBalls();
		inGO = false;
	}

	void BoardClear() {
		// Awards a bonus and spawns a new set without Restart's reset, so the score carries on.
		Score.increaseScore(10, true);
		Spawner.spawnInitial(false);
	}
}
