/*
 * A death state that plays the clip named after Aniname on start and ignores a repeated start for
 * the same type. After AttackTime seconds, each update calls Play again while the animation is
 * still playing.
 */
using UnityEngine;

public class AniDeath_From_Stroke : FsmBase
{
    public AniDeath_From_Stroke(Animation animator, AnimatorType animatorType, float time)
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
        Animation.Play(Aniname + "");
    }
    public override void OnExit()
    {

        cutanimatorType = AnimatorType.None;
        startTime = 0;

    }

    public override void OnUpdate()
    {
        // startTime is not reset here, so once the interval passes the check holds on every later
        // frame.
        if (Time.time - startTime > AttackTime)
        {
            if (Animation.isPlaying)
            {
                Animation.Play(Aniname + "");
            }

        }
    }
}
