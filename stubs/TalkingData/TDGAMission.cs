// Stand-in for the TalkingData game analytics SDK's TDGAMission: logs each mission call.
using UnityEngine;

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        Debug.Log("TalkingData: OnBegin mission=" + missionId);
    }

    public static void OnCompleted(string missionId)
    {
        Debug.Log("TalkingData: OnCompleted mission=" + missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        Debug.Log("TalkingData: OnFailed mission=" + missionId + " cause=" + cause);
    }
}
