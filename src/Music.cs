/*
 * Mutes or unmutes the AudioSource on the main camera and swaps this button's sprite to match;
 * Start always begins unmuted.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	public Sprite muteSprite;
	public Sprite unmuteSprite;

	private SpriteRenderer button;
	private AudioSource music;

	public void Toggle() {
		// The sprite follows the mute state, so the two cannot drift apart through this method.
		if(!music.mute) {
			music.mute = true;
			button.sprite = muteSprite;
		} else {
			music.mute = false;
			button.sprite = unmuteSprite;
		}
	}
	void Start() {
		button = GetComponent<SpriteRenderer>();
		music = Camera.main.GetComponent<AudioSource>();
		music.mute = false;
		button.sprite = unmuteSprite;
	}
}
