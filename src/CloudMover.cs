/*
 * Each frame the cloud drifts right at its own random speed, and once past x 15 it wraps back to x
 * -10.
 */
using UnityEngine;

public class CloudMover : MonoBehaviour {

	float speed;

	void Start () {
		speed = Random.Range(0.003f, 0.007f);
	}
	
	void Update () {
		transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
		if (transform.position.x > 15) {
			transform.position = new Vector3(-10, transform.position.y, transform.position.z);
		}
	}
}
