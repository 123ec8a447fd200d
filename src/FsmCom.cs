/*
 * A facade over one FsmMananger. It forwards state changes, per-frame updates, pause, resume and
 * slowing to the manager, and exposes whether a type is registered. M_FsmMananger must be set
 * before use; only onPause and onResume check it for null. AnimaDataLoad caches the Animation that
 * GetAniTime later searches for a clip's length.
 */
using UnityEngine;

public class FsmCom
{
    public FsmMananger M_FsmMananger;
    public Animation Animation;
    string animationName;
    float animationTime;
    public float coefficient;
    ZombiesData zombiesData;
    public void AnimaDataLoad(ZombiesBasic zombiesBasic)
    {
        // GetAniTime enumerates this Animation, so AnimaDataLoad must run before it.
        Animation = zombiesBasic.m_Animator;
        zombiesData=zombiesBasic.heroesData;
        M_FsmMananger.VerifyAniState();     
    }


    public bool GetIsOwnAni(AnimatorType animatorType)
    {
        return M_FsmMananger.m_FsmBase.ContainsKey(animatorType);
    } 
    public void CutAniPlay(AnimatorType animatorType ,uint frame=0)
    {
        M_FsmMananger.ChangeStatus(animatorType);
    }
    public AnimatorType GetCurStatus()
    {
        return M_FsmMananger.ThisAnimatorType;
    }

   
    /// <summary>
    /// Drives the current state's OnUpdate through the manager; the manager skips this while
    /// slowed.
    /// </summary>
    public void ReUpDate()
    {
        M_FsmMananger.Update();
    }

    public void onPause()
    {
        if (M_FsmMananger != null)
        {
           M_FsmMananger.StopAni();
        }   
    }
    /// <summary>
    /// True freezes the current clip and marks the manager slowed; false replays it at its speed.
    /// </summary>
    public void OnMnus(bool issubtractSpeed)
    {
        M_FsmMananger.SetAniMinus(issubtractSpeed);
    }
    public void onResume()
    {
        if (M_FsmMananger != null)
        {
            M_FsmMananger.OnPlay();
             
        }
    }

    public bool IsLoadAni(AnimatorType animatorType)
    {
        return M_FsmMananger.m_FsmBase.ContainsKey(animatorType);

    }

    /// <summary>
    /// Scans every clip state, and the last one with the exact name wins. No match, or a length of
    /// 0, gives 0.5 seconds.
    /// </summary>
    public float GetAniTime(string name)
    {
        float time = 0;
        if (time == 0)
        {
            foreach (AnimationState animationState in Animation)
            {
                if (string.Equals(animationState.name, name))
                {
                    time = animationState.length;
                }
            }
        }
        if (time == 0)
        {
            time = 0.5f;
        }
        return time;
    }
}
