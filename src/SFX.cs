/*
 * Mutes and unmutes the audio source on the Controls object and swaps this button's sprite to
 * match. Start always begins unmuted.
 */
using UnityEngine;

public class SFX : MonoBehaviour {

	public Sprite muteSprite, unmuteSprite;

    private SpriteRenderer button;
	private AudioSource sfx;

	// Use this for initialization
	void Start () {
		
		button = GetComponent<SpriteRenderer>();
		sfx = GameObject.Find("Controls").GetComponent<AudioSource>();
		sfx.mute = false;
		button.sprite = unmuteSprite;
	}

	//-----------------------------//
	public void Toggle(){
		
		// The current mute flag decides the direction, so each call flips both the sound and the
		// icon.
		if(!sfx.mute){
            sfx.mute = true;
            button.sprite = muteSprite;
        } else {
            sfx.mute = false;
            button.sprite = unmuteSprite;
        }
	}

}
