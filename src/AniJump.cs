/*
 * A jump state that cross-fades over 0.2 seconds on each start, with no duplicate guard and no
 * update logic.
 */
using UnityEngine;

public class AniJump : FsmBase
{
    public AniJump(Animation animator, AnimatorType animatorType,float time=0)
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
