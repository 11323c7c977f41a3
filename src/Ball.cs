/*
 * Drives one game piece: it scales in from a tenth of full size, follows a list of world points
 * when moved, and shrinks then destroys itself once told to disappear. Disappear also runs effects
 * chosen by substrings of the object's name. A "bomba" piece clears the pieces that share the
 * first common colour, a "ventilator" pushes its four neighbours outward, and a "clepsidra" adds a
 * stored charge. Movement and removal happen in Update, so callers only set state through
 * moveOnPath, moveInDirection and Disappear.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ball : MonoBehaviour {

	Vector2 	smallScale 		= new Vector2(0.1f, 0.1f);
	Vector2 	regularScale 	= new Vector2(1,1);
	/// <summary>
	/// Update lerps the scale toward this value: Start sets it to regularScale and Disappear sets
	/// it to smallScale.
	/// </summary>
	Vector2 	targetScale;
	
	
	
	public GameObject risingText;
	public GameObject explosion;
	public GameObject wind;

	Quaternion windRot = Quaternion.Euler(90, 0, 0);
	
	float 		growingSpeed = 	0.2f;
	float 		movingSpeed = 	0.5f;

	
	/// <summary>
	/// False while a path is being followed, and set back to true once the final path point is
	/// reached within 0.01.
	/// </summary>
	[HideInInspector]
	public bool reachedDestination = true;
	/// <summary>
	/// Start clears this for ventilator and clepsidra pieces, so a ventilator push skips them.
	/// </summary>
	[HideInInspector]
	public bool isMovable = true;
	/// <summary>
	/// Once set, later Disappear calls return at once, and Update destroys the object when its
	/// scale comes within 0.05 of smallScale.
	/// </summary>
	[HideInInspector]
	public bool shouldDisappear;
	/// <summary>
	/// When true, a bomb blast skips calling Disappear on this piece but still attaches an
	/// explosion to it.
	/// </summary>
	[HideInInspector]
	public bool delayDisappear;

	List<Vector2> movingPath;
	/// <summary>
	/// The next path point to approach; it starts at 1, so a path of several points skips point 0.
	/// </summary>
	int index = 1;
	
	/// <summary>
	/// The bomb effect runs only when commonColors holds a word, as it reads commonColors[0]; lines
	/// of two colours crossing share none.
	/// </summary>
	public void Disappear(List<string> commonColors = null) {
		
		if (shouldDisappear) {
			return;
		}
		// Counts every piece removal in the stored DestroyCount, including removals set off by a
		// bomb; a repeat call returns before reaching here.
		PlayerPrefs.SetInt("DestroyCount", PlayerPrefs.GetInt("DestroyCount", 0) + 1);
		// Unparents the shared glow so it is not destroyed along with this piece.
		MouseControls.spawnedGlow.transform.parent = null;
		targetScale = smallScale;
	
		if (gameObject.name.IndexOf("bomba") != -1 && commonColors != null && commonColors.Count > 0) {
			Sounds.objRef.audio.PlayOneShot(Sounds.objRef.bombSound);

			// The box from the origin to (9.5, -9.5) takes in the cell centres 0 to 7 of an 8-wide
			// grid, since 7 * 1.23 = 8.61 on each axis.
			Collider2D[] neighbours = Physics2D.OverlapAreaAll(Vector2.zero, new Vector2(9.5f, -9.5f));

			foreach (Collider2D col in neighbours) {
				
				// A hit needs the colour word somewhere in the name and exactly one space in it.
				if (col.gameObject.name.IndexOf(commonColors[0]) != -1
				    && 	col.gameObject.name.Split(' ').Length == 2) {
					if(!col.gameObject.GetComponent<Ball>().delayDisappear) {
						// Called without colours, so a bomb that is hit does not set off its own
						// blast.
						col.gameObject.GetComponent<Ball>().Disappear();
					}
					
					GameObject exp = Instantiate(explosion, col.gameObject.transform.position, Quaternion.identity) as GameObject;
					exp.transform.parent = col.gameObject.transform;
				}
				
			}
		}
	
		// Each movable orthogonal neighbour is pushed away from this piece until it reaches the
		// board edge or another piece.
		if (gameObject.name.IndexOf("ventilator") != -1) {
			Sounds.objRef.audio.PlayOneShot(Sounds.objRef.ventSound);
			Instantiate(wind, transform.position, windRot);
			// Each probe looks one quanta away; OverlapPoint gives null on an empty spot, and the
			// checks below treat null as false.
			Collider2D up = 	Physics2D.OverlapPoint(new Vector2(transform.position.x, transform.position.y + Board.quanta));
			Collider2D down = 	Physics2D.OverlapPoint(new Vector2(transform.position.x, transform.position.y - Board.quanta));
			Collider2D left = 	Physics2D.OverlapPoint(new Vector2(transform.position.x - Board.quanta, transform.position.y));
			Collider2D right = 	Physics2D.OverlapPoint(new Vector2(transform.position.x + Board.quanta, transform.position.y));

			if (up && up.gameObject.GetComponent<Ball>().isMovable) {
				up.gameObject.GetComponent<Ball>().moveInDirection("up", up.gameObject.transform.position);
			}
			if (down && down.gameObject.GetComponent<Ball>().isMovable) {
				down.gameObject.GetComponent<Ball>().moveInDirection("down", down.gameObject.transform.position);
			}
			if (left && left.gameObject.GetComponent<Ball>().isMovable) {
				left.gameObject.GetComponent<Ball>().moveInDirection("left", left.gameObject.transform.position);
			}
			if (right && right.gameObject.GetComponent<Ball>().isMovable) {
				right.gameObject.GetComponent<Ball>().moveInDirection("right", right.gameObject.transform.position);
			}
		}

		if (gameObject.name.IndexOf("clepsidra") != -1 && !shouldDisappear) {
			// The missing-key default is 0, so the first clepsidra removal stores 1.
			PlayerPrefs.SetInt("HourglassCharges", PlayerPrefs.GetInt("HourglassCharges") + 1);
		}

		shouldDisappear = true;
	}
	/// <summary>
	/// For a one-point path, Update forces the index to 0, and moveInDirection relies on this.
	/// </summary>
	public void moveOnPath(List<Vector2> path) {
		movingPath = path;
		index = 1;
		reachedDestination = false;
	}
	
	/// <summary>
	/// Recurses one quanta at a time from whereFrom until the next step leaves the board or hits a
	/// Ball-tagged collider, then moves to the last free spot. Example: pushed right from x 0 on an
	/// empty row, it tests 1.23, 2.46 and so on until isOnBoard fails.
	/// </summary>
	public void moveInDirection(string direction, Vector2 whereFrom) {
		Vector2 target = whereFrom;

		if (direction == "up") 
			target.y += Board.quanta;
		if (direction == "down") 
			target.y -= Board.quanta;
		if (direction == "left")
			target.x -= Board.quanta;
		if (direction == "right")
			target.x += Board.quanta;
		
		if (!Board.isOnBoard(target) || Board.isOccupied(target)){
			List<Vector2> path = new List<Vector2>();
			path.Add(whereFrom);
			moveOnPath(path);
		}
		else {
			moveInDirection(direction , target);
		}
	}

	public void showScore(int addedScore) {
		// The label is placed at the piece's x and y with z fixed at -8, and its text is the score
		// with a leading plus.
		GameObject risingScore = Instantiate(risingText, new Vector3(transform.position.x, transform.position.y, -8), Quaternion.identity) as GameObject;
		risingScore.GetComponent<TextMesh>().text = "+" + addedScore;

	}

	void Start () {
		movingPath =  new List<Vector2>();
		// Pieces under "Next Balls" are previews: with the collider disabled, the physics overlap
		// queries skip them, and they appear at full size at once.
		if (transform.parent == GameObject.Find("Next Balls").transform) {
			GetComponent<CircleCollider2D>().enabled = false;
			transform.localScale = 	targetScale = regularScale;
		}
		else {
			transform.localScale = 	smallScale;
			targetScale = regularScale;
		}
		if (name.IndexOf("ventilator") != -1 || name.IndexOf("clepsidra") != -1) {
			isMovable = false;
		}
	}
	
	void Update () {
		if ((Vector2)transform.localScale != targetScale) {
			transform.localScale = Vector2.Lerp(transform.localScale, targetScale, growingSpeed);
		}
		// Lerping by 0.2 each frame never lands exactly on smallScale, so removal waits for a
		// distance below 0.05.
		if (shouldDisappear && Vector2.Distance(transform.localScale, smallScale) < 0.05f) {
			Destroy(gameObject);
		}


		// This runs while points remain, or for a one-point path, which is then forced to index 0.
		if (index < movingPath.Count || movingPath.Count == 1) {
			if (movingPath.Count == 1) {
				index = 0;
			}
			transform.position = Vector2.Lerp(transform.position, movingPath[index], movingSpeed);

			// Switches to the next point once within 0.5 of the current one, before arriving
			// there; the last point is never skipped.
			if (index != movingPath.Count -1 && Vector2.Distance(transform.position, movingPath[index]) < 0.5f) {
				index++;
			}
			// Arrival is checked only against the final point; clearing the path stops this block
			// from running until a new path is set.
			if (Vector2.Distance(transform.position, movingPath[movingPath.Count - 1]) < 0.01f) {
				index = 1;
				movingPath.Clear();
				reachedDestination = true;
			}
		}
	}
}
