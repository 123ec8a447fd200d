// Stand-in for the TalkingData analytics SDK (TalkingDataGA, TDGAAccount): no service is called;
// each session and event is written to the log, where a person or a test can read it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId) { Debug.Log("TalkingData start " + appId + " " + channelId); }

    public static void OnEnd() { Debug.Log("TalkingData end"); }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string args = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        Debug.Log("TalkingData event " + actionId + " {" + args + "}");
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TalkingData account " + accountId);
        return new TDGAAccount();
    }
}
