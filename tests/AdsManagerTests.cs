using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The stand-ins hold static state and the logs go to the console, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public static class Log {
	/// <summary>
	/// Swaps Console.Out for a buffer while the action runs and restores it in finally, so a
	/// throwing action still gives the console back; captured text is not echoed.
	/// </summary>
	public static string Of (Action action){
		TextWriter writerOld = Console.Out;
		StringWriter writer = new StringWriter ();
		Console.SetOut (writer);
		try {
			action ();
		} finally {
			Console.SetOut (writerOld);
		}
		return writer.ToString ();
	}
}

public class AdsManagerVideoTests {
	private GameObject goAds = new GameObject ("AdsManager");
	private AdsManagerVideo C_Video;
	private AdsDataClass.AdsDataVideo C_Data;

	/// <summary>
	/// Sets only the Android ids, which AwakeVideo is expected to copy into the plain fields, and a
	/// 3:1 split.
	/// </summary>
	public AdsManagerVideoTests (){
		C_Video = goAds.AddComponent<AdsManagerVideo> ();
		C_Data = C_Video.C_AdsDataVideo;
		C_Data.UnityAdsGameId_Android = "game";
		C_Data.APSecretKey_Android = "secret";
		C_Data.APAppKey_Android = "app";
		C_Data.APTriggerKey_Android = "trigger";
		C_Data.iRateUnity = 3;
		C_Data.iRateAP = 1;
		// viewerResult is static, so a value left by an earlier test is reset here.
		Advertisement.viewerResult = ShowResult.Finished;
	}

	[Fact]
	public void StartUpInitialisesUnityAdsWithTheAndroidIds (){
		C_Video.AwakeVideo ();
		Assert.Equal ("game", C_Data.UnityAdsGameId);
		Assert.Equal ("secret", C_Data.APSecretKey);
		Assert.True (C_Data.bUseUnity);
		Assert.True (Advertisement.isReady ());
	}

	[Fact]
	public void StartUpWithoutAGameIdLeavesUnityAdsOff (){
		C_Data.UnityAdsGameId_Android = string.Empty;
		// Clears the static game id that an earlier test may have set, so that isReady really
		// returns false.
		Advertisement.Initialize (string.Empty, false);
		C_Video.AwakeVideo ();
		Assert.Contains ("isReady False", Log.Of (() => goAds.RunFrames (0f)));
		Assert.False (C_Data.bUseUnity);
		Assert.Equal (0, C_Data.iRateUnity);

		C_Video.setDispersion ();
		Assert.Equal (1, C_Data.iDispNumAP);
	}

	[Fact]
	public void SplitGivesThreeUnityAdsAndOneAPEachFourCallsThenResets (){
		C_Video.AwakeVideo ();
		for (int i = 0; i < 4; i++) {
			C_Video.setDispersion ();
			goAds.RunFrames (15f);
		}
		Assert.Equal (3, C_Data.iDispNumUnity);
		Assert.Equal (1, C_Data.iDispNumAP);
		Assert.Equal (3, C_Data.C_VideoReward.iRewardNumUnity);
		Assert.Equal (1, C_Data.C_VideoReward.iRewardNumAP);

		// The fifth call starts a new cycle: the counters are reset and then this draw is counted,
		// so they sum to 1.
		C_Video.setDispersion ();
		Assert.Equal (1, C_Data.iDispNumUnity + C_Data.iDispNumAP);
	}

	[Fact]
	public void SplitWithBothRatesZeroGoesToUnityAds (){
		C_Video.AwakeVideo ();
		C_Data.iRateUnity = 0;
		C_Data.iRateAP = 0;
		C_Video.setDispersion ();
		Assert.Equal (1, C_Data.C_VideoReward.iRewardNumUnity);
		Assert.Equal (0, C_Data.iDispNumUnity + C_Data.iDispNumAP);
	}

	[Fact]
	public void UnityAdsFinishedGrantsTheReward (){
		C_Video.AwakeVideo ();
		Assert.Contains ("Video Reward Unity Ads game", Log.Of (() => C_Video.showExecUnityAds ()));
		Assert.Equal (1, C_Data.C_VideoReward.iRewardNumUnity);
	}

	[Fact]
	public void UnityAdsSkippedGrantsNothingAndFailedReinitialises (){
		C_Video.AwakeVideo ();
		Advertisement.viewerResult = ShowResult.Skipped;
		Assert.DoesNotContain ("UnityAds Init Exec", Log.Of (() => C_Video.showExecUnityAds ()));
		Advertisement.viewerResult = ShowResult.Failed;
		Assert.Contains ("UnityAds Init Exec", Log.Of (() => C_Video.showExecUnityAds ()));
		Assert.Equal (0, C_Data.C_VideoReward.iRewardNumUnity);
	}

	[Fact]
	public void APVideoPlaysWithTheLoadedTriggerAndGrantsTheRewardOnTheEndCard (){
		C_Video.AwakeVideo ();
		string strLog = Log.Of (() => {
			C_Video.APPlay ();
			goAds.RunFrames (15f);
		});
		// The stub's LoadTrigger answers "creative-" plus the trigger key, so this shows that the
		// loaded creative id reached OnTriggerClick; the callback object is the GameObject's name.
		Assert.Contains ("[AndroidVideoAdCreativeId, creative-trigger]", strLog);
		Assert.Contains ("[callbackOnTriggerClickObject, AdsManager]", strLog);
		Assert.Equal (1, C_Data.C_VideoReward.iRewardNumAP);
	}

