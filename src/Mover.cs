/*
 * Shows and hides one overlay panel together with the shared "Camera Shadow" object, whose z and
 * collider mark whether a panel is open. Menu reads that z, and a click on the enabled shadow
 * closes the panels.
 */
using UnityEngine;

public class Mover : MonoBehaviour {
	private GameObject cameraShadow;
	private Vector3 hidePos = new Vector3(100, 100, 100);
	
	public void Activate() {
		// z -10 brings the shadow in front, and the panel at -11 sits ahead of it.
		cameraShadow.transform.position = new Vector3(cameraShadow.transform.position.x, cameraShadow.transform.position.y, -10);
		transform.position = new Vector3(Menu.playPos.x, Menu.playPos.y, -11);
		cameraShadow.GetComponent<BoxCollider2D>().enabled = true;
	}

	public void Deactivate() {
		cameraShadow.transform.position = new Vector3(cameraShadow.transform.position.x, cameraShadow.transform.position.y, 100);
		transform.position = hidePos;
		cameraShadow.GetComponent<BoxCollider2D>().enabled = false;
	}

	void Start() {
		cameraShadow = GameObject.Find("Camera Shadow");
		// Disabled at start so the shadow does not catch clicks until a panel opens.
		cameraShadow.GetComponent<BoxCollider2D>().enabled = false;
	}
}
