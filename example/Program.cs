/*
 * Loads both ad managers' inspector values from a JSON file, then plays the game's calls against
 * them on simulated time. AddComponent already runs each component's Awake, so the JSON values are
 * set after Awake but before the first frame's Start. Each later argument is one call followed by
 * 15 simulated seconds, and the draw and reward counters are printed at the end.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;


/// <summary>
/// The start: does the host's part, what Unity does with a scene, then makes one game call per argument.
/// </summary>
public static class Program {

	public static void Main (string[] args){
		if (args.Length == 0) {
			Console.WriteLine ("usage: dotnet run --project example -- SETTINGS.json [video | wall:N]...");
			return;
		}
		GameObject goAds = new GameObject ("AdsManager");
		AdsManagerVideo C_Video = goAds.AddComponent<AdsManagerVideo> ();
		AdsManagerWall C_Wall = goAds.AddComponent<AdsManagerWall> ();

		//---------------------------------------- インスペクタ値の読込
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		options.Converters.Add (new JsonStringEnumConverter ());
		JsonElement root = JsonDocument.Parse (File.ReadAllText (args[0])).RootElement;
		C_Video.C_AdsDataVideo = root.GetProperty ("C_AdsDataVideo").Deserialize<AdsDataClass.AdsDataVideo> (options);
		C_Wall.C_AdsDataWall = root.GetProperty ("C_AdsDataWall").Deserialize<AdsDataClass.AdsDataWall> (options);

		// A zero length still runs one 0.5 s frame, so each Start runs before AwakeVideo.
		goAds.RunFrames (0f);
		C_Video.AwakeVideo ();

		//---------------------------------------- ゲームからの呼出し
		for (int i = 1; i < args.Length; i++) {
			Console.WriteLine ("---- " + args[i]);
			if (args[i] == "video") {
				C_Video.setDispersion ();
			} else if (args[i].StartsWith ("wall:")) {
				// An argument of "wall:3" becomes setShow(3); anything but a number after the
				// colon makes int.Parse throw.
				C_Wall.setShow (int.Parse (args[i].Substring (5)));
			}
			goAds.RunFrames (15f);
		}

		//---------------------------------------- 結果
		AdsDataClass.AdsDataVideo C_Data = C_Video.C_AdsDataVideo;
		Console.WriteLine ("Video draws: Unity Ads " + C_Data.iDispNumUnity + ", AP " + C_Data.iDispNumAP
			+ "; rewards: Unity Ads " + C_Data.C_VideoReward.iRewardNumUnity + ", AP " + C_Data.C_VideoReward.iRewardNumAP);
		for (int i = 0; i < C_Wall.C_AdsDataWall.CArr_AdsDataWallTarget.Length; i++) {
			AdsDataClass.AdsDataWallTarget C_Target = C_Wall.C_AdsDataWall.CArr_AdsDataWallTarget[i];
			// Targets are printed 1-based, the same numbering that setShow takes.
			Console.WriteLine ("Wall target " + (i + 1) + " (" + C_Target.E_AdnWall + "): AP " + C_Target.iDispNumAP + ", i-mobile " + C_Target.iDispNumIm);
		}
	}
}
