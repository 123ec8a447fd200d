/*
 * A looping sleep state. It cross-fades to its clip on the first start for a type and, whenever
 * the animation stops, cross-fades back to the same clip.
 */
using UnityEngine;

public class Anisleep5 : FsmBase
{
    public Anisleep5(Animation animator, AnimatorType animatorType,float time=0)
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
        Animation.CrossFade( Aniname + "", 0.2f); 
    }

    public override void OnExit()
    {
        
            cutanimatorType = AnimatorType.None;
            startTime = 0;
      
    }

    public override void OnUpdate()
    {
        // The default fade length is used here, 0.3 seconds in Unity's Animation.CrossFade, rather
        // than the 0.2 used on start.
        if (!Animation.isPlaying)
        {
            Animation.CrossFade(Aniname+"");
        }
    }
}
