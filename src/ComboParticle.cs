/*
 * Spawns two lightning effects from the prefab of the most recently started instance, which the
 * static Spawn reaches through objRef. Each orientation name picks a pair of opposite rotations,
 * and an unknown name leaves both at identity.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboParticle : MonoBehaviour {
	public GameObject lightning;
	static ComboParticle objRef;
	
	static Quaternion up = Quaternion.Euler(90,90,0);
	static Quaternion down = Quaternion.Euler(270,90,0);
	static Quaternion right = Quaternion.Euler(180,90,0);
	static Quaternion left = Quaternion.Euler(0,90,0);
	static Quaternion upLeft = Quaternion.Euler(45,90,0);
	static Quaternion upRight = Quaternion.Euler(135,90,0);
	static Quaternion downLeft = Quaternion.Euler(315,90,0);
	static Quaternion downRight = Quaternion.Euler(225,90,0);
	
	static Dictionary<string, int> d;

	void Start () {
		objRef = this;
	}

	public static void Spawn(Vector3 pos, string orientation) {
		Quaternion one = Quaternion.identity;
		Quaternion two = Quaternion.identity;

		switch (orientation) {
		case "horizontal":
			one = left;
			two = right;
			
			break;
		case "vertical":
			one = up;
			two = down;
			
			break;
		case "first diagonal":
			one = upLeft;
			two = downRight;
			break;
		case "second diagonal":
			one = upRight;
			two = downLeft;
			break;
		}

		// Spawn works only after some instance has run Start, because objRef stays null until
		// then.
		Instantiate(objRef.lightning, pos, one);
		Instantiate(objRef.lightning, pos, two);
	}
}
