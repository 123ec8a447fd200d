/*
 * Owns one zombie's states, keyed by animation type, and tracks the current type. LoadFsmMananger
 * must run first: it creates the dictionary and caches the animation, data, attack state and
 * scale. LoadIdelState then caches the idle and knockback clip states and lets aniBank register
 * states through AddFsm, which attaches each state's clip and base speed. ChangeStatus exits the
 * old state, starts the new one and applies the slowed flag. Update forwards to the current state.
 * IsMiuns is the shared slowed flag: states read it to double intervals and scale speeds by 0.2.
 */
using System.Collections.Generic;
using UnityEngine;

public class FsmMananger
{
    /// <summary>
    /// Public so FsmCom can check registration directly.
    /// </summary>
    public Dictionary<AnimatorType, FsmBase> m_FsmBase;
    AttackState m_attackState;
    Animation m_animation;
    ZombiesData m_zombiesData;
    float m_coefficient;
    public bool IsMiuns;
    /// <summary>
    /// Stays None until the first ChangeStatus; Update, StopAni, OnPlay and SetAniMinus do nothing
    /// until then.
    /// </summary>
    public AnimatorType ThisAnimatorType = AnimatorType.None;
    public ZombiesBasic ZombiesBasic;
    AnimationState IdelAnimationState;
    AnimationState useAnimationState;
    List<AnimatorType> animatorTypes;
    public void LoadFsmMananger(ZombiesBasic zombiesBasic)
    {
        // A second call does nothing and keeps the first zombie's references.
        if (m_FsmBase == null)
        {


            ZombiesBasic = zombiesBasic;
            m_attackState = zombiesBasic.attackState;
            m_FsmBase = new Dictionary<AnimatorType, FsmBase>();
            m_animation = zombiesBasic.m_Animator;
            m_zombiesData = zombiesBasic.heroesData;
            m_coefficient = zombiesBasic.AniScale;
        }
    }

    public void LoadIdelState()
    {
        // GetAniClip returns null when no clip has that name, and SetIdelSpeed and UseAniPlayTime
        // read these states.
        IdelAnimationState = GetAniClip(ZombiesBasic.aniBank.idel + "");
        useAnimationState=GetAniClip(ZombiesBasic.aniBank.jitui + "");
        ZombiesBasic.aniBank.AddAnimatorType(this, m_animation);
    }

    /// <summary>
    /// 动态加载动画状态
    /// </summary>
    public void AddFsm(FsmBase fsmBase, AnimatorType animatorType)
    {

        // A duplicate type is ignored, and the state registered first is kept.
        if (!m_FsmBase.ContainsKey(animatorType))
        {
            m_FsmBase.Add(animatorType, fsmBase);
            AnimationState animationState = null;
            animationState = GetAniClip(animatorType + "");
            if (animationState != null)
            {
                fsmBase.SetClip = animationState;
            }
            // Attack_M takes Attack_L's speed (Attack3P), Jitui_1 is fixed at 2, and every other
            // type comes from GetAniSpeed.
            if (animatorType == AnimatorType.Attack_M)
            {
                fsmBase.Speed = GetAniSpeed(AnimatorType.Attack_L);
            }
            else if(animatorType == AnimatorType.Jitui_1)
            {
                fsmBase.Speed = 2;
            }
            else
            {
                fsmBase.Speed = GetAniSpeed(animatorType);
            }
        }
    }

    public void RemoveAni(AnimatorType animatorType)
    {
        // Removing the current type leaves ThisAnimatorType on a missing key, and later dictionary
        // lookups for it would throw.
        if (m_FsmBase.ContainsKey(animatorType))
        {
            m_FsmBase.Remove(animatorType);
        }
    }
    /// <summary>
    /// 改变动画状态
    /// </summary>
    public void ChangeStatus(AnimatorType animatorType)
    {
        // Once the current type is Death_From_Stroke_1, every later change is ignored.
        if (ThisAnimatorType == AnimatorType.Death_From_Stroke_1)
         {
             return ;
         }
        // On the first change the requested type is adopted as current, so no OnExit runs on None.
        if (ThisAnimatorType == AnimatorType.None)
        {
            ThisAnimatorType = animatorType;
        }
        // Requesting the current type skips OnExit but still calls OnStart; each state's own guard
        // decides whether to restart.
        if (animatorType != ThisAnimatorType)
        {
            m_FsmBase[ThisAnimatorType].OnExit();
        }       
        // The dictionary indexer throws KeyNotFoundException for an unregistered type, so the null
        // check only covers a null stored as a value.
        FsmBase fsmBase = m_FsmBase[animatorType];
        if (fsmBase != null)
        {
            // This tests the old type, since the current type is updated only afterwards. For
            // example, walk to run passes true, and AniRun then cross-fades instead of queueing.
            if (ThisAnimatorType == ZombiesBasic.aniBank.idel || ThisAnimatorType == ZombiesBasic.aniBank.shout||ThisAnimatorType == ZombiesBasic.aniBank.walk)
            {
                fsmBase.OnStart(animatorType, true);
            }
            else
            {
                fsmBase.OnStart(animatorType, false);
            }
            // Applied after OnStart so the new state's clip picks up the slowed speed.
            fsmBase.SetPlaySpeed(IsMiuns);
            ThisAnimatorType = animatorType;    
        }
  
    }

