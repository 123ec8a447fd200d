/*
 * Drives an ordinary zombie frame by frame. OnUpdate stops early on death or sleep; otherwise it
 * ticks the special ability and the FSM, and then StateMananger picks the next action by priority:
 * a pending hit, a knockback still playing, cure, shout, attack, then moving toward the attack
 * point through RunMove. Hits arrive through the Hit overloads, which change HP, M_hit and hitTag
 * at once, while the reaction waits for StateMananger. AniCut turns m_ZombieState into a clip and
 * records it in currentState, and on death frees the point and broadcasts the reward.
 */
using DG.Tweening;
using UnityEngine;

public class Zombies : ZombiesBasic
{
    /// <summary>
    /// The knockback move. It is non-null while it runs, so SetRetreatAni starts no second one
    /// until OnComplete clears it.
    /// </summary>
    Tween Tween;
    /// <summary>
    /// Set on the first hit of a walking Dash zombie, so the dash roll in DashOrRetreat happens at
    /// most once.
    /// </summary>
    bool WalkOutRunIsLock;//防止走出来变成跑
    private float time;
    /// <summary>
    /// Sum that RayTriggle uses to space its sphere scans; it resets to 0 after each scan.
    /// </summary>
    private  float m_WaitTime;

    public override void Info(int id)
    {
        m_ZombiesBasic(id, m_Animator);
        if (m_ZombieState == GameEnum.ZombieState.None)
        {
            Plot();
        }
        // StateMananger does nothing until SkillLock is set.
        SkillLock = true;
    }

    public override void OnUpdate()
    {
        if (m_Stop)
        {
            return;
        }
        // Zero HP forces die. Die and blowUp then set m_Stop, so every later frame returns at the
        // top and AniCut runs the death path once.
        if (m_Hp <= 0)
        {
            m_ZombieState = GameEnum.ZombieState.die;
        }
        if (m_ZombieState == GameEnum.ZombieState.die || m_ZombieState == GameEnum.ZombieState.blowUp)
        {
            m_Stop = true;
            AniCut();
            return;
        }
        if (m_Hp <= 0)
        {
            m_ZombieState = GameEnum.ZombieState.die;
        }
        // While asleep only Sleep runs; the ability, the FSM and the state choice wait for a later
        // frame.
        if (AuxiliaryState == GameEnum.ZombieState.SkillMiuns)
        {
            Sleep();
            return;
        }
        specialZombiesBasic.OnUpdate();
        FsmCom.ReUpDate();
        StateMananger();
    }

    public void StateMananger()
    {
        if (!SkillLock)
        {
            return;
        }
        // A hit recorded by TakeHit is handled here exactly once, on the next frame. The
        // reaction plays, then M_hit and hitTag are cleared. Cure-type zombies have their running
        // ability stopped.
        if (M_hit == GameEnum.ZombieState.Hit)
        {
            HitReaction(hitTag);
            M_hit = GameEnum.ZombieState.One;
            hitTag = "";
            if (heroesData.Special == SpecialEnemy.Cure)
            {
                specialZombiesBasic.CoerceStop();
            }
            return;
        }
        // While the knockback clip plays, or the dash clip for a Dash-type zombie, nothing else is
        // chosen, so the reaction is not cut short.
        if (m_ZombieState == GameEnum.ZombieState.Hit)//是否正在受击
        {
            if (specialZombiesBasic.SpecialEnemy == SpecialEnemy.Dash)
            {
                if (m_Animator.IsPlaying(aniBank.Dash + ""))
                {
                    return;
                }
            }
            else
             if (m_Animator.IsPlaying(aniBank.jitui + ""))
            {
                return;
            }
        }
        if (m_ZombieState == GameEnum.ZombieState.Cure)
        {
            AniCut();
            return;
        }
        // Once the state has left Cure but the cure clip is still playing, that clip plays out
        // before any other action.
        if (currentState == GameEnum.ZombieState.Cure)
        {
            if (m_Animator.IsPlaying(aniBank.Cure + ""))
            {
                return;
            }
        }
        // RunMove reads point.position, so a zombie without a point stops here and only refreshes
        // its animation.
        if (m_ZombieState == GameEnum.ZombieState.Shout || point == null)
        {
            AniCut();
            return;
        }
        if (m_ZombieState == GameEnum.ZombieState.Attack)
        {
            PlayAttackAni();
            AniCut();
            return;
        }
        // RunMove may switch to the move state, Attack or die. Run and Walk are animated now; the
        // others are animated on the next frame.
        RunMove();
        if (m_ZombieState == GameEnum.ZombieState.Run || m_ZombieState == GameEnum.ZombieState.Walk)
        {
            AniCut();
            return;
        }
    }