	[Fact]
	public void APInitThatNeverSucceedsGivesUpAfterItsTriesAndAllowsALaterRun (){
		// An empty app key makes the stub's InitVideoAdd fail on every try.
		C_Data.APAppKey_Android = string.Empty;
		C_Video.AwakeVideo ();
		C_Video.APPlay ();
		// With the defaults of 5 tries and a 2 s wait, the test expects the first run to be still
		// retrying at 9.5 s, so a second APPlay must not start another init.
		goAds.RunFrames (9.5f);
		Assert.DoesNotContain ("InitVideoAdd", Log.Of (() => C_Video.APPlay ()));

		// One more frame reaches 10 s, by which point the run has given up; with the key restored,
		// a new run goes through.
		goAds.RunFrames (0.5f);
		C_Data.APAppKey_Android = "app";
		C_Video.APPlay ();
		goAds.RunFrames (15f);
		Assert.Equal (1, C_Data.C_VideoReward.iRewardNumAP);
	}
}

public class AdsManagerWallTests {
	private GameObject goAds = new GameObject ("AdsManager");
	private AdsManagerWall C_Wall;
	private AdsDataClass.AdsDataWall C_Data;

	public AdsManagerWallTests (){
		C_Wall = goAds.AddComponent<AdsManagerWall> ();
		C_Data = C_Wall.C_AdsDataWall;
		C_Data.APApiKey = "wall";
		C_Data.ImPublisherId = "publisher";
		C_Data.ImMediaId = "media";
		C_Data.ImSpotId = "spot";
		// setShow takes 1-based numbers: 1 is AP, 2 is i-mobile, and 3 splits 1:2 between them.
		C_Data.CArr_AdsDataWallTarget = new AdsDataClass.AdsDataWallTarget[] {
			new AdsDataClass.AdsDataWallTarget { E_AdnWall = AdsDataClass.enumAdnWall.AP },
			new AdsDataClass.AdsDataWallTarget { E_AdnWall = AdsDataClass.enumAdnWall.imobile },
			new AdsDataClass.AdsDataWallTarget { E_AdnWall = AdsDataClass.enumAdnWall.Distribution, iRateAP = 1, iRateIm = 2 } };
	}

	[Fact]
	public void StartEnablesAPAndIMobileOnTheFirstFrame (){
		string strLog = Log.Of (() => goAds.RunFrames (0f));
		Assert.True (C_Data.bUseAP);
		Assert.True (C_Data.bUseIm);
		Assert.Contains ("AP SendUUID", strLog);
		Assert.Contains ("registerFullScreen publisher media spot", strLog);
		Assert.Contains ("i-mobile start spot", strLog);
	}

	[Fact]
	public void ShowByTargetShowsThatTargetsNetwork (){
		goAds.RunFrames (0f);
		// The stub logs the setting pairs in insertion order, and AndroidAppKey carries APApiKey.
		Assert.Matches ("AP show: wall shown .*isClose, True.*AndroidAppKey, wall", Log.Of (() => C_Wall.setShow (1)));
		Assert.Contains ("spot: full-screen ad shown", Log.Of (() => C_Wall.setShow (2)));
	}

	[Fact]
	public void DistributionGivesOneAPAndTwoIMobileEachThreeCallsThenResets (){
		goAds.RunFrames (0f);
		string strLog = Log.Of (() => {
			for (int i = 0; i < 3; i++) {
				C_Wall.setShow (3);
			}
		});
		Assert.Single (Regex.Matches (strLog, "wall shown"));
		Assert.Equal (2, Regex.Matches (strLog, "full-screen ad shown").Count);

		C_Wall.setShow (3);
		Assert.Equal (1, C_Data.CArr_AdsDataWallTarget[2].iDispNumAP + C_Data.CArr_AdsDataWallTarget[2].iDispNumIm);
	}

	[Fact]
	public void DistributionWithAPOffFallsToIMobileOrCountsAnAPDrawThatShowsNothing (){
		C_Data.APApiKey = null;
		goAds.RunFrames (0f);
		AdsDataClass.AdsDataWallTarget C_Target = C_Data.CArr_AdsDataWallTarget[2];
		// With both rates zero, the draw goes to i-mobile and counts as an i-mobile draw.
		C_Target.iRateAP = 0;
		C_Target.iRateIm = 0;
		Assert.Contains ("full-screen ad shown", Log.Of (() => C_Wall.setShow (3)));
		Assert.Equal (1, C_Target.iDispNumIm);

		// With AP at 1 and i-mobile at 0, the draw counts as AP but shows nothing, because AP is
		// off.
		C_Target.iRateAP = 1;
		Assert.DoesNotContain ("AP show", Log.Of (() => C_Wall.setShow (3)));
		Assert.Equal (1, C_Target.iDispNumAP);
	}
}
