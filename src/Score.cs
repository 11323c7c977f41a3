/*
 * Holds the static score, adds points per match and writes the total to the Score Text mesh.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	public static int score = 0;

    static TextMesh displayedText;

    //--------------------------------------------------//
    public static void increaseScore( int matches, bool bonus = false ) 
    {
		// The score grows with the match size and the number of colors: 5 matches on 4 colors give
		// 50+0+0 = 50, and 6 matches on 5 colors give 60+10+15 = 85.
		int scoreGained = 
			matches * 10 + 
			(matches - 5) * 10 + 
			(Spawner.ballColors - 4) * 15;
		
		score += scoreGained;

        // A bonus score skips the popup on the selected ball and the reward sounds, so it doesn't
        // need MouseControls.selectedBall to be set.
        if (!bonus)
        {
            MouseControls.selectedBall.GetComponent<Ball>().showScore(scoreGained);

            if(matches >= 6)
            {
                Sounds.objRef.audio.PlayOneShot(Sounds.objRef.matchSound);	
            }

            if(matches >= 7)
            {
                // Any match of 7 or more gives one free hammer charge.
                PlayerPrefs.SetInt("HammerCharges", PlayerPrefs.GetInt("HammerCharges") + 1);
                Tutorial.Show("7plus");
            }
        }
		
		updateText();
	}

    //--------------------------------------------------//
    public static void updateText() 
    {
        displayedText.text = score + "";
    }

	//--------------------------------------------------//
	void Start () 
	{
		//Resetam scorul
		score = 0;

        displayedText = GameObject.Find("Score Text").GetComponent<TextMesh>();
	}
}
