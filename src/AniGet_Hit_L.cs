/*
 * A hit-from-left state that cross-fades to its clip over 0.2 seconds on every start, with no
 * repeated-start guard, and does nothing on update, so the clip runs once until another state
 * takes over.
 */
using UnityEngine;

public class AniGet_Hit_L : FsmBase
{
    public AniGet_Hit_L(Animation animator, AnimatorType animatorType,float time=0)
    {
        m_FsmBase(animator, animatorType, time);
    }

    public override void OnStart(AnimatorType animator, bool CutType = false)
    {
        Animation.CrossFade(Aniname + "", 0.2f);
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
