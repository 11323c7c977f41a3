/*
 * Animates a collapsible panel through static state. Collapse and Retract set a target height for
 * the Square Shadow and a target rotation for the Cogwheel, and Update and FixedUpdate ease both
 * toward those targets by a tenth each call. While collapsed, any mouse press retracts the panel.
 */
using UnityEngine;

public class Collapsable : MonoBehaviour {

	static Transform 		squareShadow;
	static float 			collapsedLength = 37.5f;
	static float			retractedLength = 0;
	static float 			targetLength;
	Transform 				cogwheel;

	static Quaternion 		downRot;
	static Quaternion 		upRot = Quaternion.identity;
	static Quaternion 		targetRot;

	static bool 			isCollapsed = false;

	static float 			timeOfClick = 0;

	public static void Collapse() {

		// Ignores a second toggle in the same frame, so a click that collapses the panel is not
		// undone by the mouse check in Update.
		if (timeOfClick != Time.time) {
			targetLength = collapsedLength;
			targetRot = downRot;
			isCollapsed = true;
			timeOfClick = Time.time;
		}
	}

	public static void Retract() {
		if (timeOfClick != Time.time) {
			targetLength = retractedLength;
			targetRot = upRot;
			isCollapsed = false;
			timeOfClick = Time.time;
		}
	}



	/// <summary>
	/// The static fields outlive any one instance, so Start resets the height target, the flag and
	/// the click time.
	/// </summary>
	void Start () {
		squareShadow = 			GameObject.Find("Square Shadow").transform;
	
		targetLength = 			retractedLength;
		squareShadow.localScale = new Vector3(squareShadow.localScale.x, targetLength, 1);

		isCollapsed = false;
		timeOfClick = 0;

		cogwheel = 				GameObject.Find("Cogwheel").transform;
		downRot = 				Quaternion.Euler(0,0,180);
	}
	
	void Update () {
		if (squareShadow.localScale.y != targetLength) {
			squareShadow.localScale = new Vector3(squareShadow.localScale.x, Mathf.Lerp(squareShadow.localScale.y, targetLength, 0.1f), 1);
		}

		if (isCollapsed) {
			if (Input.GetMouseButtonDown(0)) {
				Retract();
			}
		}
	}

	void FixedUpdate() {
		if (cogwheel.rotation != targetRot) {
			cogwheel.rotation = Quaternion.Lerp(cogwheel.rotation, targetRot, 0.1f);
		}
	}
}
