/*
 * An abstract state that each animation type subclasses. It holds the shared Animation, the clip
 * type, the interval (AttackTime), the start time and the attached clip state. The manager's
 * AddFsm attaches the clip through SetClip and the base speed through Speed, then calls OnStart,
 * OnUpdate and OnExit. The speed helpers scale the base speed by 0.2 while slowed.
 */
using UnityEngine;

public abstract class FsmBase
{
    public Animation Animation;
    public AnimatorType Aniname;
    public float AttackTime;
    /// <summary>
    /// Set from Time.time by subclasses on start and reset to 0 on exit; intervals are measured
    /// from it.
    /// </summary>
    protected float startTime;
    /// <summary>
    /// The type a start was recorded under, or None after exit; subclasses use it to skip a
    /// repeated start.
    /// </summary>
    protected AnimatorType cutanimatorType;
    protected float AniTime;
    protected float aniSpeed;
    protected AnimationState Aniinfo;
    protected FsmMananger FsmMananger;
    public System.Action ColliAction;
    protected bool isMiuns;

    public abstract void OnStart(AnimatorType animatorType,bool CutType = false);
    public abstract void OnExit();
    public abstract void OnUpdate();

    public void SetPlaySpeed(bool trueOrFalse=false)
    {
        // If no clip state was found when the state was added, speed changes are skipped.
        if (Aniinfo == null)
            return;
        isMiuns = trueOrFalse;
        if (!trueOrFalse)
            Aniinfo.speed = aniSpeed;
        else
            Aniinfo.speed = aniSpeed * 0.2f;
    }
    /// <summary>
    /// Each subclass constructor calls this; it also clears the start record to None.
    /// </summary>
    public void m_FsmBase(Animation animator, AnimatorType aniname, float time)
    {
        Animation = animator;
        Aniname = aniname;
        AttackTime = time;
        cutanimatorType = AnimatorType.None;
    }
    public bool GetIsPlay()
    {
        return Animation.isPlaying;
    }
    public void Stop()
    {
        Animation.Stop();
    }
    public void OnGoPlay()
    {
        Animation.Play();
        isMiuns = false;
    }
    public void SetAniMinus()
    {
        Animation.Stop();
        // Stopping and then zeroing speed freezes the clip; SetdefaultSpeed reverses both steps.
        Aniinfo.speed = 0;
    }
    public void SetdefaultSpeed()
    {
        Animation.Play();
        Aniinfo.speed = aniSpeed;
    }
    public float  Speed
    {
        set{ aniSpeed = value; }
    }
    public UnityEngine.AnimationState SetClip
    {
        set { Aniinfo = value; }
    }

    /// <summary>
    /// Returns true when no clip state is attached.
    /// </summary>
    public bool GetAnimationState()
    {
        return Aniinfo ==null;
    }
    /// <summary>
    /// Uses the manager's flag rather than this state's isMiuns; for example a base speed of 1.5
    /// gives 0.3 while slowed.
    /// </summary>
    public float GetSpeed()
    {
        if (!FsmMananger.IsMiuns)
            return aniSpeed;
        return aniSpeed * 0.2f;

    }
}
