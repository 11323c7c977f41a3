/*
 * Places fifteen clouds, each picked at random from the prefab list, at random points in the box
 * between the Highest Cloud and Lowest Cloud markers. Each is parented here and stretched randomly
 * between 0.7 and 1.3 on x and y.
 */
using UnityEngine;

public class CloudSpawner : MonoBehaviour {
	public GameObject[] Clouds;
	
	Vector3 highest;
	Vector3 lowest;
	
	int cloudsToSpwn = 15;
	
	void Start () {
		highest = GameObject.Find("Highest Cloud").transform.position;
		lowest = GameObject.Find("Lowest Cloud").transform.position;
		for (int i = 0; i < cloudsToSpwn; i++) {
			
			float x = Random.Range (highest.x, lowest.x);
			float y = Random.Range (highest.y, lowest.y);
			GameObject cloud = Instantiate(Clouds[Random.Range(0, Clouds.Length)], new Vector3(x,y,transform.position.z), Quaternion.identity) as GameObject;
			cloud.transform.parent = transform;
			cloud.transform.localScale = new Vector3(Random.Range(0.7f, 1.3f), Random.Range(0.7f, 1.3f), transform.localScale.z);
		}
	}
}
