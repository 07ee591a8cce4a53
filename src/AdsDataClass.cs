/*
 * Holds the serializable settings and counters that the video and wall managers read and update,
 * plus the reward hook that counts and logs each granted video reward.
 */
using UnityEngine;


/// <summary>
/// Inspector values of AdsManagerVideo and AdsManagerWall, and the video reward they grant.
/// </summary>
public class AdsDataClass {

	/// <summary>
	/// Distribution splits a wall target between AP and i-mobile by its two rates.
	/// </summary>
	public enum enumAdnWall { AP, imobile, Distribution }

	//---------------------------------------- 動画広告
	[System.Serializable]
	public class AdsDataVideo {
		public string UnityAdsGameId;
		public string UnityAdsGameId_Android;
		public string APSecretKey;
		public string APSecretKey_Android;
		public string APAppKey_Android;
		public string APTriggerKey_Android;

		/// <summary>
		/// Rates are weights within a draw cycle, and the draw counters count within the current
		/// cycle: with 3 and 1, the tests expect three Unity Ads draws and one AP draw per four
		/// calls.
		/// </summary>
		public int iRateUnity;
		public int iRateAP;
		public int iDispNumUnity;
		public int iDispNumAP;

		public int iAPInitTryMaxNum = 5;
		public float fAPInitWaitTime = 2f;
		public bool bUseUnity;

		public VideoReward C_VideoReward = new VideoReward();
	}

	//---------------------------------------- 動画報酬
	[System.Serializable]
	public class VideoReward {
		public int iRewardNumUnity;
		public int iRewardNumAP;

		/// <summary>
		/// The logged text carries the id, which the tests match on.
		/// </summary>
		public void setVideoRewardUnity(string strGameId){
			iRewardNumUnity++;
			Debug.Log ("■■■■■■Video Reward Unity Ads " + strGameId);
		}
		public void setVideoRewardAP(string strSecretKey){
			iRewardNumAP++;
			Debug.Log ("■■■■■■Video Reward AP " + strSecretKey);
		}
	}

	//---------------------------------------- ウォール広告
	[System.Serializable]
	public class AdsDataWall {
		public string APApiKey;
		public string ImPublisherId;
		public string ImMediaId;
		public string ImSpotId;
		public bool bUseAP;
		public bool bUseIm;

		public AdsDataWallTarget[] CArr_AdsDataWallTarget;
	}
	[System.Serializable]
	public class AdsDataWallTarget {
		public enumAdnWall E_AdnWall;
		public int iRateAP;
		public int iRateIm;
		public int iDispNumAP;
		public int iDispNumIm;
	}
}
