using UnityEngine;

public class Spawner : MonoBehaviour {

	public GameObject[] simpleBalls;
	public GameObject[] multiBalls;
	public GameObject[] powerBalls;

	public static Spawner spawnerParent;

	public static int initialBalls = 5;
	public static int ballsPerTurn = 3;
	public static int ballColors = 4;

	public bool dontSpawn;

	//--------------------------------------------------//
	public static void spawnBall( GameObject ballToSpawn = null ) 
	{
		//decide a ball at random if it is not specified which one to spawn
		if(!ballToSpawn)
			ballToSpawn = randomSimple();


		//spawn the ball
		GameObject newestDude = Instantiate(ballToSpawn, generateRandomPos(), Quaternion.identity) as GameObject;
		newestDude.transform.parent = spawnerParent.transform;


        // Power ball type is found from words in the prefab name, so renaming a prefab changes
        // which tip shows.
        if (ballToSpawn.name.IndexOf("bomba") != -1)
        {
            Tutorial.Show("bomb");
        }
        if (ballToSpawn.name.IndexOf("ventilator") != -1)
        {
            Tutorial.Show("ventilator");
        }
        if (ballToSpawn.name.IndexOf("clepsidra") != -1)
        {
            Tutorial.Show("hourglass");
        }
    }

    //--------------------------------------------------//
	public static GameObject randomSimple()
	{
		return spawnerParent.simpleBalls[Random.Range(0, ballColors)];
	}

    //--------------------------------------------------//
	public static GameObject randomMulti()
	{
		if(ballColors > 4)
		{
			return spawnerParent.multiBalls[Random.Range(0, spawnerParent.multiBalls.Length)];
		}
		else
		{
			// With 4 or fewer colours the last multi ball is never picked, so multiBalls must be
			// ordered with it last.
			return spawnerParent.multiBalls[Random.Range(0, spawnerParent.multiBalls.Length - 1)];
		}
	}

    //--------------------------------------------------//
    public static GameObject randomPower()
	{
		return spawnerParent.powerBalls[Random.Range(0, spawnerParent.powerBalls.Length)];
	}

    //--------------------------------------------------//
	void Awake()
	{
		if(dontSpawn)
		{
			//Set spawn to 0 for testing
			initialBalls = ballsPerTurn = 0;
		}

		//retinem aici obiectul parinte, pentru a face Instantiate eficient
		spawnerParent = GameObject.Find("Board").GetComponent<Spawner>();


		//retinem diferente preferintele din fisier
		ballColors = PlayerPrefs.GetInt("Difficulty", 4);

		//spawnam bilele initiale
		spawnInitial(false);
	}

	//Spawnam n bile, simple
	public static void spawnInitial(bool restart = false)
	{
		int ballsToSpawn = initialBalls;
		
		if(restart)
		{
			// On restart, ballsPerTurn fewer are spawned because the preview drops in as well.
			ballsToSpawn = initialBalls - ballsPerTurn;
		}
		
		for(int i = 0; i < ballsToSpawn; ++i)
		{
			spawnBall();
		}
	}

	//--------------------------------------------------//
	static Vector2 generateRandomPos(){

		/*
         * Functia ce determina pozitia libera
         * */

		//Daca nu gasim o pozitie libera,
		//returnam o pozitie in afara tablei

		
		int maxTimes = 100;

		while(true)
		{
			int x = Random.Range(0, Board.gridSize);
			int y = Random.Range(0, Board.gridSize);

			Vector2 spawnPos = Board.abstractToCoord(x, y);

			// After 100 taken cells it gives up and returns a point off the board.
			if(!Board.isOccupied(spawnPos) || maxTimes == 0)
				return maxTimes > 0 ? spawnPos : new Vector2(-100, 100);

            --maxTimes;
		}
	}
}
