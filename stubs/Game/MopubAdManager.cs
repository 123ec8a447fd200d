// Stands in for the MoPub ad service (rewarded videos and interstitials). There is no video to
// show: a video counts as watched to its end at once, and its reward reaches the game as the
// event that MediumManager.WhichAds names when the video is asked for.
using UnityEngine;

public class MopubAdManager : MonoSingleton<MopubAdManager>
{
    /// <summary>
    /// WhichAds 1 revives by video (CallBackRevive with false), 2 pays Balance's multiplied
    /// reward (BalanceDoubleReward), 3 gives the help skill (HPSkill); anything else gives nothing.
    /// </summary>
    public void ShowVideo()
    {
        int whichAds = MonoSingleton<MediumManager>.Instance.WhichAds;
        Debug.Log("MopubAdManager stand-in: video for reward " + whichAds + " watched to its end");
        switch (whichAds)
        {
            case 1:
                EventCenter.Broadcast(EventTypeEnum.CallBackRevive, false);
                break;
            case 2:
                EventCenter.Broadcast(EventTypeEnum.BalanceDoubleReward);
                break;
            case 3:
                EventCenter.Broadcast(EventTypeEnum.HPSkill);
                break;
        }
    }

    /// <summary>
    /// An interstitial rewards nothing; it is only logged.
    /// </summary>
    public void ShowInterstitial()
    {
        Debug.Log("MopubAdManager stand-in: interstitial shown");
    }
}
