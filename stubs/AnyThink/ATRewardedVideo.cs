// Stand-in for the AnyThink ad SDK's AnyThinkAds.Api.ATRewardedVideo: there is no ad network here,
// so each load request answers the listener with a load failure at once.
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public class ATRewardedVideo
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();

        private ATRewardedVideoListener listener;

        public void setListener(ATRewardedVideoListener listener)
        {
            Debug.Log("AnyThink: setListener");
            this.listener = listener;
        }

        public void loadVideoAd(string placementId, Dictionary<string, string> pairs)
        {
            Debug.Log("AnyThink: loadVideoAd placement=" + placementId);
            listener?.onRewardedVideoAdLoadFail(placementId, "-1", "no ad network");
        }

        public void showAd(string placementId)
        {
            Debug.Log("AnyThink: showAd placement=" + placementId);
        }
    }
}
