/*
 * Makes sure the ad-block flag exists, defaulting it to 0 so ads are shown. It then initializes
 * the Soomla store with the game's catalogue and, one frame later, stops the in-app billing
 * service running in the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

public class StoreInitializer : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        if (!PlayerPrefs.HasKey("AdsBlocked")) { PlayerPrefs.SetInt("AdsBlocked", 0); }
        SoomlaStore.Initialize(new SHexa_StoreAssets());
        StartCoroutine("WaitAndStop");
    }
	
    System.Collections.IEnumerator WaitAndStop()
    {
        // Yielding a plain value waits one frame before the service is stopped.
        yield return 1;
        SoomlaStore.StopIabServiceInBg();
    }
}
