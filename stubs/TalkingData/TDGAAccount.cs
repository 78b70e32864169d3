// Stand-in for the TalkingData game analytics SDK's TDGAAccount: logs the account it is given.
using UnityEngine;

public class TDGAAccount
{
    public static void SetAccount(string accountId)
    {
        Debug.Log("TalkingData: SetAccount account=" + accountId);
    }
}
