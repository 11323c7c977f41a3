/*
 * Starts the in-app billing plugin with a key and the product list, then requests purchases for
 * named bundles.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    private string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    string[] SKUs = { "com.priberen.starbleswars.purchasebombs", "com.priberen.starbleswars.purchasehammers", "com.priberen.starbleswars.purchasehourglasses", "com.priberen.starbleswars.purchaseall" };

    // Use this for initialization
    void Start()
    {
        GoogleIAB.init(key);
        // The inventory query asks about all four products that Buy can request.
        GoogleIAB.queryInventory(SKUs);
    }

    //--------------------------------------------------//
    public static void Buy( string item ) 
    { 
        // Each case shows the device's busy indicator before it starts the purchase, and an
        // unknown item does nothing.
        switch(item)
        {
            case "bombs":
            Handheld.StartActivityIndicator();
                GoogleIAB.purchaseProduct("com.priberen.starbleswars.purchasebombs");
            break;
            case "hammers":
            Handheld.StartActivityIndicator();
                GoogleIAB.purchaseProduct("com.priberen.starbleswars.purchasehammers");
            break;
            case "hourglasses":
            Handheld.StartActivityIndicator();
                GoogleIAB.purchaseProduct("com.priberen.starbleswars.purchasehourglasses");
            break;
            case "all":
                Handheld.StartActivityIndicator();
                GoogleIAB.purchaseProduct("com.priberen.starbleswars.purchaseall");
            break;
        }
    }
}
