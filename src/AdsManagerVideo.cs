/*
 * Plays rewarded video ads from Unity Ads and an AP video plugin, splitting plays between them by
 * configured rates. AwakeVideo copies the Android IDs into the active fields and initializes Unity
 * Ads. setDispersion then draws which network serves each request. A Unity play goes through
 * showExecUnityAds and grants a reward on a finished result. An AP play runs as a coroutine that
 * chains plugin init, prepare and trigger load through callbacks, which set flags the coroutine
 * polls, and the bIsAPExec flag keeps one AP play at a time.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Collections;
using System.Collections.Generic;


public class AdsManagerVideo : MonoBehaviour {

	/// <summary>
	/// Set in Awake and passed to the AP plugin as the object that receives its callbacks.
	/// </summary>
	private string ObjectName;

	public AdsDataClass.AdsDataVideo C_AdsDataVideo = new AdsDataClass.AdsDataVideo();


	private string APImageUrl = string.Empty;
	private string APCreativeId = string.Empty;
	private string APTriggerKey = string.Empty;
	
	/// <summary>
	/// True from APPlay until a play or endcard callback, or an init timeout, clears it; while
	/// true, APPlay returns at once.
	/// </summary>
	private bool bIsAPExec;
	/// <summary>
	/// Set by the prepare callbacks and polled by scAPPlay; APPlay clears both flags so a success
	/// from an earlier run is not read.
	/// </summary>
	private bool bAPIsInitSuccess;
	private bool bAPIsLoadedTriggerSuccess;

	//---------------------------------------- 初期化イベント
	void Awake(){
		DontDestroyOnLoad (this);
		ObjectName = name;
	}

	//---------------------------------------- 更新イベント
	void Update () {
		// Logs on every frame while Unity Ads has nothing ready, including when it was never
		// initialized.
		if (Advertisement.isReady () == false) {
			Debug.Log ("■■■■■■Unity Ads isReady False■■■■■■");
		}
	}

	//---------------------------------------- 起動イベント
	public void AwakeVideo(){
		C_AdsDataVideo.UnityAdsGameId = C_AdsDataVideo.UnityAdsGameId_Android;
		C_AdsDataVideo.APSecretKey = C_AdsDataVideo.APSecretKey_Android;

		// UnityAdsInit runs even without a game ID, so that it zeroes iRateUnity.
		UnityAdsInit ();
	}

	//---------------------------------------- UnityAds初期化・読込
	public void UnityAdsInit (){
		Debug.Log ("■■■■■■UnityAds Init Exec");

		// Unity Ads is used only when the platform supports it, its rate is positive and a game ID
		// is set.
		if (Advertisement.isSupported == true && 0 < C_AdsDataVideo.iRateUnity && C_AdsDataVideo.UnityAdsGameId!=null && C_AdsDataVideo.UnityAdsGameId!=string.Empty) {
			C_AdsDataVideo.bUseUnity = true;
			bool bDebug = false;
			Advertisement.allowPrecache = true;
			Advertisement.Initialize (C_AdsDataVideo.UnityAdsGameId,bDebug);
		} else {
			C_AdsDataVideo.bUseUnity = false;
			C_AdsDataVideo.iRateUnity = 0;
		}
	}

	//---------------------------------------- UnityAds表示
	public void showExecUnityAds(){
		// When Unity Ads is off or not ready this does nothing, so a request can end with no ad
		// shown.
		if (C_AdsDataVideo.bUseUnity == true && Advertisement.isReady () == true) {
			ShowOptions options = new ShowOptions();
			options.pause = true;
			options.resultCallback = result => {
				switch (result){
				case ShowResult.Failed:
					FailedUnityAds ();
					break;
				case ShowResult.Skipped:
					SkippedUnityAds ();
					break;
				case ShowResult.Finished:
					FinishUnityAds ();
					break;
				}
			};
			Advertisement.Show(null,options);
		}
	}
	private void FailedUnityAds(){
		// Rerunning init may also turn Unity Ads off and zero its rate.
		UnityAdsInit ();
	}
	private void SkippedUnityAds(){
	}
	private void FinishUnityAds(){
		C_AdsDataVideo.C_VideoReward.setVideoRewardUnity (C_AdsDataVideo.UnityAdsGameId);
	}

	//---------------------------------------- APVideo初期化
	private void APInit(){
		APUnityPluginSetting parameters = new APUnityPluginSetting ();
		parameters.setParam(APUnityPluginSetting.AndroidVideoAdAppKey, C_AdsDataVideo.APAppKey_Android);
		parameters.setParam(APUnityPluginSetting.callbackInitVideoAdObject, ObjectName);

		// On success, APInitVideoAdSuccess requests the prepare step, and the prepare step's
		// success sets bAPIsInitSuccess.
		APUnityPlugin.InitVideoAdd(parameters, APInitVideoAdSuccess, APInitVideoAdFailure);
	}
	private void APInitVideoAdSuccess(){
		APUnityPluginSetting parameters = new APUnityPluginSetting ();
		parameters.setParam(APUnityPluginSetting.callbackPrepareAdDelegateObject, ObjectName);

		APUnityPlugin.PrepareAdDelegate(parameters, APPrepareAdSuccess, APPrepareAdFailure);
	}
	private void APInitVideoAdFailure(string error){
	}

	//---------------------------------------- APInit
	private void APPrepareAdSuccess(){
		bAPIsInitSuccess = true;
	}
	private void APPrepareAdFailure(string error){
		bAPIsInitSuccess = false;
	}

	//---------------------------------------- APVideo孔先取得
	private void APLoadTrigger(){
		APUnityPluginSetting parameters = new APUnityPluginSetting ();
		parameters.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, C_AdsDataVideo.APTriggerKey_Android);
		parameters.setParam(APUnityPluginSetting.callbackLoadTriggerObject, ObjectName);
		
		APUnityPlugin.LoadTrigger(parameters, APLoadTriggerSuccess, APLoadTriggerFailure);
	}

	//---------------------------------------- APLoadTrigger処理
	private void APLoadTriggerSuccess(string responseText){
		bAPIsLoadedTriggerSuccess = true;

		Dictionary<string, string> ret = APUnityPlugin.parseObjectToDictionary(responseText);
		APImageUrl = APUnityPlugin.getTriggerUrl(ret);
		APTriggerKey = APUnityPlugin.getTriggerKey(ret);
		APCreativeId = APUnityPlugin.getCreativeId(ret);
	}
	private void APLoadTriggerFailure(string error){
	}

	//---------------------------------------- APVideo呼出し
	public void APPlay(){
		if (bIsAPExec==true) {
			return;
		}
		bIsAPExec = true;

		bAPIsLoadedTriggerSuccess = false;
		bAPIsInitSuccess = false;

		// Stopping by name first keeps a single scAPPlay running.
		StopCoroutine ("scAPPlay");
		StartCoroutine ("scAPPlay");
	}
	private IEnumerator scAPPlay(){
		int iRetryNum = 0;

		//---------- 最大回数までリトライ ---------
		APInit ();
		// Waits at most iAPInitTryMaxNum times fAPInitWaitTime seconds; with 3 tries of 2 seconds,
		// the last check comes after 6 seconds.
		while (bAPIsInitSuccess == false && iRetryNum < C_AdsDataVideo.iAPInitTryMaxNum) {
			iRetryNum++;
			yield return new WaitForSeconds (C_AdsDataVideo.fAPInitWaitTime);
		}
		if (bAPIsInitSuccess == false) {
			bIsAPExec = false;
			bAPIsInitSuccess = false;
			bAPIsLoadedTriggerSuccess = false;
			yield break;
		}

		//---------- リトライは無限ループなので注意 ---------
		while (bAPIsLoadedTriggerSuccess == false) {
			// Repeats every half second with no cap until the trigger callback sets the flag;
			// bIsAPExec stays true meanwhile, so other APPlay calls are ignored.
			APLoadTrigger ();
			yield return new WaitForSeconds (0.5f);
		}

		//---------- 開始 ---------
		string strUserId = APUnityPlugin.CreateRegisteredUserId (15);
		
		// 画面向き指定
		Screen.orientation = ScreenOrientation.Portrait;
		
		// 起動パラメータの設定
		APUnityPluginSetting parameters = new APUnityPluginSetting ();
		
		// 必須項目
		parameters.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, C_AdsDataVideo.APTriggerKey_Android);
		parameters.setParam(APUnityPluginSetting.AndroidVideoAdSecretKey, C_AdsDataVideo.APSecretKey_Android);
		
		// 任意項目
		parameters.setParam(APUnityPluginSetting.AndroidVideoAdCreativeId, APCreativeId);
		parameters.setParam(APUnityPluginSetting.AndroidVideoAdUserId, strUserId);

		// コールバック用のオブジェクト名("OnTriggerClick","OnConversion","OnCheckConversion","OnClose", "OnConversionError","OnCheckConversionError"を受け取る)
		parameters.setParam(APUnityPluginSetting.callbackOnTriggerClickObject, ObjectName);

		// The reward is granted only in the endcard close callback.
		parameters.setParam(APUnityPluginSetting.isReceiveEndcardEventNotification, true);
		
		// 動画広告再生処理(トリガーをクリックしたときに動画広告が再生されます。)
		APUnityPlugin.OnTriggerClick(parameters, APVideoAdPlaySuccess, APVideoAdPlayFailure, APVideoAdEndcardClose, APVideoAdEndcardFailure);
	}

	// 動画広告再生処理が完了したらcallbackが呼ばれ、以下の処理が自動で呼ばれます。
	//--------動画広告再生成功-----
	private void APVideoAdPlaySuccess(string responseText) {
		// Each play and endcard callback clears bIsAPExec so the next APPlay can run.
		bIsAPExec = false;
	}
	private void APVideoAdPlayFailure(string error) {
		bIsAPExec = false;
	}
	//-------動画広告エンドカード終了通知
	private void APVideoAdEndcardClose() {
		bIsAPExec = false;
		// APSecretKey was copied from the Android key in AwakeVideo.
		C_AdsDataVideo.C_VideoReward.setVideoRewardAP (C_AdsDataVideo.APSecretKey);
	}
	private void APVideoAdEndcardFailure(string error) {
		bIsAPExec = false;
	}



	//---------------------------------------- 表示数管理
	public void setDispersion(){
		int iPathMax;

		//---------- 残りゼロなら表示数をリセット ---------
		int iCurrentNum = C_AdsDataVideo.iDispNumUnity + C_AdsDataVideo.iDispNumAP;
		// Plays left in the current cycle: the rates give each network's plays per cycle, and the
		// counts give the plays so far; at zero, both counts reset.
		iPathMax = C_AdsDataVideo.iRateUnity + C_AdsDataVideo.iRateAP - iCurrentNum;
		if (iPathMax <= 0) {
			C_AdsDataVideo.iDispNumUnity = 0;
			C_AdsDataVideo.iDispNumAP = 0;

			iPathMax = C_AdsDataVideo.iRateUnity + C_AdsDataVideo.iRateAP;
		}

		//---------- 抽選 ---------
		int iToss = UnityEngine.Random.Range (1,iPathMax+1);
		if (iToss <= C_AdsDataVideo.iRateUnity - C_AdsDataVideo.iDispNumUnity) {
			// The count rises before the show call, so it counts even when no ad ends up shown.
			C_AdsDataVideo.iDispNumUnity += 1;
			showExecUnityAds ();

		} else if (iToss <= iPathMax) {
			C_AdsDataVideo.iDispNumAP += 1;
			APPlay ();

		} else {
			// Reached only when iPathMax is below 1, as when both rates are zero.
			showExecUnityAds ();
		}
	}
}
