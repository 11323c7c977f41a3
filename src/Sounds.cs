/*
 * Plays move and match sounds picked from a ball's color string, through the one static instance
 * that Start saves in objRef.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {

	public AudioClip error, moveWhite, moveBlack, moveRed, moveOrange, moveBlue, moveGreen, moveMulti;		
	public AudioClip matchWhite, matchBlack, matchRed, matchOrange, matchBlue, matchGreen, matchMulti;
	public AudioClip buttonSound, bombSound, ventSound, clepSound, hammSound, matchSound, loseSound;

    /// <summary>
    /// Set only in Start, so a static call made before that would find no instance.
    /// </summary>
    public static Sounds objRef;

    //--------------------------------------------------//
    public static void PlayMoveSound( string color )
    {
        // The error clip stays if no case matches.
        AudioClip helperClip = objRef.error;

        // A string with more than two space-separated words counts as a multi-colored ball.
        if (color.Split(' ').Length > 2)
        {
            helperClip = objRef.moveMulti;
        }
        else
        {
            // Only the first word is compared, so a one- or two-word string such as "verde x"
            // still picks the green clip.
            switch (color.Split(' ')[0])
            {
                case "alba":
                    helperClip = objRef.moveWhite;
                    break;
                case "neagra":
                    helperClip = objRef.moveBlack;
                    break;
                case "rosie":
                    helperClip = objRef.moveRed;
                    break;
                case "portocalie":
                    helperClip = objRef.moveOrange;
                    break;
                case "ablastra":
                    helperClip = objRef.moveBlue;
                    break;
                case "verde":
                    helperClip = objRef.moveGreen;
                    break;
            }
        }

        objRef.audio.PlayOneShot(helperClip);
    }

    //--------------------------------------------------//
    public static void PlayMatchSound( string color )
    {
        AudioClip helperClip = objRef.error;

        // The multi test matches PlayMoveSound, and the clip picked here is moveMulti.
        if (color.Split(' ').Length > 2)
        {
            helperClip = objRef.moveMulti;
        }
        else
        {
            // Here the whole string is compared, so only an exact name picks a match clip and
            // anything else keeps the error clip.
            switch (color)
            {
                case "alba":
                    helperClip = objRef.matchWhite;
                    break;
                case "neagra":
                    helperClip = objRef.matchBlack;
                    break;
                case "rosie":
                    helperClip = objRef.matchRed;
                    break;
                case "portocalie":
                    helperClip = objRef.matchOrange;
                    break;
                case "ablastra":
                    helperClip = objRef.matchBlue;
                    break;
                case "verde":
                    helperClip = objRef.matchGreen;
                    break;
            }
        }

        // PlayOneShot lets clips overlap instead of replacing one already playing.
        objRef.audio.PlayOneShot(helperClip);
    }

    //--------------------------------------------------//
    void Start() 
    { 
        objRef = this;
    }
}
