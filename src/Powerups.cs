/*
 * Tracks the hammer, hourglass and bomb powerups, reads clicks on their buttons and shows charges
 * and glow effects. Charges live in PlayerPrefs, while hammerHits, turnsToSkip and bombsToPlace
 * are static counters that NextBalls and other callers read. Update checks that a charge remains
 * before calling an activate method. Each activate method spends one charge, adds to its counter
 * and starts a glow. FixedUpdate stops a glow once its counter is back to zero.
 */
using UnityEngine;

public class Powerups : MonoBehaviour {

	public static int turnsToSkip = 0;
    public static int hammerHits, bombsToPlace;
    public Texture2D clepsidraTexture, hammerTexture;

    private static TextMesh bombText, hammerText, clepsidraText;
    public static float timeOfBombClick;
    private static ParticleSystem hammerGlow, bombGlow, hourglassGlow;

    //--------------------------------------------------//
    public static void activateHammer( int hits = 1 ) 
    {
        Tutorial.Show("hammer");
		if(MouseControls.selectedBall)
		{
            MouseControls.deselectBall();
		}
		
		// No charge check is made here: the value is written back minus one whatever it was, so
		// callers outside Update must check it.
		PlayerPrefs.SetInt("HammerCharges", PlayerPrefs.GetInt("HammerCharges") - 1);
		
		hammerHits += hits;
		hammerGlow.Play();
	}

    //--------------------------------------------------//
    public static void activateClepsidra( int turns = 1 ) 
    {
        Tutorial.Show("hourglass");
		// Unlike the hammer and bomb, the hourglass keeps any selected ball and plays a sound.
		Sounds.objRef.audio.PlayOneShot(Sounds.objRef.clepSound);
		
		PlayerPrefs.SetInt("HourglassCharges", PlayerPrefs.GetInt("HourglassCharges") - 1);
		
		turnsToSkip += turns;
		hourglassGlow.Play();
	}

    //--------------------------------------------------//
    public static void activateBomb( int nrOfBombs = 1 ) 
    {
        Tutorial.Show("bomb");
		if(MouseControls.selectedBall)
		{
			MouseControls.deselectBall();
		}
		
		PlayerPrefs.SetInt("BombCharges", PlayerPrefs.GetInt("BombCharges") - 1);
		
        // Records when the bomb was chosen, for code that needs to time the placement from that
        // moment.
        timeOfBombClick = Time.time;
		bombsToPlace += nrOfBombs;
		bombGlow.Play();
	}

	//--------------------------------------------------//
	void Start () 
	{
		// The counters are static, so they are cleared here; otherwise values from an earlier
		// scene load would carry over.
		bombsToPlace = 
			hammerHits = 
			turnsToSkip
			= 0;

        bombText = GameObject.Find("Bomb Text").GetComponent<TextMesh>();
        hammerText = GameObject.Find("Hammer Text").GetComponent<TextMesh>();
        clepsidraText = GameObject.Find("Clepsidra Text").GetComponent<TextMesh>();

        hammerGlow = GameObject.Find("Ciocan GUI").GetComponent<ParticleSystem>();
        bombGlow = GameObject.Find("Bomba GUI").GetComponent<ParticleSystem>();
        hourglassGlow = GameObject.Find("Clepsidra GUI").GetComponent<ParticleSystem>();
	}

    //--------------------------------------------------//
    void FixedUpdate()
    {
        // Texts are rebuilt from PlayerPrefs on each step, so purchases and charges spent
        // elsewhere show up without extra calls.
        bombText.text = "" + PlayerPrefs.GetInt("BombCharges");
        hammerText.text = "" + PlayerPrefs.GetInt("HammerCharges");
        clepsidraText.text = "" + PlayerPrefs.GetInt("HourglassCharges");
		
		if(hammerHits == 0)
			hammerGlow.Stop();

        if(turnsToSkip == 0)
            hourglassGlow.Stop();

		if(bombsToPlace == 0)
			bombGlow.Stop();
    }

	//--------------------------------------------------//
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
            // A zero direction makes the raycast act as a point test at the clicked world
            // position.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        
            if (hit)
			{
				// The object is looked up again by overlapping the hit collider's own position,
				// and its name picks the action.
				GameObject hitObject = Physics2D.OverlapPoint(hit.collider.transform.position).gameObject;
				
				if(hitObject.name == "Ciocan GUI" && PlayerPrefs.GetInt("HammerCharges") > 0)
				{
					activateHammer();
				}
				else if(hitObject.name == "Clepsidra GUI" && PlayerPrefs.GetInt("HourglassCharges") > 0)
				{
					activateClepsidra();
				}	
                else if(hitObject.name == "Bomba GUI" && PlayerPrefs.GetInt("BombCharges") > 0)
                {
                    activateBomb();
				}
                else if(hitObject.name.IndexOf("GUI") != -1)
                {
                    Tutorial.Show("charges");
                }
			}
		}
	}

}
