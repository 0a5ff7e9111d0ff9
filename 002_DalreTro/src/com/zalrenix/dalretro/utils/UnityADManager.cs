/*
 * Initializes Unity Ads when supported and not yet initialized, and shows a rewarded ad on
 * request, passing the result to the caller's callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;

namespace com.zalrenix.dalretro.utils
{

	public class UnityADManager : MonoBehaviour {
		readonly string APP_ID = "YOUR_UNITY_ADS_GAME_ID";
		readonly string ZONE_ID = "rewardedVideoZone";
		private void Start (){

			if (Advertisement.isSupported && !Advertisement.isInitialized)
			{
				Advertisement.Initialize(APP_ID,false);
			}
		}

		public void ShowAd(Action<ShowResult> resultCallBack)
		{
			if (Advertisement.IsReady () && !Advertisement.isShowing)
			{
				ShowOptions options = new ShowOptions ();
				options.resultCallback = resultCallBack;
				Advertisement.Show (ZONE_ID, options);
			}
			else if(!Advertisement.IsReady())
			{
				// When no ad is ready, a coroutine polls every frame and then retries ShowAd; a
				// call made while an ad is already showing does nothing.
				StartCoroutine (FetchAd(resultCallBack));
			}
		}

		IEnumerator FetchAd(Action<ShowResult> resultCallBack){
			while (!Advertisement.IsReady ())
				yield return null;
			ShowAd (resultCallBack);
		}
	}
}
