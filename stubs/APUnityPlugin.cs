// Stand-in for the AP ad SDK's Unity plugin: serves no ads; each call logs what it was asked and answers from it.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class APUnityPluginSetting {
	public const string AndroidAppKey = "AndroidAppKey", onStatusArea = "onStatusArea", orientation = "orientation", isClose = "isClose";
	public const string AndroidVideoAdAppKey = "AndroidVideoAdAppKey", AndroidVideoAdTriggerKey = "AndroidVideoAdTriggerKey",
		AndroidVideoAdSecretKey = "AndroidVideoAdSecretKey", AndroidVideoAdCreativeId = "AndroidVideoAdCreativeId",
		AndroidVideoAdUserId = "AndroidVideoAdUserId", isReceiveEndcardEventNotification = "isReceiveEndcardEventNotification";
	public const string callbackInitVideoAdObject = "callbackInitVideoAdObject", callbackPrepareAdDelegateObject = "callbackPrepareAdDelegateObject",
		callbackLoadTriggerObject = "callbackLoadTriggerObject", callbackOnTriggerClickObject = "callbackOnTriggerClickObject";

	private Dictionary<string, object> dicParam = new Dictionary<string, object>();

	public void setParam (string key, object value){
		dicParam[key] = value;
	}
	internal string getParam (string key){
		object value;
		dicParam.TryGetValue (key, out value);
		return Convert.ToString (value);
	}
	public override string ToString (){
		return string.Join (" ", dicParam);
	}
}

public static class APUnityPlugin {

	private static void log (string strCall, object asked){
		Debug.Log ("■■■■■■AP " + strCall + " " + asked);
	}

	//---------------------------------------- ウォール
	public static void SendUUID (){
		log ("SendUUID", string.Empty);
	}
	public static void show (APUnityPluginSetting parameters){
		log (parameters.getParam (APUnityPluginSetting.AndroidAppKey) == string.Empty ? "show: no app key, nothing shown" : "show: wall shown", parameters);
	}

	//---------------------------------------- 動画
	public static void InitVideoAdd (APUnityPluginSetting parameters, Action onSuccess, Action<string> onFailure){
		log ("InitVideoAdd", parameters);
		if (parameters.getParam (APUnityPluginSetting.AndroidVideoAdAppKey) == string.Empty) {
			onFailure ("no app key");
		} else {
			onSuccess ();
		}
	}
	public static void PrepareAdDelegate (APUnityPluginSetting parameters, Action onSuccess, Action<string> onFailure){
		log ("PrepareAdDelegate", parameters);
		onSuccess ();
	}
	public static void LoadTrigger (APUnityPluginSetting parameters, Action<string> onSuccess, Action<string> onFailure){
		log ("LoadTrigger", parameters);
		string strKey = parameters.getParam (APUnityPluginSetting.AndroidVideoAdTriggerKey);
		if (strKey == string.Empty) {
			onFailure ("no trigger key");
			return;
		}
		onSuccess (JsonSerializer.Serialize (new Dictionary<string, string> {
			{ "triggerKey", strKey }, { "triggerUrl", "trigger/" + strKey + ".png" }, { "creativeId", "creative-" + strKey } }));
	}
	public static Dictionary<string, string> parseObjectToDictionary (string responseText){
		return JsonSerializer.Deserialize<Dictionary<string, string>> (responseText);
	}
	public static string getTriggerUrl (Dictionary<string, string> dic){
		return dic["triggerUrl"];
	}
	public static string getTriggerKey (Dictionary<string, string> dic){
		return dic["triggerKey"];
	}
	public static string getCreativeId (Dictionary<string, string> dic){
		return dic["creativeId"];
	}
	public static string CreateRegisteredUserId (int length){
		return new string (System.Random.Shared.GetItems<char> ("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length));
	}
	public static void OnTriggerClick (APUnityPluginSetting parameters, Action<string> onPlaySuccess, Action<string> onPlayFailure, Action onEndcardClose, Action<string> onEndcardFailure){
		log ("OnTriggerClick", parameters);
		if (parameters.getParam (APUnityPluginSetting.AndroidVideoAdTriggerKey) == string.Empty || parameters.getParam (APUnityPluginSetting.AndroidVideoAdSecretKey) == string.Empty) {
			onPlayFailure ("no trigger key or secret key");
			return;
		}
		log ("video played", string.Empty);
		onPlaySuccess (parameters.getParam (APUnityPluginSetting.AndroidVideoAdCreativeId));
		if (parameters.getParam (APUnityPluginSetting.isReceiveEndcardEventNotification) == bool.TrueString) {
			log ("end card closed", string.Empty);
			onEndcardClose ();
		}
	}
}
