/*
 * An idle state tied to the manager. It applies the manager's slowed flag to its clip speed before
 * cross-fading on start, and it reapplies that speed before each replay once AttackTime has passed
 * while the animation plays.
 */
using UnityEngine;

public class AniIdle : FsmBase
{
    public AniIdle(Animation animator, AnimatorType animatorType, FsmMananger fsmMananger,float time=0)
    {
        m_FsmBase(animator, animatorType, time);
        FsmMananger = fsmMananger;
    }

    public override void OnStart(AnimatorType animator, bool CutType = false)
    {
        if (cutanimatorType == AnimatorType.None)
        {
            cutanimatorType = animator;
        }
        else if (cutanimatorType == animator)
        {
            return;
        }
        startTime = Time.time;
        // With the flag set the clip runs at 0.2 times its speed, for example 1 becomes 0.2;
        // SetPlaySpeed does nothing if no clip state was attached.
        SetPlaySpeed(FsmMananger.IsMiuns);
        Animation.CrossFade(Aniname +"" , 0.2f);
    }

    public override void OnExit()
    {
        cutanimatorType = AnimatorType.None;
        startTime = 0;
    }

    public override void OnUpdate()
    {
        // Speed is refreshed before every replay, so a change to the manager's flag takes effect
        // here even without a restart.
        if (Time.time - startTime > AttackTime)
        {
            if (Animation.isPlaying)
            {              
                SetPlaySpeed(FsmMananger.IsMiuns);
                Animation.Play(Aniname + "");
            }
              
        }
    }

}
