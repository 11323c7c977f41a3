using UnityEngine;

public class bgmover : MonoBehaviour {

	public float scrollSpeed;
	
	// Update is called once per frame
	void Update () {
		// Offset grows with time, so the background scrolls forever; the texture must wrap.
		renderer.material.mainTextureOffset = new Vector2(0, Time.time * scrollSpeed);
	}
}
