/*
 * Detaches the score label from its parent, then each frame eases it one unit upward and grows its
 * font toward 125, destroying it once it arrives.
 */
using UnityEngine;

public class AddedScore : MonoBehaviour {

	private float speed = 0.2f;
	private Vector3 targetPos;
	private TextMesh theText;
	private int targetSize = 125;
	
	void Start () {
		transform.parent = null;
		targetPos = transform.position;
		targetPos.y++;
		theText = GetComponent<TextMesh>();
		
	}
	
	void Update () {
		transform.position = Vector3.Lerp(transform.position, targetPos, speed);
		theText.fontSize = (int)Mathf.Lerp(theText.fontSize, targetSize, speed/2);

		if (transform.position == targetPos) {
			Destroy(gameObject);
		}
	}
}
