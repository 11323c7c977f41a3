/*
 * Calls InitializeGPS, then loads the Level scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	IEnumerator Start() {
		 InitializeGPS();
		 yield return Application.LoadLevelAsync("Level");
	}

	public static void InitializeGPS() {
	}
}
