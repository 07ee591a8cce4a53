// Stand-in for the Unity Ads SDK: serves no ads; a shown video ends with the viewer's result, Finished unless a test sets another.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static readonly bool isSupported = true;
		public static bool allowPrecache;
		public static ShowResult viewerResult = ShowResult.Finished;
		private static string gameId;

		public static void Initialize (string appId, bool testMode){
			Debug.Log ("■■■■■■Unity Ads Initialize " + appId);
			gameId = appId;
		}
		public static bool isReady (){
			return string.IsNullOrEmpty (gameId) == false;
		}
		public static void Show (string zoneId, ShowOptions options){
			Debug.Log ("■■■■■■Unity Ads Show " + gameId + " " + viewerResult);
			options.resultCallback (viewerResult);
		}
	}
}
