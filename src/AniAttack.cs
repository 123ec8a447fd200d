/*
 * An attack state for one zombie's legacy Animation. On start it either runs an optional callback
 * in place of playing a clip, or cross-fades to a randomly drawn attack clip. On update it draws a
 * new attack once the attack interval has passed and the manager reports no attack playing.
 * Otherwise, when nothing is playing, it queues idle at idle speed. GetIsOwnAni replaces the
 * inherited Aniinfo with the drawn clip's state and sets its speed, so later speed calls act on
 * that clip.
 */
using System;
using UnityEngine;

public class AniAttack :  FsmBase
{
    public System.Action ColliAction;
    AnimatorType IdelanimatorType;
    string aniname;
    public AniAttack(Animation animator, AnimatorType animatorType,float time, FsmMananger fsmMananger=null,Action active=null)
    {
        m_FsmBase(animator, animatorType, time);
        base.FsmMananger = fsmMananger;
        // Needs the manager assigned on the line above, because the idle type is read through it.
        IdelanimatorType = FsmMananger.ZombiesBasic.aniBank.idel;
        ColliAction = active;
    }
    public override void OnStart(AnimatorType animator, bool CutType = false)
    {
        // The first start records the type, and a repeated start for the same type returns without
        // restarting; OnExit clears the record.
        if (cutanimatorType==AnimatorType.None)
        {
            cutanimatorType = animator;
        }
        else if(cutanimatorType==animator)
        {
            return;
        }
        startTime = Time.time;

        // Random.Range(0,10) yields 0 to 9, so values 4 to 9 (6 in 10) run the callback and return
        // without playing a clip, leaving startTime set.
        if (ColliAction!=null&& UnityEngine.Random.Range(0,10)> 3)
        {
            ColliAction();
            return;
        }
        Animation.CrossFade(GetIsOwnAni() , 0.2f);  
    }
    public override void OnExit()
    {
        cutanimatorType = AnimatorType.None;
        startTime = 0;
    }

    public override void OnUpdate()
    {
        // While slowed the interval doubles: an AttackTime of 1.5 becomes 3.0.
        float attackTime = FsmMananger.IsMiuns ? AttackTime + AttackTime * 1f : AttackTime;

        if (UnityEngine.Time.time - startTime > attackTime && !FsmMananger.GetAniIsPlay())
        {
            aniname = GetIsOwnAni();
            // An empty name means the drawn type is unregistered or already playing; startTime
            // stays put, so the next frame draws again.
            if (!aniname.Equals(""))
            {
                Animation.CrossFade(aniname, 0.2f);
                startTime = UnityEngine.Time.time;
            }
        }
        else if (!Animation.isPlaying)
        {
            Animation.CrossFadeQueued(IdelanimatorType + "", 0.2f, QueueMode.PlayNow);
            FsmMananger.SetIdelSpeed();
        }           
    }
    public string GetIsOwnAni()
    {
        AnimatorType ty = AnimatorType.None;
        // The integer overload excludes 3, so each of 0, 1 and 2 maps to a case and ty never stays
        // None.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                ty = AnimatorType.Attack_M;
                break;
            case 1:
                ty = AnimatorType.Attack_L;
                break;
            case 2:
                ty = AnimatorType.Attack_R;
                break;
        }
        if (!FsmMananger.GetIsOwnAni(ty))
            return "";
        if (FsmMananger.GetAniIsPlay(ty))
            return "";
        // Random.Range(1,2) always returns 1, so the name is, for example, "Attack_L_1".
        string  name= ty + "_" + UnityEngine.Random.Range(1, 2);
        Aniinfo = FsmMananger.GetAniClip(name);
        Aniinfo.speed = GetSpeed();
        UnityEngine.Debug.LogError(name);
        return name;
    }
}
