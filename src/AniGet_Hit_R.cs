/*
 * A hit-from-right state that cross-fades to its clip over 0.2 seconds each time it starts, with
 * no duplicate-start check, and has no per-frame work.
 */
using UnityEngine;

public class AniGet_Hit_R : FsmBase
{
    public AniGet_Hit_R(Animation animator, AnimatorType animatorType,float time=0)
    {
        m_FsmBase(animator, animatorType, time);
    }

    public override void OnStart(AnimatorType animator, bool CutType = false)
    {
        Animation.CrossFade(Aniname+"", 0.2f);
    }
    public override void OnExit()
    {

        cutanimatorType = AnimatorType.None;
        startTime = 0;

    }
    public override void OnUpdate()
    {
       
   
    }

}