    /// <summary>
    /// Beyond heroesData.dir, a zombie not yet in its move state gets the destination with the
    /// agent stopped, and AniCut resumes the agent once the run or walk clip is playing. Within
    /// range a free point is taken: ranged zombies reserve it, Destruction zombies go to die, and
    /// the rest attack. A point already in use is dropped.
    /// </summary>
    public void RunMove()
    {
        float dis = Vector3.Distance(point.position, transform.position);
        if (m_ZombieState == MovezombieState)
        {
            RayTriggle();
        }

        if (dis > heroesData.dir)
        {
            if (point != null && m_ZombieState != MovezombieState)
            {
                m_NavMeshAgent.isStopped = true;
                m_NavMeshAgent.SetDestination(point.position);
                m_ZombieState = MovezombieState;
            }
        }
        else
        {
            if (!HeroMananger._HeroMananger.GetPointIsUse(point))
            {
                if (heroesData.AttackType == AttackType.Long)
                {
                    HeroMananger._HeroMananger.GetSetAttackPoint(true, point);
                }
                if (specialZombiesBasic.SpecialEnemy == SpecialEnemy.Destruction)
                {
                    m_ZombieState = GameEnum.ZombieState.die;
                    SkillLock = true;
                }
                else
                {
                    m_ZombieState = GameEnum.ZombieState.Attack;
                }

                // localEulerAngles.y lies in [0, 360), so y - 360 lies in [-360, 0). Example: y =
                // 300 gives -60, inside the window, so there is no turn; y = 250 gives -110, at
                // most -87, so it turns to -55.83 over 0.5 s.
                if (transform.localEulerAngles.y - 360 <= -87 || transform.localEulerAngles.y - 360 >= -22.7)
                {
                    transform.DORotate(new Vector3(0, -55.83f, 0), 0.5f);
                }
            }
            else
            {
                point = null;

            }
        }

    }

    /// <summary>
    /// Ranged zombies start LongAttack only while IsLock is false, and this method then sets it;
    /// other zombies read IsLock through GetIsLock. Disabling the agent keeps the zombie in place.
    /// </summary>
    public void PlayAttackAni()
    {
        if (m_ZombieState == MovezombieState)
        {
            return;
        }
        if (heroesData.AttackType == AttackType.Long)
        {
            if (!IsLock)
            {
                if (transform.localEulerAngles.y - 360 <= -87 || transform.localEulerAngles.y - 360 >= -22.7)
                {
                    transform.DORotate(new Vector3(0, -55.83f, 0), 0.5f);
                }
                StartCoroutine("LongAttack");
            }
        }
        m_NavMeshAgent.enabled = false;
        IsLock = true;
    }

    /// <summary>
    /// HitLocation is the body zone struck. Hits on a dead zombie are ignored. Unity rejects
    /// isStopped on an inactive agent, hence the check.
    /// </summary>
    public override void Hit(string HitLocation, float HitHp, Vector3 trans, bool isAwared = false, float dir = 0)
    {
        if (m_ZombieState == GameEnum.ZombieState.die)
        {
            return;
        }
        if (m_NavMeshAgent.isActiveAndEnabled)
        {
            m_NavMeshAgent.isStopped = true;
        }

        TakeHit(HitLocation, HitHp, trans, isAwared, dir);

    }

