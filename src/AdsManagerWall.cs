/*
 * Shows offerwall ads from AP and i-mobile for numbered targets, each set to one network or to a
 * rate-based split between them. Start enables each network whose keys are configured. setShow
 * then routes a 1-based target number to showAP, showIm or the per-target draw in setDispersion.
 */
using UnityEngine;
using System;


public class AdsManagerWall : MonoBehaviour {

	public int iWakkTargetNumInspector;
	
	public AdsDataClass.AdsDataWall C_AdsDataWall = new AdsDataClass.AdsDataWall();
	
	void Awake () {
		DontDestroyOnLoad (this);
	}
	void Start () {
		if (C_AdsDataWall.APApiKey!=null && C_AdsDataWall.APApiKey!=string.Empty) {
			C_AdsDataWall.bUseAP = true;
			APUnityPlugin.SendUUID();
		}	
		if (C_AdsDataWall.ImPublisherId!=null && C_AdsDataWall.ImPublisherId!=string.Empty && C_AdsDataWall.ImMediaId!=null && C_AdsDataWall.ImMediaId!=string.Empty && C_AdsDataWall.ImSpotId!=null && C_AdsDataWall.ImSpotId!=string.Empty) {
			C_AdsDataWall.bUseIm = true;
			
			IMobileSdkAdsUnityPlugin.registerFullScreen (C_AdsDataWall.ImPublisherId, C_AdsDataWall.ImMediaId, C_AdsDataWall.ImSpotId);
			IMobileSdkAdsUnityPlugin.start (C_AdsDataWall.ImSpotId);
		}
	}

	//---------------------------------------- 表示イベント
	public void setShow (int iTarget){
		// iTarget is 1-based, so target 1 reads the first array entry.
		switch (C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].E_AdnWall) {
		case AdsDataClass.enumAdnWall.AP:
			showAP();
			break;
		case AdsDataClass.enumAdnWall.imobile:
			showIm();
			break;
		case AdsDataClass.enumAdnWall.Distribution:
			setDispersion(iTarget);
			break;
		}
	}
	
	//---------------------------------------- 表示
	private void returnPopup(string arg){
	}

	private void showAP(){
		// Shows nothing unless Start found an AP key.
		if (C_AdsDataWall.bUseAP == true) {
			APUnityPluginSetting parameters = new APUnityPluginSetting ();
			
			parameters.setParam (APUnityPluginSetting.onStatusArea, true);
			parameters.setParam (APUnityPluginSetting.orientation, "UIInterfaceOrientationPortrait");
			parameters.setParam (APUnityPluginSetting.isClose, true);
			parameters.setParam (APUnityPluginSetting.AndroidAppKey, C_AdsDataWall.APApiKey);
			
			APUnityPlugin.show (parameters);
		}
	}
	private void showIm(){
		if (C_AdsDataWall.bUseIm == true) {
			IMobileSdkAdsUnityPlugin.show(C_AdsDataWall.ImSpotId);
		}
	}

	private void setDispersion(int iTarget){
		// Same cycle rule as the video draw: the rates give plays per cycle for each network, and
		// once the remaining count reaches zero, both counts reset.
		int iPathMax = C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iRateAP + C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iRateIm;
		int iCurrentNum = C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iDispNumAP + C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iDispNumIm;
		int iCurrentZan = iPathMax - iCurrentNum;

		//---------- 残りゼロの場合、新たに再構築 ---------
		if (iCurrentZan <= 0) {
			C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iDispNumAP = 0;
			C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iDispNumIm = 0;
			iCurrentZan = iPathMax;
		}

		//---------- 抽選にて振り分け ---------
		int iToss = UnityEngine.Random.Range (1,iCurrentZan+1);
		if (iToss <= C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iRateAP - C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iDispNumAP) {
			C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iDispNumAP += 1;
			showAP ();
			
		} else if (iToss <= iCurrentZan) {
			C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iDispNumIm += 1;
			showIm ();
			
		} else if (C_AdsDataWall.bUseAP == true) {
			C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iDispNumAP += 1;
			showAP ();
			
		} else if (C_AdsDataWall.bUseIm == true) {
			C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].iDispNumIm += 1;
			showIm ();
		}
	}
}
