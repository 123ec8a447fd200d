/*
 * Common base for zombie enemies. It holds their components, state enums and a copy of their table
 * data, and handles spawning, losing body parts, timed slowdowns, sleep and returning to the pool.
 * Subclasses supply the hit, attack, info, update and death logic through the abstract members. An
 * instance is first prepared by ActiveGetComponent and then set up by m_ZombiesBasic. Each later
 * enable from the pool waits GetWaitTime seconds, then DefaultInfo brings it back to life. M_die
 * takes it out of ReadWave's lists and hands it back to ZombiesResourcesPool. AttackState records
 * which attack animations have been marked off after an arm is lost.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.UI;
using System;
/// <summary>
/// 僵尸共有模块
/// </summary>
public abstract class ZombiesBasic : MonoBehaviour {
    #region 字段
    public Animation m_Animator;
    public UnityEngine.AI.NavMeshAgent m_NavMeshAgent;
    /// <summary>
    /// Filled in by ActiveGetComponent from a named child object, which it also scales up to 15 on
    /// each axis.
    /// </summary>
    protected ParticleSystem ParticleSystem;
    public SpriteRenderer shadowTexture;
    public ParticleSystem DoubleAwaredEffects;
    /// <summary>
    ///头部暴血特效
    /// </summary>
    [HeaderAttribute("头部暴血特效")]
    public ParticleSystem ParticleSystem_squirtBlood;
    /// <summary>
    ///自爆暴血特效
    /// </summary>
    [HeaderAttribute("自爆暴血特效")]
    public ParticleSystem ParticleSystem_destruction;
    /// <summary>
    ///自爆暴头特效
    /// </summary>
    [HeaderAttribute("自爆暴头特效")]
    public ParticleSystem ParticleSystem_BaoTou;
    /// <summary>
    ///无敌特效
    /// </summary>
    [HeaderAttribute("无敌特效")]
    public ParticleSystem ParticleSystem_InvincibleEffects;
    /// <summary>
    /// A per-zombie deep copy of the table row, made in m_ZombiesBasic. Its Hp is the full health
    /// that Hide and GetHpMaxHp measure m_Hp against.
    /// </summary>
    public ZombiesData heroesData;
    public FsmCom FsmCom;
    public Transform colliderCon;
    public Transform AttackPoint;
    public Transform point;
    public Transform BornAtpoint;
    public Transform exitpos;
    protected Transform AttackEffectsStartPoint;
    CanvasGroup sliderGroup;

    /// <summary>
    /// DefaultInfo replaces this with a new all-false instance on every spawn, so arm losses from a
    /// previous life do not carry over.
    /// </summary>
    public AttackState attackState;
    AniEvent aniEvent;
    public AniBank aniBank;
    public SpecialZombiesBasicMananger specialZombiesBasic;
    public Transform sliderHp;
    //动作帧事件小动物回调类型
    public AnimatorType eventAni;
    //曾经碰撞到的UITag 主要是用来禁止重复触发功能
    protected string hitTag;
    /// <summary>
    /// 当前血量
    /// </summary>
    public float m_Hp;
    /// <summary>
    /// 怪物区分ID用来读表
    /// </summary>
    public int EnemyId;
    /// <summary>
    /// 是否已经被助手锁定
    /// </summary>
    public bool IsLock;
    public bool IsDie;
    [HideInInspector]
    int W_WaitTime;//生成僵尸的时间
    /// <summary>
    /// 表示该僵尸死了 但是还有数据可以保留
    /// </summary>
    public bool IsActiva = false;
    /// <summary>
    /// 动画速度比例
    /// </summary>
    public float AniScale;
    /// <summary>
    /// The base agent speed worked out in m_ZombiesBasic. StopAniOrWaitMinusSpeed puts the agent
    /// back to this speed when a slowdown ends.
    /// </summary>
    public float MoveOrWalkspeed;
    protected bool ZiBaoAttack;
    /// <summary>
    /// 判断狗牛是否已经转到了跑
    /// </summary>
    public bool WalkCutRun;
    public SkinnedMeshRenderer head;
    public SkinnedMeshRenderer armL;
    public SkinnedMeshRenderer armR;
    public GameObject body;
    [Range(0, 1)]
    public float AppleColor;
    //是否使用技能
    public bool SkillisActive;
    //等待时间
    public float Waittime;
    #endregion
    #region 抽象方法/ 或者虚方法
    //受击
    public abstract void Hit(string HitLocation, float HitHp, Vector3 tran, bool isawared, float dir = 0);
    //受击
    public abstract void Hit(float damage, bool isawared);
    //长衫动画帧事件侦听
    public abstract void RegisterAniEvent(Animation animator);
    //僵尸攻击玩家
    public abstract void AttackEvent(float damge);
    //获取僵尸信息，但是也可以是外部的给僵尸赋值
    public abstract void Info(int id);
    //僵尸当前状态是否是助手在锁定中
    public abstract bool GetIsLock();
    //给僵尸重置状态，比如一些被冰住僵尸转换方向---
    public abstract void SetGrant();
    //曾死亡
    public abstract void Die();
    //曾做出更新，伤害判断等方法
    public abstract void OnUpdate();
    //获取僵尸HP的方法
    public abstract float GetHp();
    public abstract void NewAniBank();
    //敌人切换状态
    public GameEnum.ZombieState m_ZombieState = GameEnum.ZombieState.One;
    /// <summary>
    /// Decides whether m_ZombiesBasic uses RunSpeed or Speed, and whether CollideMove returns an
    /// animation action.
    /// </summary>
    public GameEnum.ZombieState MovezombieState = GameEnum.ZombieState.Walk;
    public GameEnum.ZombieState currentState = GameEnum.ZombieState.One;
    //被冰冻缓速技能控制卸载
    //在冰止状态下的动画换到浮冰动画，浮冰动画播完后才走Play_Forze_Fixed 逻辑 变速的bool
    public GameEnum.ZombieState M_hit = GameEnum.ZombieState.One;
    //停止
    public bool m_Stop = true;
    #endregion
    public bool SkillLock = true;
    /// <summary>
    /// The WaitTime branch of StopAniOrWaitMinusSpeed sets this to SkillMiuns, and the end of a
    /// Sleep timer sets it back to One.
    /// </summary>
    public GameEnum.ZombieState AuxiliaryState = GameEnum.ZombieState.One;
    private void OnEnable()
    {
        // Only instances already set up by ActiveGetComponent or disabled once before get here. A
        // freshly instantiated prefab is enabled while IsActiva is still false, so it skips the
        // spawn sequence.
        if (!IsActiva) { return; }
        m_Stop = true;
        SetBodyVisible();
        float waittime = 0;
        // This tween moves a throwaway local from 0 to GetWaitTime over GetWaitTime seconds. It
        // serves only as a delay, so a wait time of 3 places the zombie about 3 seconds after
        // enabling.
        DOTween.To(() => waittime, f => waittime = f, GetWaitTime, GetWaitTime).SetAutoKill(true).OnComplete(() =>
        {
            ReadWave._readWave.AddCameraViewZombies(this);
            // The agent is enabled only after the object has moved to BornAtpoint.
            transform.position = BornAtpoint.position;
            m_NavMeshAgent.enabled = true;
            m_NavMeshAgent.acceleration = 600;
            DefaultInfo();
            SetshadowTexture(true);
        });
    }
    public void DefaultInfo()
    {
        // Starts each life with every arm-loss flag cleared.
        attackState = new AttackState();
        // Active(true) turns the collider and agent back on and clears IsLock. Only then does the
        // subclass Info reload data for EnemyId.
        Active(true);
        Info(EnemyId);
        m_Stop = false;
        // Only zombies whose Special is Cure start their special behaviour here. Other values
        // trigger nothing.
        if (heroesData.Special == SpecialEnemy.Cure) {
            specialZombiesBasic.TriggleEvent(SpecialEnemy.Cure);
        }

    }
    public void PlayDoubleAwaredEffects()
    {
        DoubleAwaredEffects.Play();
    }
    /// <summary>
    /// 当僵尸人形2时候 开关一些不用的组件
    /// </summary>
    /// <param name="isopen"></param>
    public void SetBodyVisible(bool isopen = true)
    {

        // Each part is optional and a null reference is skipped. OnEnable calls this with the
        // default true, so every part shows again on respawn.
        if (head != null)
        {
            head.enabled = isopen;
        }
        if (armL != null)
        {
            armL.enabled = isopen;
        }
        if (armR != null)
        {
            armR.enabled = isopen;
        }
        if (body != null)
        {

            body.SetActive(isopen);
        }
    }
    //可以重写重载
    public void m_ZombiesBasic(int id, Animation animator)
    {
        currentState = GameEnum.ZombieState.One;
        AniScale = UnityEngine.Random.Range(ReadWave._readWave.coefficientMax, ReadWave._readWave.coefficientMIn);
        heroesData = new ZombiesData();
        // GetHeroData returns the shared table row, or null when the id is missing. The copy keeps
        // per-zombie changes out of the table.
        heroesData = Clone.DeepCopy(ZombiesDataMananger.GetHeroData(id));
        // FsmCom and its manager must exist before the LoadIdelState and AnimaDataLoad calls
        // below, which both go through it.
        FsmCom = new FsmCom();
        FsmCom.M_FsmMananger = new FsmMananger();
        FsmCom.M_FsmMananger.LoadFsmMananger(this);
        NewAniBank();

        specialZombiesBasic = new SpecialZombiesBasicMananger(this);
        // aniEvent is private and is set only by ActiveGetComponent. That method must therefore
        // run before this one, or this line throws.
        aniEvent.SetData(this);//征召动物回调
        //默认激活idel状态
        FsmCom.M_FsmMananger.LoadIdelState();

        // Health starts full. heroesData.Hp keeps the full value that later checks compare
        // against.
        m_Hp = heroesData.Hp;
        m_ZombieState = GameEnum.ZombieState.Idel;
        m_NavMeshAgent.stoppingDistance = 0f;
        m_NavMeshAgent.angularSpeed = 100;
        FsmCom.AnimaDataLoad(this);
        // AniScale scales the chosen table speed. For example, RunSpeed 4 with AniScale 1.25 gives
        // an agent speed of 5 when MovezombieState is Run.
        m_NavMeshAgent.speed = MovezombieState == GameEnum.ZombieState.Run ? heroesData.RunSpeed * AniScale : heroesData.Speed * AniScale;
        // Saved so the speed can be restored after a slowdown from StopAniOrWaitMinusSpeed.
        MoveOrWalkspeed = m_NavMeshAgent.speed;
    }
    //对外开放个接口  // 用于功能怪
    public void Dmage(float damge, bool isAwared)
    {
        // Sends the damage to the subclass's two-argument Hit overload.
        Hit(damge, isAwared);
    }
    /// <summary>
    /// 访问僵尸生成时间
    /// </summary>
    public int GetWaitTime
    {
        // The number of seconds OnEnable waits before the zombie appears. The same value is used
        // both as the tween's end value and as its duration.
        get
        {
            return W_WaitTime;
        }
        set
        {
            W_WaitTime = value;
        }
    }
    /// <summary>
    /// 该方法是隐藏僵尸身体的某一个部位
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="hp"></param>
    /// <param name="vector3"></param>
    public void Hide(string tag, float hp, Vector3 vector3, float dir = 0)
    {
        // Losing the head needs hp at or below 0 and a visible head. It plays the blood and
        // headshot effects, broadcasts ShowZombiesHead, and returns without checking the arms.
        if (tag == "Head" && hp <= 0 && head != null)
        {
            // A second head hit does nothing, because the head renderer was already turned off by
            // the first.
            if (head.enabled)
            {
                head.enabled = false;
                ParticleSystem_squirtBlood.Play();
                ParticleSystem_BaoTou.Play();
                AudioMananger.GetAudioMananger().PlayerEnemySoundPlay(DBMusic.headshot);
                EventCenter.Broadcast(EventTypeEnum.ShowZombiesHead, vector3, dir);
                return;
            }
        }
        // Arms are lost at half of full health. With heroesData.Hp 100, a hit on "armL" that
        // leaves hp at 50 or less hides that arm and marks Attack_L off.
        if (armL != null && tag == "armL" && hp <= heroesData.Hp / 2)
        {
            if (armL.enabled)
            {
                // The flag set to true here is what GetAttackAniaState later reports for Attack_L.
                attackState.SetIsDie(AnimatorType.Attack_L, true);
                armL.enabled = false;
                AudioMananger.GetAudioMananger().PlayerEnemySoundPlay(DBMusic.boomhead, 1, transform);
            }
        }
        if (armR != null && tag == "armR" && hp <= heroesData.Hp / 2)
        {
            if (armR.enabled)
            {
                attackState.SetIsDie(AnimatorType.Attack_R, true);
                armR.enabled = false;
                AudioMananger.GetAudioMananger().PlayerEnemySoundPlay(DBMusic.boomhead, 1, transform);
            }
        }
    }
    /// <summary>
    /// 僵尸死亡，并回归到池子的方法
    /// </summary>
    public void M_die()
    {
        // The zombie is removed from both ReadWave lists before pooling. AddZombiesObj then
        // deactivates it, which runs OnDisable.
        ReadWave._readWave.RemoveCameraZombies(this);
        ReadWave._readWave.RemoveBasic(this);
        ZombiesResourcesPool.Get.AddZombiesObj(EnemyId, this);
    }
    /// <summary>
    /// 召唤士的召唤物停转
    /// </summary>
    /// <param name="isTrueOrFalse"></param>
    public void Active(bool isTrueOrFalse)
    {
        // Only activation resets the state and IsLock. Deactivation only turns off the collider
        // and the agent.
        if (isTrueOrFalse)//开启后天生的脚本BUff也不需要清除
        {
            m_ZombieState = GameEnum.ZombieState.One;
            IsLock = false;
        }
        GetComponent<BoxCollider>().enabled = isTrueOrFalse;
        m_NavMeshAgent.enabled = isTrueOrFalse;
    }
    /// <summary>
    /// 动物预设资源无论如何都会初始化一次，假如有些僵尸不用监听某些Update 需要被停止的就在这里停止
    /// </summary>
    public void OnActive()
    {//一些需要关闭的视效在这个里面关闭
        // Resets the tag, state fields and flags to their starting values and disables the agent.
        // Health and table data are left as they are.
        transform.tag = "Npc";
        m_ZombieState = GameEnum.ZombieState.Idel;
        currentState = GameEnum.ZombieState.One;
        M_hit = GameEnum.ZombieState.One;
        m_NavMeshAgent.enabled = false;
        ZiBaoAttack = false;
        WalkCutRun = false;
        IsDie = false;
    }
    //如果生成的时候报空看下路径  
    public void ActiveGetComponent()
    {
        // Every Find path below must exist in the prefab. Otherwise GetComponent is called on a
        // null Transform, the method throws, and IsActiva is never set.
        m_NavMeshAgent = transform.GetComponent<UnityEngine.AI.NavMeshAgent>();
        ParticleSystem = transform.Find("掉血2").GetComponent<ParticleSystem>();
        ParticleSystem.transform.localScale = new Vector3(15, 15, 15);
        aniEvent = transform.GetComponentInChildren<AniEvent>();
        aniEvent.m_OnDrawGizmos();
        shadowTexture = transform.Find("shadowTexture").GetComponent<SpriteRenderer>();
        m_Animator = transform.GetComponentInChildren<Animation>();
        DoubleAwaredEffects = transform.Find("炸金币").GetComponent<ParticleSystem>();
        head = transform.Find("jiangshi/body/head").GetComponent<SkinnedMeshRenderer>();
        armL = transform.Find("jiangshi/body/Leg_L").GetComponent<SkinnedMeshRenderer>();
        armR = transform.Find("jiangshi/body/Leg_R").GetComponent<SkinnedMeshRenderer>();
        body = transform.Find("jiangshi").gameObject;
        // The destruction effect is optional. If the child is missing, the exception is swallowed
        // and the field keeps its previous value.
        try
        {
            ParticleSystem_destruction = transform.Find("自爆僵尸").GetComponent<ParticleSystem>();
        }
        catch (System.Exception)
        {
        }
        // Set only after every required lookup above has succeeded.
        IsActiva = true;
    }
    //该方法是控制屏幕血量显示的开关
    public void ComponentInfo(bool trueOrFalse)
    {
        // Hiding always sets alpha to 0. Showing sets it to 1 only if it is fully transparent, so
        // any partial alpha is left alone.
        if (!trueOrFalse)
        {
            sliderGroup.alpha = 0;
            return;
        }
        if (sliderGroup.alpha == 0)
        {
            sliderGroup.alpha = 1;
        }
    }
    /// <summary>
    /// 影子 
    /// </summary>
    /// <param name="IsActive"></param>
    public void SetshadowTexture(bool IsActive, float time = 2.5f)
    {
        if (IsActive)
        {
            // Turning on fades the shadow to a fixed alpha over half a second. Turning off fades
            // it to 0 over time seconds, 2.5 by default.
            shadowTexture.DOFade(0.47843137f, 0.5f);
        }
        else
        {
            shadowTexture.DOFade(0, time);
        }
    }
    /// <summary>
    /// 探头探脑
    /// </summary>
    /// <param name="tran"></param>
    public void SetPoint(Transform tran)
    {
        // A dead zombie keeps its old target. A living one goes to Idel and takes the new point.
        if (m_Hp <= 0) { return; }
        m_ZombieState = GameEnum.ZombieState.Idel;
        point = tran;
    }
    /// <summary>
    /// 动物等待 ぅInventory下的生化犬发出冲锋指令
    /// </summary>
    public void StopAniOrWaitMinusSpeed(GameEnum.AniSpeedType aniSpeedType, float SpeedTime = 0)
    {//用于特殊僵尸特殊逻辑
        // SkillLock stays false for SpeedTime seconds and returns to true when the timer
        // completes.
        SkillLock = false;
        float StopTime = 0;
        // WaitTime only records the state and the wait length that Sleep will use later.
        // MinusSpeed stops the agent immediately.
        if (aniSpeedType == GameEnum.AniSpeedType.WaitTime)
        {
            AuxiliaryState = GameEnum.ZombieState.SkillMiuns;
            SkillisActive = false;
            Waittime = SpeedTime;
            currentState = GameEnum.ZombieState.SkillStop;
        }
        else if (aniSpeedType == GameEnum.AniSpeedType.MinusSpeed)
        {
            // While attacking, neither state field is changed, but the slowdown and the speed of 0
            // still apply.
            if (m_ZombieState != GameEnum.ZombieState.Attack)
            {
                currentState = m_ZombieState = GameEnum.ZombieState.SkillMiuns;
            }


            FsmCom.OnMnus(true);
            if (m_NavMeshAgent.enabled) { m_NavMeshAgent.speed = 0; }
        }
        // A timer of SpeedTime seconds. For example, MinusSpeed with 2 holds the agent at speed 0
        // for 2 seconds, then clears the slowdown flags and restores MoveOrWalkspeed. WaitTime
        // only sets SkillLock back when the timer ends.
        DOTween.To(() => StopTime, f => StopTime = f, SpeedTime, SpeedTime).SetAutoKill(true).OnComplete(() =>
        {
            SkillLock = true;
            if (aniSpeedType == GameEnum.AniSpeedType.MinusSpeed)
            {
                FsmCom.M_FsmMananger.IsMiuns = false;
                FsmCom.M_FsmMananger.SetIdelSpeed(false);
                if (m_NavMeshAgent.enabled) { m_NavMeshAgent.speed = MoveOrWalkspeed; }
            }
        });
    }
    /// <summary>
    /// 展示伤害方法UI的入口
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="isdie"></param>
    /// <param name="point"></param>
    public void ShowDmageText(float damage, bool isdie, Vector3 point)
    {
        EventCenter.Broadcast(EventTypeEnum.ShowZombiesHitDamage, damage, isdie, point);
    }
    /// <summary>
    /// 展示血量UI入口
    /// </summary>
    /// <param name="dir"></param>
    public void ShowHp(float dir, bool isUseFalse = false)
    {
        EventCenter.Broadcast(EventTypeEnum.ShowZombiesHp, isUseFalse ? this : null, sliderHp.position, dir);
    }
    /// <summary>
    /// 睡眠方法 主要是镇静剂使用
    /// </summary>
    public void Sleep()
    {
        // SkillisActive prevents stacking: a second call returns at once. Only the WaitTime branch
        // of StopAniOrWaitMinusSpeed sets it back to false, not the end of this timer.
        if (SkillisActive)
        {
            return;
        }
        SkillisActive = true;
        float time = 0;
        FsmCom.CutAniPlay(aniBank.sleep);
        // When Waittime seconds pass, the callback only resets AuxiliaryState. Nothing in this
        // method sets isStopped back to false.
        m_NavMeshAgent.isStopped = true;
        DOTween.To(() => time, f => time = f, Waittime, Waittime).SetAutoKill(true).OnComplete(() =>
        {
            AuxiliaryState = GameEnum.ZombieState.One;
        });
    }
    /// <summary>
    /// 获取僵尸hp除以最大hp比
    /// </summary>
    public float GetHpMaxHp
    {
        get
        {
            // Current health as a fraction of full health. For example, m_Hp 25 with heroesData.Hp
            // 100 gives 0.25.
            return m_Hp / heroesData.Hp;
        }
    }
    public Action CollideMove()
    {
        // Only Critters-type zombies in the Run move state get an action. Every other zombie gets
        // null, so callers must check before invoking it.
        if (heroesData.boos_Critters == GameEnum.Boos_Critters.Critters && (MovezombieState == GameEnum.ZombieState.Run))
        {
            return () =>
            {
                // Appending an empty string turns the aniBank value into the clip name passed to
                // CrossFade.
                m_Animator.CrossFade(aniBank.WalkCollide + "", 0.2f);
            };
        }
        return null;
    }
    /// <summary>
    /// 专属一些BOSS播放无敌特效
    /// </summary>
    /// <param name="FalseOrTrue"></param>
    public void PlayEffects(bool FalseOrTrue)
    {
        if (FalseOrTrue)
        {
            ParticleSystem_InvincibleEffects.Play();
            return;
        }
        ParticleSystem_InvincibleEffects.Stop();
    }
    private void OnDisable()
    {
        // Marks the instance as set up so the next OnEnable runs the delayed spawn. It also holds
        // the zombie stopped until DefaultInfo runs again.
        IsActiva = true;
        m_Stop = true;
        m_ZombieState = GameEnum.ZombieState.Idel;
        currentState = GameEnum.ZombieState.One;
    }
}
/// <summary>
/// One flag per attack animation. SetIsDie sets a single flag. GetAttackAniaState reads one flag,
/// or with None returns true only when all three are set.
/// </summary>
public class AttackState
{
    public bool AttackR;
    public bool AttackL;
    public bool AttackM;
    public AttackState()
    {
        AttackR = AttackL = AttackM = false;
    }

    /// <summary>
    /// None and any unlisted value change nothing. isDie defaults to false, which clears the flag.
    /// </summary>
    public void SetIsDie(AnimatorType animatorType, bool isDie = false)
    {
        switch (animatorType)
        {
            case AnimatorType.None:
                break;
            case AnimatorType.Attack_L:
                AttackL = isDie;
                break;
            case AnimatorType.Attack_M:
                AttackM = isDie;
                break;
            case AnimatorType.Attack_R:
                AttackR = isDie;
                break;
            default:
                break;
        }
    }
    public bool GetAttackAniaState(AnimatorType animatorType = AnimatorType.None)
    {
        if (animatorType == AnimatorType.None)
        {
            if (AttackR && AttackL && AttackM)
            {
                return true;
            }
            return false;
        }
        else
        {
            switch (animatorType)
            {
                case AnimatorType.Attack_R:
                    return AttackR;
                case AnimatorType.Attack_L:
                    return AttackL;
                case AnimatorType.Attack_M:
                    return AttackM;
                default:
                    // Any value other than the three attack types returns true.
                    return true;
            }
        }
    }
}