    private void TakeHit(string HitLocation, float HitHp, Vector3 trans, bool isAwared, float dir = 0)
    {
        if (m_Hp < 0)
            return;

        // While M_hit is Invincible, a hit only plays the effect and takes no HP.
        if (M_hit == GameEnum.ZombieState.Invincible)
        {

          PlayEffects(true);
            

            return;
        }
        // The first hit on an Invincible-type zombie with no ability running starts the ability
        // instead of doing damage.
        if (heroesData.Special == SpecialEnemy.Invincible)
        {
            if (specialZombiesBasic.ThisspecialEnemy == SpecialEnemy.One)
            {
                specialZombiesBasic.TriggleEvent(heroesData.Special);
                return;
            }
        }
        // hitTag feeds the next StateMananger reaction and the headshot flag of the death reward.
        hitTag = HitLocation;
        // Example: m_Hp 30 and HitHp 50 give 30 - 50 <= 0, so HP becomes 0 and the state becomes
        // die. If the zombie was running, M_hit becomes Headshot, which AniCut uses to pick the
        // headshot clip.
        if (m_Hp - HitHp <= 0)
        {
            m_Hp = 0;
            if (isAwared)
            {
                //播放一遍特效
                PlayDoubleAwaredEffects();
                AudioMananger.GetAudioMananger().SoundPlay(DBMusic.CoinsBomb, 1f, null, 1);

            }
            ShowDmageText(HitHp, true, trans);
            if (m_ZombieState == GameEnum.ZombieState.Run)
            {
                M_hit = GameEnum.ZombieState.Headshot;
            }
            m_ZombieState = GameEnum.ZombieState.die;
            AudioMananger.GetAudioMananger().PlayerEnemySoundPlay(heroesData.death, 1f, transform);
        }
        else
        {
            // Example: m_Hp 100 and HitHp 30 leave 70. M_hit = Hit makes StateMananger react on
            // its next run.
            M_hit = GameEnum.ZombieState.Hit;
            ShowDmageText(HitHp, false, trans);
            m_Hp -= HitHp;
            AudioMananger.GetAudioMananger().PlayerEnemySoundPlay(heroesData.behit, 1f, transform);
            // A Resurgence-type zombie that survives a hit recovers, once per cooling.
            if (heroesData.Special == SpecialEnemy.Resurgence)
            {
                specialZombiesBasic.TriggleEvent(heroesData.Special);
            }
        }

        // Both outcomes place the particles at the hit point and pass the remaining HP to Hide.
        ParticleSystem.transform.position = trans;
        ParticleSystem.Play();
        Hide(HitLocation, m_Hp, trans, dir);
    }

    /// <summary>
    /// Outside Attack and Shout the zombie enters Hit and is knocked back or dashes. While
    /// attacking or shouting it keeps its state and only cross-fades a zone flinch.
    /// </summary>
    void HitReaction(string HitLocation)
    {
        if (m_ZombieState != GameEnum.ZombieState.Attack && m_ZombieState != GameEnum.ZombieState.Shout)
        {
            m_ZombieState = GameEnum.ZombieState.Hit;
            currentState = GameEnum.ZombieState.Hit;

            DashOrRetreat(HitLocation);
        }
        else
        {
            CrossFadeZoneHitAni(HitLocation);
        }
    }

    private void DashOrRetreat(string HitLocation)
    {
        if (!WalkOutRunIsLock)
        {
            if (!WalkCutRun)
            {
                if (specialZombiesBasic.SpecialEnemy == SpecialEnemy.Dash)
                {
                    if (MovezombieState == GameEnum.ZombieState.Walk)
                    {
                        WalkOutRunIsLock = true;
                        if (heroesData.boos_Critters == GameEnum.Boos_Critters.Critters)
                        {
                            WalkCutRun = true;
                        }
                        else
                        {
                            // Random.Range with ints excludes the upper bound, giving 0 to 10.
                            // Values 0 to 5 are 6 of 11, so about 55% of non-critter Dash zombies
                            // dash, while critters always do.
                            int dashProbability = UnityEngine.Random.Range(0, 11);
                            if (dashProbability <= 5)
                            {
                                WalkCutRun = true;
                            }
                        }
                    }
                }
            }
        }
        // Once WalkCutRun is set, every later hit triggers the ability instead of a knockback.
        if (WalkCutRun)
        {
            specialZombiesBasic.TriggleEvent(heroesData.Special);
            return;
        }
        // A running Dash zombie whose dash clip is playing gets no knockback.
        if (specialZombiesBasic.SpecialEnemy == SpecialEnemy.Dash)
        {
            if (MovezombieState == GameEnum.ZombieState.Run)
            {
                if (m_Animator.IsPlaying(aniBank.Dash + ""))
                {
                    return;
                }
                SetRetreatAni(HitLocation);
            }
            else
            {
                SetRetreatAni(HitLocation);
            }
        }
        else
        {
            SetRetreatAni(HitLocation);
        }
    }

    /// <summary>
    /// With a loaded knockback clip, this plays the clip and slides the zombie 10 units backward
    /// over half its length; for example, a 1.2 s clip gives a 0.6 s slide. A hit while the slide
    /// runs does nothing here. Without the clip, the zone hit animation plays instead.
    /// </summary>
    public void SetRetreatAni(string HitLocation)
    {
        if (FsmCom.IsLoadAni(aniBank.jitui))
        {
            if (Tween == null)
            {
                FsmCom.CutAniPlay(aniBank.jitui);
                Vector3 backto = transform.position;
                backto -= transform.forward * 10;
                Tween = transform.DOMove(backto, FsmCom.GetAniTime(aniBank.jitui + "") / 2).SetAutoKill(true)
                    .OnComplete(
                    delegate
                    {
                        Tween = null;
                    });
                return;
            }
        }
        else
        {
            PlayZoneHitAni(HitLocation);
        }
    }