    public bool GetAniIsPlay()
    {
        return m_animation.IsPlaying(ThisAnimatorType+"");
    }

    /// <summary>
    /// length times 0 is 0, so this is true as soon as the knockback clip's time is past zero.
    /// </summary>
    public bool UseAniPlayTime()
    {
        return useAnimationState.time > useAnimationState.length * 0f;
    }

    public bool GetIsOwnAni(AnimatorType animatorType)
    {
        return m_FsmBase.ContainsKey(animatorType);
    }

    public void Update()
    {
        // No state updates while slowed.
        if (ThisAnimatorType != AnimatorType.None&&!IsMiuns)
        {
            m_FsmBase[ThisAnimatorType].OnUpdate();
        }
    }


    public void StopAni()
    {
        if (ThisAnimatorType != AnimatorType.None)
        {
            m_FsmBase[ThisAnimatorType].Stop();
        }
    }

    public void OnPlay()
    {
        if (ThisAnimatorType != AnimatorType.None)
        {
            m_FsmBase[ThisAnimatorType].OnGoPlay();
        }
    }

     /// <summary>
     /// With true, stops the current clip and sets its speed to 0, then marks the manager slowed;
     /// with false, plays it again at its speed and clears the mark. Does nothing until a state has
     /// started.
     /// </summary>
     public void SetAniMinus(bool trueOrFalse=false)
    {
        if (ThisAnimatorType != AnimatorType.None)
        {
            SetIdelSpeed(trueOrFalse);
            IsMiuns = trueOrFalse;
        }
    }
    public void SetIdelSpeed(bool trueOrFalse)
    {
        if (trueOrFalse)
        {
           // These calls go through an FsmBase reference, so the base SetAniMinus and
           // SetdefaultSpeed run, not the ones AniRun declares.
           m_FsmBase[ThisAnimatorType].SetAniMinus();
        }
        else
        {
            m_FsmBase[ThisAnimatorType].SetdefaultSpeed();
        }
        
    }

    /// <summary>
    /// Delegates to the zombie's attack state; with no argument it passes None.
    /// </summary>
    public bool GetAniIsPlay(AnimatorType animatorType= AnimatorType.None)
    {
        return m_attackState.GetAttackAniaState(animatorType);
    }
    /// <summary>
    /// 获取动画是否播放完成
    /// </summary>
    public bool GetAniIsPlayTComplete()
    {

        // True while the current state's animation is playing.
        return m_FsmBase[ThisAnimatorType].GetIsPlay();


    }


    /// <summary>
    /// Scans every clip state, and the last exact name match wins; null when none matches.
    /// </summary>
    public AnimationState GetAniClip(string name)
    {
        AnimationState animationState = null;
        foreach (AnimationState temp in m_animation)
        {
            if (string.Equals(temp.name, name))
            {
                animationState = temp;
            }
        }

        return animationState;
    }

    /// <summary>
    /// Walk and Run are multiplied by the zombie's scale: WalkP 1.2 with a scale of 0.5 gives 0.6.
    /// Types not listed return 1.
    /// </summary>
    public float GetAniSpeed(AnimatorType animatorType)
    {
        switch (animatorType)
        {
            case AnimatorType.Get_Hit_R_1:
                return m_zombiesData.Get_Hit_RP;
            case AnimatorType.Get_hit_1:
                return m_zombiesData.Get_hitP;
            case AnimatorType.Get_Hit_L_1:
                return m_zombiesData.Get_Hit_LP;
            case AnimatorType.Jump_1:
                return m_zombiesData.JumpP;
            case AnimatorType.Death_Shooting_1:
                return m_zombiesData.Death_ShootingP;
            case AnimatorType.Death_From_Stroke_1:
                return m_zombiesData.Death_From_StrokeP;
            case AnimatorType.Attack_M:
                return m_zombiesData.Attack1P;
       

            case AnimatorType.Attack_R:
                return m_zombiesData.Attack2P;
          

            case AnimatorType.Attack_L:
                return m_zombiesData.Attack3P;
               
            case AnimatorType.Walk_1:
                return m_zombiesData.WalkP*m_coefficient;
            case AnimatorType.Run_1:
                return m_zombiesData.RunP * m_coefficient;
            case AnimatorType.Shout_1:
                return m_zombiesData.ShoutP;

            case AnimatorType.Idle_1:
                return m_zombiesData.IdleP;
            case AnimatorType.Jitui_1:
                return 1;

            default:
                return 1;
        }
    }


    /// <summary>
    /// Needs LoadIdelState to have cached the idle state. While slowed an IdleP of 1 becomes 0.2.
    /// </summary>
    public void SetIdelSpeed()
    {
        float speed = GetAniSpeed(ZombiesBasic.aniBank.idel);
        if (!IsMiuns)
            IdelAnimationState.speed = speed;
        else
            IdelAnimationState.speed =speed * 0.2f;
    }
    public void VerifyAniState()
    {
        
    
    }
}
