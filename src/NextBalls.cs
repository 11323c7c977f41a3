/*
 * Keeps a preview row of the balls that will spawn next turn and hands them to Spawner when a turn
 * ends. Start and each finished turn call PickBalls and then DisplayBalls. PickBalls destroys the
 * previous preview and stores prefabs in toSpawn, and DisplayBalls swaps those prefabs for
 * parented instances. Start relies on Spawner.ballsPerTurn, which Spawner sets in Awake, so it
 * must run first.
 */
using UnityEngine;


public class NextBalls : MonoBehaviour {

	static GameObject[] toSpawn;
	static NextBalls nextBallsParent;

	static int multiChance = 20;
	static int powerChance = 5;


	// Use this for initialization
	void Start () {
		toSpawn = new GameObject[Spawner.ballsPerTurn];
		nextBallsParent = GameObject.Find("Next Balls").GetComponent<NextBalls>();

		PickBalls();
		DisplayBalls();
	}

	//--------------------------------------------------//
	public static void SpawnBalls(){

		// While an hourglass is active the turn only uses up one skip, and the same preview stays
		// for the next turn.
		if(Powerups.turnsToSkip > 0)
		{

			Powerups.turnsToSkip--;
			return;
		}


		foreach(GameObject ball in toSpawn){
			// Enabling the collider on the preview instance first means the copy made by
			// Spawner.spawnBall starts with it enabled.
			ball.GetComponent<CircleCollider2D>().enabled=true;
			Spawner.spawnBall(ball);
		}

		PickBalls();
		DisplayBalls();
	}

	//--------------------------------------------------//
	//--------------------------------------------------//
	static void PickBalls(){


		//Destroy the previous display
		foreach(GameObject ball in toSpawn){
			Destroy(ball);
		}

		for(int i = 0; i < toSpawn.Length; ++i){
			// Random.value can reach 1, so chance runs 0..100: 0..5 gives a powerup, 80..100 a
			// multi ball, and the rest a simple ball.
			int chance = (int)(Random.value * 100);


			if(chance <= powerChance){
				toSpawn[i] = Spawner.randomPower();
			}
			else if(chance >= 100 - multiChance) {
				toSpawn[i] = Spawner.randomMulti();
			}
			else {
				toSpawn[i] = Spawner.randomSimple();
			}

		}
	}

	//--------------------------------------------------//
	static void DisplayBalls(){

		for(int i = 0; i < toSpawn.Length; ++i){

			// Previews sit in a row 1.5 units apart, starting at the parent's position.
			Vector2 targetPos = new Vector2(nextBallsParent.transform.position.x + i * 1.5f,
			                                nextBallsParent.transform.position.y);

			toSpawn[i] = Instantiate(toSpawn[i], targetPos, Quaternion.identity) as GameObject;
			toSpawn[i].transform.parent = nextBallsParent.transform;
		}
	}
}
