/*
 * Sets up the AnyThink SDK once on construction, with channel, debug logging and app credentials,
 * and registers an ATCallbackListener for rewarded video. ShowAd only requests a load of the
 * rewarded placement; the listener shows the ad when loading ends.
 */
using AnyThinkAds.Api;
using UnityEngine;

using Game.Domain;
using Exp.Domain;

namespace Exp.Logic
{
    public class AdManager
    {
        // --------------------------------------------------
        // 广告
        // --------------------------------------------------

        private static readonly string APP_ID = "YOUR_APP_ID";
        private static readonly string APP_KEY = "YOUR_APP_KEY";
        
        /** 激励视频广告位 **/
        private static readonly string PLACEMENT_ID = "YOUR_PLACEMENT_ID";

        public AdManager()
        {
            Debug.Log("Ad sdk init");
            ATSDKAPI.setChannel(Channel.GetChannel());
            ATSDKAPI.setLogDebug(true);
            ATSDKAPI.initSDK(APP_ID, APP_KEY);
            
            ATCallbackListener listener = new ATCallbackListener();
            ATRewardedVideo.Instance.setListener(listener);
        }
        
        public void ShowAd()
        {
            Debug.Log("Developer init video....placementId:" + PLACEMENT_ID);
            // Sends an empty extras dictionary; no ad appears until onRewardedVideoAdLoaded fires.
            ATRewardedVideo.Instance.loadVideoAd(PLACEMENT_ID, new System.Collections.Generic.Dictionary<string, string>());
        }
    }
}
