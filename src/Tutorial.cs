/*
 * Shows one-time tutorial popups and a cycling tutorial list in the menu. Show picks a message by
 * trigger key, records in PlayerPrefs that it was seen and calls Display. Display moves the popup
 * toward its on-screen position and enables the dismiss collider after a second. GoAway sends it
 * back up. Update eases the popup toward targetPos each frame. The static fields are filled in
 * Start, so Show and GoAway need it to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
    private TextMesh theText;
    /// <summary>
    /// showPos and hidePos differ only in height, so the popup slides straight up and down.
    /// </summary>
    private Vector3 showPos = new Vector3(4.1f, -7.6f, -6),
                    hidePos = new Vector3(4.1f, 10f, -6),
                    targetPos;
    private bool isDisplaying;
    private static BoxCollider2D cameraShadow;
    private static Tutorial objRef;
    private static Collider2D dismissColl;
    private static TextMesh menuText;
    
    //--------------------------------------------------//
    private static string bombTut = "The bomb explodes every other\nball on the board of the\nsame color as the matched ones.",
                          hammTut = "The hammer breaks a marble or\npowerup on the board\nwithout costing you a turn.",
                          hourTut = "The hourglass freezes time\non the next turn, spawning\nno additional balls.",
                          ventTut = "The ventilator pushes balls\nneighbouring it as far as\nthey can go.",
                          multiTut = "Upon matching 7 or more marbles,\nyou receive a hammer charge.",
                          diagTut = "You can match 5 or more marbles\non a row, column or diagonal.",
                          chargTut = "You start with 5 charges of each\npowerup, but you can buy more\nin the shop.",
                          diffTut = "You can always change the\ndifficulty from the in game\nmenu button.";

    /// <summary>
    /// Order sets the sequence that nextTut steps through in the menu.
    /// </summary>
    private static string[] messages = {  
                                                     bombTut,
                                                     hammTut,
                                                     hourTut,
                                                     ventTut,
                                                     multiTut,
                                                     diagTut,
                                                     chargTut,
                                                     diffTut
    };

    /// <summary>
    /// Never reset and only incremented, so the modulo in nextTut keeps the index in range.
    /// </summary>
    private static int currMessage = 0;
    public static void Show(string trigger)
    {
        // This message is kept for any trigger that no case names.
        string message = "ERROR !\nInvalid parameter\nsent to the tutorial function";

        switch (trigger)
        {
            case "bomb":
                message = bombTut;
            break;
            case "hammer":
                message = hammTut;
            break;
            case "hourglass":
                message = hourTut;
            break;
            case "ventilator":
                message = ventTut;
            break;
            case "7plus":
                message = multiTut;
            break;
            case "diagonal":
                message = diagTut;
            break;
            case "charges":
                message = chargTut;
            break;
            case "difficulty":
                message = diffTut;
            break;
        }

        // The key is the trigger plus "Tut", such as "bombTut". The error message ignores this
        // flag, so an unknown trigger can show every time.
        if (PlayerPrefs.GetInt(trigger + "Tut", 0) == 0 || message.Split(' ')[0] == "ERROR")
        {
            // While a popup is up or the camera shadow collider is on, nothing is shown and the
            // flag isn't set, so that tutorial can show again later.
            if (!objRef.isDisplaying && !cameraShadow.enabled)
            {
                PlayerPrefs.SetInt(trigger + "Tut", 1);
                objRef.Display(message);
            }
        }
    }

    //--------------------------------------------------//
    public static void nextTut()
    {
        // With 8 messages, the eighth call returns to the first one.
        menuText.text = messages[++currMessage % messages.Length];
    }

    //--------------------------------------------------//
    void Display( string message ) 
    { 
        isDisplaying = true;
        theText.text = message;
        targetPos = showPos;

        // Only the dismiss collider waits; the slide begins at once through targetPos in Update.
        StartCoroutine(WaitAndEnable());
    }

    //--------------------------------------------------//
    IEnumerator WaitAndEnable() 
    {
        yield return new WaitForSeconds(1);

        // The one-second wait keeps a quick click from closing the popup before the player has
        // read it.
        dismissColl.enabled = true;
    }

    //--------------------------------------------------//
    public static void GoAway() 
    {
        // Clearing isDisplaying lets Show open the next popup right away, even while this one is
        // still sliding up.
        objRef.targetPos = objRef.hidePos;
        objRef.isDisplaying = false;
        dismissColl.enabled = false;
    }

    //--------------------------------------------------//
    // Use this for initialization
	void Start () 
    {
        cameraShadow = GameObject.Find("Camera Shadow").GetComponent<BoxCollider2D>();
        theText = GetComponentInChildren<TextMesh>();
        // objRef is found by name rather than set to this, so it points at the Tutorial on
        // "Tutorial Popup" whichever object runs this Start.
        objRef = GameObject.Find("Tutorial Popup").GetComponent<Tutorial>();
        dismissColl = GameObject.Find("Dismiss Tut").GetComponent<CircleCollider2D>();
        // Starting at hidePos with targetPos equal keeps Update from moving the popup until
        // Display is called.
        transform.position = targetPos = hidePos;

        dismissColl.enabled = false;

        menuText = GameObject.Find("Tut Menu Text").GetComponent<TextMesh>();
        menuText.text = messages[currMessage];
	}

    // Update is called once per frame
    void Update()
    {
        // The 0.1 threshold ends the easing, since a fixed-fraction lerp would keep getting closer
        // without ever arriving.
        if (Vector2.Distance(transform.position, targetPos) > 0.1f)
        {
            // Each frame covers 10% of the remaining distance, so the popup slows as it nears the
            // target.
            transform.position = Vector3.Lerp(transform.position, targetPos, 0.1f);
        }
    }
}
