/*
 * A shooting state that fires its clip on the first start for a type and then replays it each
 * attack interval. In between, once the clip ends, it queues the idle clip at idle speed. It keeps
 * the manager and the idle type from construction.
 */
using UnityEngine;

public class AniShot : FsmBase
{
    AnimatorType idel;
    public AniShot(Animation animator, AnimatorType animatorType,FsmMananger fsmMananger, float time = 0)
    {
        m_FsmBase(animator, animatorType, time);
        // The idle type is read from the manager passed in; this parameter is not optional, unlike
        // in AniAttack.
        idel = fsmMananger.ZombiesBasic.aniBank.idel;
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
        Animation.CrossFade(Aniname+"" , 0.2f);
    }

    public override void OnExit()
    {
        cutanimatorType = AnimatorType.None;
        startTime = 0;
    }

    /// <summary>
    /// Every AttackTime seconds the shot clip replays. In between, once the clip has ended, idle is
    /// queued to play now at idle speed.
    /// </summary>
    public override void OnUpdate()
    {
        // While the manager is slowed the interval doubles: an AttackTime of 2 means a replay
        // every 4 seconds.
        float attackTime = FsmMananger.IsMiuns? AttackTime+AttackTime*1f:AttackTime;
        if (Time.time - startTime > attackTime)
        {
            Animation.CrossFade(Aniname+"", 0.2f);
            startTime = Time.time;
        }
        else if (!Animation.isPlaying)
        {
            // PlayNow starts idle at once and does not wait for queued clips. SetIdelSpeed then
            // sets the cached idle clip's speed, scaled by 0.2 when slowed.
            Animation.CrossFadeQueued(idel + "", 0.2f, QueueMode.PlayNow);
            FsmMananger.SetIdelSpeed();
        }
        
    }

}
