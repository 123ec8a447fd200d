/*
 * A close-range state that cross-fades to its clip on the first start for a type and skips repeats
 * until exit. After AttackTime it keeps cross-fading the same clip each frame while anything
 * plays.
 */
using UnityEngine;

public class AniNear : FsmBase
{
    public AniNear(Animation animator, AnimatorType animatorType, float time)
    {
        m_FsmBase(animator, animatorType, time);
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
        Animation.CrossFade(Aniname+"", 0.2f);
    }

    public override void OnExit()
    {
        cutanimatorType = AnimatorType.None;
        startTime = 0;

    }

    public override void OnUpdate()
    {
        // Unlike the hit and idle states, this replays by cross-fading rather than Play, and
        // startTime is not reset.
        if (Time.time - startTime > AttackTime)
        {
            if (Animation.isPlaying)
            {
                Animation.CrossFade(Aniname + "", 0.2f);
            }
        }
    }

}
