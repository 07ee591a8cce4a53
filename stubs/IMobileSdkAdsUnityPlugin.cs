// Stand-in for the i-mobile SDK's Unity plugin: serves no ads; a started spot's full-screen ad is logged as shown.
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin {
	// Registered spots, and whether each has been started.
	private static Dictionary<string, bool> dicSpotStarted = new Dictionary<string, bool>();

	public static void registerFullScreen (string publisherId, string mediaId, string spotId){
		Debug.Log ("■■■■■■i-mobile registerFullScreen " + publisherId + " " + mediaId + " " + spotId);
		dicSpotStarted[spotId] = false;
	}
	public static void start (string spotId){
		Debug.Log ("■■■■■■i-mobile start " + spotId);
		if (dicSpotStarted.ContainsKey (spotId)) {
			dicSpotStarted[spotId] = true;
		}
	}
	public static void show (string spotId){
		bool bStarted;
		dicSpotStarted.TryGetValue (spotId, out bStarted);
		Debug.Log ("■■■■■■i-mobile show " + spotId + (bStarted ? ": full-screen ad shown" : ": spot not started, nothing shown"));
	}
}
