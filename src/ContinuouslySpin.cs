/*
 * Each frame sets the z angle one degree lower, because Lerp clamps its 1.5 factor to 1.
 */
using UnityEngine;

public class ContinuouslySpin : MonoBehaviour {
	float speed = 1.5f;
	
	void Update() {
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(0,0,transform.rotation.eulerAngles.z - 1)), speed);
	}            
}
