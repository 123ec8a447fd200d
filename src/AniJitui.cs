/*
 * A knockback state with a repeated-start guard like the other states. When its attached clip
 * state is named after Jitui_1, it cross-fades only if that clip is not already playing, so a
 * running knockback is not pulled back to its start. Otherwise it always cross-fades. The update
 * step is empty.
 */
using UnityEngine;

public class AniJitui : FsmBase
{
    public AniJitui(Animation animation, AnimatorType animatorType, float time = 0)
    {
        m_FsmBase(animation, animatorType, time);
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
        // Reads Aniinfo, so this state needs a clip attached through the manager's AddFsm before
        // it starts.
        if (Aniinfo.name == AnimatorType.Jitui_1 + "")
        {
            if (!Animation.IsPlaying(Aniname + ""))
            {
                Animation.CrossFade(Aniname + "", 0.2f);
            }
        }
        else
        {
            Animation.CrossFade(Aniname + "", 0.2f);
        }
        startTime = Time.time;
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
