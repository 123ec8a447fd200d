using UnityEngine;

/// <summary>
/// 无敌 For InvincibleTime seconds hits only show the invincible effect (Zombies checks M_hit),
/// then the ability cools for CollingTime seconds and can start again.
/// </summary>
public class SpecialInvincible : SpecialBasic
{
    /// <summary>
    /// When the running or the cooling phase ends (Time.time). Zombies tick every other fixed
    /// step, so a count down by Time.deltaTime would run at half speed.
    /// </summary>
    float time;
    float invincibleTime;
    float collingTime;

    public SpecialInvincible(ZombiesBasic zombiesBasic) : base(zombiesBasic)
    {
    }

    public override void OnStart()
    {
        OnGetState();
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.Update;
        time = Time.time + invincibleTime;
        m_ZombiesBasic.M_hit = GameEnum.ZombieState.Invincible;
        m_ZombiesBasic.PlayEffects(true);
    }

    /// <summary>
    /// Reads this zombie's times for the run about to start.
    /// </summary>
    public override void OnGetState()
    {
        invincibleTime = m_ZombiesBasic.heroesData.InvincibleTime;
        collingTime = m_ZombiesBasic.heroesData.CollingTime;
    }

    public override void OnUpdate()
    {
        if (zombiesSpecialStaet == GameEnum.ZombiesSpecialStaet.Update)
        {
            if (Time.time >= time)
            {
                OnExit();
            }
        }
        else if (zombiesSpecialStaet == GameEnum.ZombiesSpecialStaet.Cooling)
        {
            OnCooling();
        }
    }

    /// <summary>
    /// Only a running ability ends, so a second call changes nothing.
    /// </summary>
    public override void OnExit()
    {
        if (zombiesSpecialStaet != GameEnum.ZombiesSpecialStaet.Update)
        {
            return;
        }
        if (m_ZombiesBasic.M_hit == GameEnum.ZombieState.Invincible)
        {
            m_ZombiesBasic.M_hit = GameEnum.ZombieState.One;
        }
        m_ZombiesBasic.PlayEffects(false);
        // Zombies.Hit stopped the agent for the hits this ability took without a knockback, and
        // a zombie still in its move state is not started again by AniCut, so it goes on here.
        if (m_ZombiesBasic.m_NavMeshAgent.isActiveAndEnabled && m_ZombiesBasic.m_ZombieState == m_ZombiesBasic.MovezombieState)
        {
            m_ZombiesBasic.m_NavMeshAgent.isStopped = false;
        }
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.Cooling;
        time = Time.time + collingTime;
    }

    public override void OnCooling()
    {
        EndCooling(time, SpecialEnemy.Invincible);
    }

    public override GameEnum.ZombiesSpecialStaet GetZombiesSpecialStaet()
    {
        return zombiesSpecialStaet;
    }
}
