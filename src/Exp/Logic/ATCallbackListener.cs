/*
 * Receives AnyThink rewarded-video callbacks and turns them into game events on the
 * GameEventManager. A loaded ad is shown at once and AD_SHOW is broadcast. onReward broadcasts
 * AD_REWARD, while a close, a load failure or a play failure each broadcast AD_CLOSE with a bool
 * reward flag. Play start, play end and click only log. AdManager registers one instance as the
 * rewarded-video listener, so its load request leads here.
 */
using AnyThinkAds.Api;
using UnityEngine;

using Game.Logic;
using Exp.Domain;

namespace Exp.Logic
{
    class ATCallbackListener : ATRewardedVideoListener
    {
        // 当视频缓存数据已返回时会触发此回调。

        public void onRewardedVideoAdLoaded(string placementId)
        {
            Debug.Log("Developer onRewardedVideoAdLoaded------");

            // 开发者可以在此方法中展示广告。
            ATRewardedVideo.Instance.showAd(placementId);

            OnShow();
        }

        // 当激励视频加载失败
        public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
            // A load failure passes true as the reward flag of AD_CLOSE.
            this.OnClose(true);
        }

        /**
     * @param callbackInfo
     callback primary key map:
     placement_id: 广告位id
     callback_type: 回调信息类型 //包含player_start，video_start
     isAd_source_placement：是否为adsource级别, true： adsourece级别 false：placement级别
     network_placement_id: adsource id
     network_firm_id: adsource平台id
    */
        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {

            Debug.Log("Developer onRewardedVideoAdPlayStart------");
        }

        // 当激励视频广告播放结束
        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayEnd------");
        }

        // 当激励视频广告播放失败
        public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
        {

            Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
            // A play failure also passes true as the reward flag.
            this.OnClose(true);

        }

        /**
     * 视频被关闭
     * placement_id: 广告位id
     * network_firm_id: adsource平台id
     * isAd_source_placement, // 是否为adsource级别, true： adsourece级别 false：placement级别
     * network_placement_id, adsource id
     * isReady: 最终视频的广告状态
     * @param callbackInfo
    */
        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward);

            // On a normal close, the SDK's isReward decides the flag that AD_CLOSE carries.
            OnClose(isReward);
        }

        /**
     * @param callbackInfo
     callback primary key map:
     placement_id: 广告位id
     callback_type: 回调信息类型 //包含player_start，video_start
     isAd_source_placement：是否为adsource级别, true： adsourece级别 false：placement级别
     network_placement_id: adsource id
     network_firm_id: adsource平台id
    */
        public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardVideoAdPlayClicked------");
        }

        // 激励视频播放过程中，激励达成回调
        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {

            Debug.Log("Developer onReward------");
            // AD_REWARD carries null data; AnalyticsManager records it by event type alone.
            BeanFactory.GetBean<GameEventManager>().Broadcast(ExpGameEvent.AD_REWARD, null);
        }

        private void OnShow()
        {
            Debug.Log("ad show");
            BeanFactory.GetBean<GameEventManager>().Broadcast(ExpGameEvent.AD_SHOW, null);
        }
        
        private void OnClose(bool hasReward = false)
        {
            Debug.Log("ad close : reward=" + hasReward);
            // AD_CLOSE carries the bool as its Data, and listeners must cast it back; the event
            // manager is looked up from BeanFactory on each call.
            BeanFactory.GetBean<GameEventManager>().Broadcast(ExpGameEvent.AD_CLOSE, hasReward);
        }
    }
}
