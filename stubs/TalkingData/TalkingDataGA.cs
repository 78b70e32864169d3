// Stand-in for the TalkingData game analytics SDK's TalkingDataGA: logs each call.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    // The device id the stand-in reports.
    private static readonly string DEVICE_ID = "stand-in-device";

    public static void OnStart(string appId, string channelId)
    {
        Debug.Log("TalkingData: OnStart appId=" + appId + " channel=" + channelId);
    }

    public static string GetDeviceId()
    {
        Debug.Log("TalkingData: GetDeviceId " + DEVICE_ID);
        return DEVICE_ID;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Debug.Log("TalkingData: OnEvent event=" + actionId + " params=" + parameters.Count);
    }
}
