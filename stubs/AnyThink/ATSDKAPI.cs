// Stand-in for the AnyThink ad SDK's AnyThinkAds.Api.ATSDKAPI: logs each set-up call.
using UnityEngine;

namespace AnyThinkAds.Api
{
    public class ATSDKAPI
    {
        public static void setChannel(string channel)
        {
            Debug.Log("AnyThink: setChannel channel=" + channel);
        }

        public static void setLogDebug(bool isDebug)
        {
            Debug.Log("AnyThink: setLogDebug " + isDebug);
        }

        /// <summary>
        /// Nothing is initialized here, unlike the SDK's real initSDK.
        /// </summary>
        public static void initSDK(string appId, string appKey)
        {
            Debug.Log("AnyThink: initSDK appId=" + appId + " appKey=" + appKey);
        }
    }
}