    /// <summary>
    /// A second hit path with no effect, damage text or hitTag; a lethal hit here sets blowUp
    /// rather than die.
    /// </summary>
    public override void Hit(float damage, bool isawared)
    {
        if (m_Hp <= 0)
            return;
        if (m_Hp - damage <= 0)
        {
            if (isawared)
            {
                PlayDoubleAwaredEffects();
            }
            m_Hp = 0;
            m_ZombieState = GameEnum.ZombieState.blowUp;
            AudioMananger.GetAudioMananger().PlayerEnemySoundPlay(heroesData.death, 1f, transform);
        }
        else
        {
            m_Hp -= damage;
            AudioMananger.GetAudioMananger().PlayerEnemySoundPlay(heroesData.behit, 1f, transform);
        }
    }

    /// <summary>
    /// Locations other than L, R, armL, armR, middle and Head play no clip, though the agent is
    /// still stopped.
    /// </summary>
    private void PlayZoneHitAni(string HitLocation)
    {
        m_NavMeshAgent.isStopped = true;
        if (HitLocation == "L" || HitLocation == "armL")
        {
            FsmCom.CutAniPlay(aniBank.attackhitL);
        }
        if (HitLocation == "R" || HitLocation == "armR")
        {
            FsmCom.CutAniPlay(aniBank.attackhitR);
        }
        if (HitLocation == "middle" || HitLocation == "Head")
        {
            FsmCom.CutAniPlay(aniBank.attackhitM);
        }
    }

    /// <summary>
    /// Uses the same zone mapping as PlayZoneHitAni, but blends over 0.1 s and leaves the agent
    /// alone, for hits during Attack or Shout.
    /// </summary>
    void CrossFadeZoneHitAni(string HitLocation)
    {
        if (HitLocation == "L" || HitLocation == "armL")
        {
            m_Animator.CrossFade(aniBank.attackhitL + "", 0.1f);
        }
        if (HitLocation == "R" || HitLocation == "armR")
        {
            m_Animator.CrossFade(aniBank.attackhitR + "", 0.1f);
        }
        if (HitLocation == "middle" || HitLocation == "Head")
        {
            m_Animator.CrossFade(aniBank.attackhitM + "", 0.1f);
        }
    }

    public override float GetHp()
    {
        return m_Hp;
    }

    public void Plot()
    {
        Debug.LogError("开始剧情");
    }

    /// <summary>
    /// Returns when currentState already matches, so each state's clip is cut in once per change.
    /// For Cure, Run and Walk, currentState is recorded and the agent resumed only once the clip is
    /// actually playing, so AniCut retries on later frames until then. Other states are recorded at
    /// once.
    /// </summary>
    public void AniCut()
    {
        if (currentState == m_ZombieState)
        {
            return;
        }
        switch (m_ZombieState)
        {
            case GameEnum.ZombieState.Cure:
                FsmCom.CutAniPlay(aniBank.Cure);
                if (m_Animator.IsPlaying(aniBank.Cure + "") && m_ZombieState == GameEnum.ZombieState.Cure)
                {
                    m_NavMeshAgent.isStopped = false;
                    currentState = m_ZombieState;
                }
                return;
            case GameEnum.ZombieState.Run:
                FsmCom.CutAniPlay(aniBank.run);
                if (m_Animator.IsPlaying(aniBank.run + "") && m_ZombieState == GameEnum.ZombieState.Run)
                {
                    m_NavMeshAgent.isStopped = false;
                    currentState = m_ZombieState;
                }
                return;
            case GameEnum.ZombieState.Attack:
                FsmCom.CutAniPlay(AnimatorType.Attack);
                break;
            case GameEnum.ZombieState.Walk:
                FsmCom.CutAniPlay(aniBank.walk);
                if (m_Animator.IsPlaying(aniBank.walk + "") && m_ZombieState == GameEnum.ZombieState.Walk)
                {
                    m_NavMeshAgent.isStopped = false;
                    currentState = m_ZombieState;
                }
                return;
            case GameEnum.ZombieState.Idel:
                FsmCom.CutAniPlay(aniBank.idel);
                break;
            // Exactly one death clip plays, in this priority: self-destruct, headshot, stroke,
            // shooting. A point this zombie holds is freed, and the reward is broadcast with a
            // headshot flag taken from hitTag before it is cleared. Both die and blowUp end as die.
            case GameEnum.ZombieState.die:
            case GameEnum.ZombieState.blowUp:
                if (m_NavMeshAgent.isActiveAndEnabled)
                {
                    m_NavMeshAgent.isStopped = true;
                }
                if (specialZombiesBasic.SpecialEnemy == SpecialEnemy.Destruction)
                {
                    FsmCom.CutAniPlay(aniBank.ZiBao);
                }
                else if (M_hit == GameEnum.ZombieState.Headshot)
                {
                    FsmCom.CutAniPlay(aniBank.Baotou);
                }
                else if (m_ZombieState == GameEnum.ZombieState.die)
                {
                    FsmCom.CutAniPlay(aniBank.Death_From_Stroke);
                }
                else if (m_ZombieState == GameEnum.ZombieState.blowUp)
                {
                    FsmCom.CutAniPlay(aniBank.Death_Shooting);
                    SetshadowTexture(false, 2.5f);
                }

                Active(false);
                if (heroesData.AttackType == AttackType.Long && IsLock)
                {
                    HeroMananger._HeroMananger.GetSetAttackPoint(false, point);
                }
                m_ZombieState = GameEnum.ZombieState.die;
                M_hit = GameEnum.ZombieState.One;
                IsDie = true;
                EventCenter.Broadcast(EventTypeEnum.ShotAwared, 1, hitTag == "Head", heroesData.Money);
                ReadWave._readWave.ResetGameState();
                hitTag = "";
                break;
            case GameEnum.ZombieState.Shout:
                FsmCom.CutAniPlay(aniBank.shout);
                HeroMananger._HeroMananger.ShotStateZombiesAdd(this);
                break;
            default:
                break;
        }
        currentState = m_ZombieState;
    }

