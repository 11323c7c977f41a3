// Stand-in for the Google Play billing plug-in: no store is reached; every purchase answers unpaid
// and grants nothing.
using UnityEngine;

public class GoogleIAB {
	public static void init(string publicKey) { Debug.Log("billing: service started"); }
	public static void queryInventory(string[] skus) { Debug.Log("billing: inventory queried for " + string.Join(", ", skus)); }
	public static void purchaseProduct(string sku) { Debug.Log("billing: the purchase of " + sku + " was not paid"); }
}
