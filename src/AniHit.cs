/*
 * A hit state that cross-fades to its clip on the first start for a type and skips repeats until
 * OnExit clears the record. After AttackTime seconds it calls Play on each update while the
 * animation is playing.
 */
using UnityEngine;

public class AniHit : FsmBase
{
    public AniHit(Animation animator, AnimatorType animatorType,float time)
    {
        m_FsmBase(animator, animatorType, time);
    }

    public override void OnStart(AnimatorType animator,bool CutType=false)
    {
        if(cutanimatorType==AnimatorType.None)
        {
            cutanimatorType = animator;
        }
        else if(cutanimatorType==animator)
        {
            return;
        }
        startTime = Time.time;
        Animation.CrossFade( Aniname + "", 0.2f);
    }

    public override void OnExit()
    {
        
            cutanimatorType = AnimatorType.None;
            startTime = 0;
       
    }

    public override void OnUpdate()
    {
        // startTime is set only in OnStart, so after the interval this branch runs every frame.
        if (Time.time - startTime > AttackTime)
        {
            if (Animation.isPlaying)
            {
                Animation.Play(Aniname + "");
            }  
        }
    }

}