    /// <summary>
    /// When another Npc zombie has locked the same point, this one gives up: it shouts, halts and
    /// drops the point, so StateMananger skips RunMove from then on.
    /// </summary>
    void OnTrigger(Collider other)
    {
        if (point == null)
        {
            return;
        }
        if (other.transform.tag == "Npc")
        {
            ZombiesBasic zombies = other.transform.GetComponent<ZombiesBasic>();
            if (zombies.GetIsLock())
            {
                if (point == zombies.point)
                {
                    m_ZombieState = GameEnum.ZombieState.Shout;
                    m_NavMeshAgent.isStopped = true;
                    point = null;

                }

            }
        }

    }

    /// <summary>
    /// Runs only in the move state. Each call adds Time.fixedTime, and once the sum passes 2, one
    /// sphere scan with a radius of 70 passes every Npc collider to OnTrigger, and then the sum
    /// resets.
    /// </summary>
    public void RayTriggle()
    {
        if (m_ZombieState != MovezombieState)
        {
            return;
        }
        m_WaitTime += Time.fixedTime;
        if (m_WaitTime > 2)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, 70f);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (point != null)
                {
                    if (colliders[i].transform.tag == "Npc")
                    {
                        OnTrigger(colliders[i]);
                    }
                }
            }
            m_WaitTime = 0;
        }
    }

    public override bool GetIsLock()
    {
        return IsLock;
    }

    public override void NewAniBank()
    {
        aniBank = new AniBank();
        aniBank.m_AniBank(FsmCom.M_FsmMananger, m_Animator, heroesData, this);
    }

    /// <summary>
    /// Forces death now: with m_Stop set and the state die, AniCut runs the full death path, reward
    /// broadcast included.
    /// </summary>
    public override void SetGrant()
    {
        m_Stop = true;
        m_ZombieState = GameEnum.ZombieState.die;
        AniCut();
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.LogError(other.name);
    }

    public override void RegisterAniEvent(Animation animator)
    {
        GetComponentInChildren<AniEvent>().EventAdd(animator);
    }

    public override void AttackEvent(float damge)
    {
        GetComponentInChildren<AniEvent>().PlayerDamge(damge);
    }

    public override void Die()
    {
        M_die();
    }

    /// <summary>
    /// A ranged zombie's clips carry no damage event, so from its attack point it hurts the player
    /// every AttackTime seconds while it lives and attacks (not while asleep or stopped).
    /// </summary>
    System.Collections.IEnumerator LongAttack()
    {
        while (m_Hp > 0 && !IsDie)
        {
            yield return new WaitForSeconds(heroesData.AttackTime);
            // The conditions are checked again after the wait, because the zombie may have died,
            // stopped, slept or left Attack in the meantime. The loop itself ends once HP is 0 or
            // IsDie is set.
            if (m_Hp > 0 && !IsDie && !m_Stop && m_ZombieState == GameEnum.ZombieState.Attack && AuxiliaryState != GameEnum.ZombieState.SkillMiuns)
            {
                AttackEvent(heroesData.Damage);
                EventCenter.Broadcast(EventTypeEnum.BeFarHitImage);
            }
        }
    }
}
