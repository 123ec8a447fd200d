/*
 * A run state whose start depends on CutType. When true (the manager sets this when leaving idle,
 * shout or walk), it cross-fades over 0.2 seconds; otherwise it queues the clip with PlayNow over
 * 0.1 seconds. Its own speed methods restart the clip rather than changing speed.
 */
using UnityEngine;

public class AniRun : FsmBase
{
    public AniRun(Animation animator, AnimatorType animatorType, float time = 0)
    {
        m_FsmBase(animator, animatorType, time);
    }

    public override void OnStart(AnimatorType animator, bool CutType = false)
    {

        if (CutType)
        {
            Animation.CrossFade(Aniname + "", 0.2f);
            return;
        }
        Animation.CrossFadeQueued(Aniname + "", 0.1f, QueueMode.PlayNow);
    }
    public override void OnExit()
    {

        cutanimatorType = AnimatorType.None;
        startTime = 0;

    }
    /// <summary>
    /// This hides the base method, and these methods are not virtual, so a call through an FsmBase
    /// reference, as the manager makes, runs the base version instead.
    /// </summary>
    public void SetAniMinus()
    {
    
        Animation.Stop();
        OnStart(Aniname, false);
    }
    public void SetdefaultSpeed()
    {
        Animation.Play();
    }
    public override void OnUpdate()
    {
  
    }

}
