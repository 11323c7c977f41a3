/*
 * Handles board clicks for a line-matching game: selecting a ball and moving it along a found
 * path, placing bomb balls and using hammer strikes, then finding and removing lines of five or
 * more. The selection is shared through the static selectedBall and the glow object parented to
 * it. When a move finishes, checkMatch scans rows, columns and both diagonal directions; if
 * nothing matched, new balls are spawned and checked again. Balls match when their names, split on
 * spaces, share at least one word, and removed balls vanish in a ripple timed from the selected
 * ball.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MouseControls : MonoBehaviour {
	public GameObject selectedBallGlow;
	public GameObject hammerStrike;
	/// <summary>
	/// Static so other scripts can deselect through deselectBall. Start must have created
	/// spawnedGlow before deselectBall is called.
	/// </summary>
	public static GameObject selectedBall = null;
	public static Vector2 outOfScreen = new Vector2(100, 100);
	private Quaternion thunderboltRot;
	private List<GameObject> toDelete;
	private bool ballMoved;
	public bool showMatches = false;
	public static GameObject spawnedGlow;
	private int counter = 0;

	public static void deselectBall() {
		// Unparenting after moving the glow off-screen keeps it from following the ball being
		// released.
		spawnedGlow.transform.position = outOfScreen;
		spawnedGlow.transform.parent = null;
		selectedBall = null;
	}
	// Use this for initialization
	void Start () {
		spawnedGlow = Instantiate(selectedBallGlow, outOfScreen, Quaternion.identity) as GameObject;
		toDelete = new List<GameObject>();
		thunderboltRot = Quaternion.Euler(90, 0, 0);
	}
		
	// Update is called once per frame
	void Update () {
		RaycastHit2D hit;
		GameObject hitObj;
		// This is reset every frame and set only when a ball is selected in this frame. The check
		// below therefore stops the same click from both selecting and moving, while on later
		// frames it only needs Time.time above 0.1.
		float selectTime = 0;

		if (!selectedBall && Input.GetMouseButtonDown(0)) {
			// Comparing with the bomb button's click time keeps the click that arms a bomb from
			// also placing it. The point is snapped to the centre of its tile, and placement is
			// skipped off the board or on an occupied tile.
			if(Time.time != Powerups.timeOfBombClick && Powerups.bombsToPlace > 0) {
				Vector3 tile = Board.coordToAbstract(Camera.main.ScreenToWorldPoint(Input.mousePosition));
				tile = Board.abstractToCoord((int)tile.x, (int)tile.y);
				tile.z = -5f;
				if(!Board.isOnBoard(tile) || Board.isOccupied(tile)) return;
				Powerups.bombsToPlace--;
				GameObject spawnedBall = Instantiate(Spawner.spawnerParent.powerBalls[0], tile, Quaternion.identity) as GameObject;
				spawnedBall.transform.parent = Spawner.spawnerParent.transform;
				// The bomb is briefly made the selection so that checkMatch's combo particles and
				// ripple centre on it.
				selectedBall = spawnedBall;
				int matched = checkMatch();
				if(matched != 0)
					Score.increaseScore(matched, false);
				selectedBall = null;
				return;
			}

			hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (hit) {
				hitObj = Physics2D.OverlapPoint(hit.collider.transform.position).gameObject;
				// An available hammer hit takes priority over selection and removes the clicked
				// ball, whether or not it is movable.
				if(hitObj.tag == "Ball" && Powerups.hammerHits > 0) {
					Sounds.objRef.audio.PlayOneShot(Sounds.objRef.hammSound);
					Instantiate(hammerStrike, hitObj.transform.position, thunderboltRot);
					hitObj.GetComponent<Ball>().Disappear(null);
					Powerups.hammerHits--;
					return;
				}
				else if (hitObj.tag == "Ball" && hitObj.GetComponent<Ball>().isMovable) {
						selectedBall = hitObj;
						spawnedGlow.transform.parent = selectedBall.transform;
						spawnedGlow.transform.position = selectedBall.transform.position; 
						selectTime = Time.time;
				}
			}
		} 
		if (selectedBall && Input.GetMouseButtonDown(0) && Time.time > selectTime + 0.1f) {
			Vector2 tile = Board.coordToAbstract(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			Vector2 finalPos = Board.abstractToCoord((int)tile.x, (int)tile.y);
			Collider2D col = Physics2D.OverlapPoint(finalPos);
			// Clicking the selected ball again deselects it. Clicking another movable ball
			// switches the selection, and the path search then runs from that ball to its own
			// tile.
			if(col && col.gameObject == selectedBall.gameObject) {
				deselectBall();
				return;
			}
			else if(col && col.gameObject.tag == "Ball" && col.GetComponent<Ball>().isMovable) {
				selectedBall = col.gameObject;
				spawnedGlow.transform.parent = selectedBall.transform;
				spawnedGlow.transform.position = selectedBall.transform.position; 
			} 
			List<Vector2> path = Pathfinding.findPath(selectedBall.transform.position, finalPos);
			// An empty path means the tile is unreachable, so the ball stays selected and nothing
			// moves.
			if (path.Count != 0 ) {
				selectedBall.GetComponent<Ball>().moveOnPath (path);
				Sounds.PlayMoveSound(selectedBall.name);
				ballMoved = true;
			}
		}
		// ballMoved ensures this runs once per player move. Both flags are cleared before matching
		// so the next frame does not repeat it.
		if (selectedBall && selectedBall.GetComponent<Ball>().reachedDestination && ballMoved) {
			ballMoved = false;
			selectedBall.GetComponent<Ball>().reachedDestination = false;
			int matched = checkMatch();
			if(matched != 0) {
				Score.increaseScore(matched, false);
			} else {
				// With no match, the next balls are spawned and checked again; the second argument
				// to increaseScore is true only for matches made this way.
				NextBalls.SpawnBalls();
				matched = checkMatch();
				if(matched != 0) {
					Score.increaseScore(matched, true);
				}
			}
			deselectBall();	
		}
	}

	/// <summary>
	/// Returns the number of distinct balls removed. Each direction adds only its single longest
	/// run, and a run of six or more also spawns a combo particle at the selected ball.
	/// </summary>
	private int checkMatch() {
		toDelete.Clear();
		int ballsCount = 0;
		toDelete.AddRange(checkAxis("horiz", out ballsCount));
		if(ballsCount >= 6)
			ComboParticle.Spawn(selectedBall.transform.position, "horizontal");
		ballsCount = 0;
		toDelete.AddRange(checkAxis("vert", out ballsCount));
		if(ballsCount >= 6)
			ComboParticle.Spawn(selectedBall.transform.position, "vertical");
		ballsCount = 0;
		toDelete.AddRange(checkDiag("princ", out ballsCount));
		if(ballsCount >= 6)
			ComboParticle.Spawn(selectedBall.transform.position, "first diagonal");
		ballsCount = 0;
		toDelete.AddRange(checkDiag("sec", out ballsCount));
		if(ballsCount >= 6)
			ComboParticle.Spawn(selectedBall.transform.position, "second diagonal");
		// A ball where two lines cross is listed once.
		toDelete = toDelete.Distinct().ToList();
		deleteBalls();
		if(toDelete.Count > 0) {
			Sounds.PlayMatchSound("verde");
			// The counter is compared before it is incremented, so the diagonal tip appears on the
			// eleventh removal.
			if(counter++ == 10)
				Tutorial.Show("diagonal");
		}
		return toDelete.Count;
	}

	/// <summary>
	/// For each row or column and each start offset from 0 to 3, balls are collected until their
	/// names share no word. An empty cell clears the run and scanning goes on, but a name mismatch
	/// ends that scan. Only a run of five or more that is strictly longer than the best so far
	/// replaces it, so the first longest run found wins.
	/// </summary>
	private List<GameObject> checkAxis(string axis, out int matchedBalls) {
		Collider2D col;
		List<GameObject> matchedList = new List<GameObject>();
		List<GameObject> longestList = new List<GameObject>();
		for (int i = 0; i < Board.gridSize; i++) {
			for (int start = 0; start < 4; start ++) { 
			matchedList.Clear();
			for (int j = start; j < Board.gridSize; j++) {
				col = null;
				if (axis == "horiz") {
					col = Physics2D.OverlapPoint(Board.abstractToCoord(j,i));
				} else if (axis == "vert") {
					col = Physics2D.OverlapPoint(Board.abstractToCoord(i,j));
				}
				if (col && col.tag == "Ball") {
					matchedList.Add(col.gameObject);
					// The ball that broke the match has already been added, but the run is not
					// copied again after this break.
					if (intersectionOf(matchedList).Count == 0) break;
				} else {
					matchedList.Clear();
				}
				if(matchedList.Count >= 5 && matchedList.Count > longestList.Count) {
					longestList.Clear();
					longestList.AddRange(matchedList);
				}
			}
			}
		}
		 matchedBalls = longestList.Count;
		return longestList;
	}
	/// <summary>
	/// Walks diagonals offset by gap from 0 to 3, starting from index 0 to 3. The q pass swaps the
	/// two coordinates to cover the diagonals on the other side, and "sec" mirrors the second
	/// coordinate as 7 - indy to scan the other direction.
	/// </summary>
	private List<GameObject> checkDiag(string axis, out int matchedBalls) {
		Collider2D col;
		List<GameObject> matchedList = new List<GameObject>();
		List<GameObject> longestList = new List<GameObject>();
		int indx,indy;
		for (int q = 0; q < 2; q++) {
			for (int gap = 0; gap < 4; gap++) {
			for (int start = 0; start < 4; start ++) {  
				matchedList.Clear();
				for (int i = start; i < Board.gridSize; i++) {
					if (i + gap < Board.gridSize) {
						// i != i + gap is false only when gap is 0, so the second pass skips the
						// main diagonal the first pass already scanned.
						if (q != 1 || i != i + gap) {
							indx = i;
							indy = i + gap;
							if(q == 1) { 
								var tmp = indx; 
								indx = indy; 
								indy = tmp;
							}
							col = null;
							if (axis == "princ") {
								col = Physics2D.OverlapPoint(Board.abstractToCoord(indx, indy));
							} else if (axis == "sec") {
								col= Physics2D.OverlapPoint(Board.abstractToCoord(indx, 7 - indy));
							}
							if (col && col.tag == "Ball") {
								matchedList.Add(col.gameObject);
								if (intersectionOf(matchedList).Count == 0) break;
							} else {
								matchedList.Clear();
							}
							if(matchedList.Count >= 5 && matchedList.Count > longestList.Count) {
								longestList.Clear();
								longestList.AddRange(matchedList);
							}
						}
					}
				}
			}
			}
		}
		matchedBalls = longestList.Count;
		return longestList;
	}
	/// <summary>
	/// Returns the words common to every ball name. For example, "A B" and "B C" share "B", but
	/// adding "C D" leaves no common word.
	/// </summary>
	private List<string> intersectionOf(List<GameObject> matchedList) {
		List<string> common = new List<string>();
		common.AddRange (matchedList[0].name.Split (' ').ToList<string> ());
		foreach(GameObject ball in matchedList) {
			common = common.Intersect(ball.name.Split (' ')).ToList ();
		}
		if(showMatches) {
			string commonText = string.Empty;
			foreach(string s in common) {
				commonText += s;
				commonText += " ";
			}
			Debug.Log(matchedList.Count + " " + commonText);
		}
		return common;
	}

	private void printList(List<GameObject> list) {
		string msg = string.Empty;
		foreach(GameObject ball in list) {
			msg += ball.name;
			msg += ", ";
		}
		Debug.Log(msg);
	}

	private void deleteBalls() {
		int start = 0;
		for (int i = 0; i < toDelete.Count; i++) {
			// The last index holding the selected ball becomes the centre of the ripple.
			if(toDelete[i] == selectedBall) {
				start = i;
			}
		}
		foreach(GameObject ball in toDelete) {
			ball.GetComponent<Ball>().delayDisappear = true;
		}
		for (int i = 0; i < toDelete.Count; i++) {
			// Delay grows by 0.07 s per position from the centre. With start 2, index 5 waits 0.21
			// s and index 2 vanishes at once.
			float wait = Mathf.Abs(start - i) * 0.07f;
			// Each ball gets the words shared by every ball being removed, which can be empty when
			// different lines cross.
			StartCoroutine(WaitAndDisappear(wait, toDelete[i].GetComponent<Ball>(), intersectionOf(toDelete)));
		}
	}

	private IEnumerator WaitAndDisappear(float seconds, Ball ballControl, List<string> common) {
		yield return new WaitForSeconds(seconds);
		ballControl.Disappear(common);
	}
}
