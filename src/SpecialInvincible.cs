using UnityEngine;

/// <summary>
/// 无敌 For InvincibleTime seconds hits only show the invincible effect (Zombies checks M_hit),
/// then the ability cools for CollingTime seconds and can start again.
/// </summary>
public class SpecialInvincible : SpecialBasic
{
    /// <summary>
    /// Seconds left of the running or the cooling phase.
    /// </summary>
    float time;
    float invincibleTime;
    float collingTime;

    public SpecialInvincible(ZombiesBasic zombiesBasic)
    {
        m_ZombiesBasic = zombiesBasic;
        Animation = zombiesBasic.m_Animator;
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.None;
    }

    public override void OnStart()
    {
        OnGetState();
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.Update;
        time = invincibleTime;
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
            time -= Time.deltaTime;
            if (time <= 0)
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
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.Cooling;
        time = collingTime;
    }

    /// <summary>
    /// When the cooling is over, the zombie's manager is freed so that the next trigger starts
    /// the ability again.
    /// </summary>
    public override void OnCooling()
    {
        time -= Time.deltaTime;
        if (time > 0)
        {
            return;
        }
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.None;
        if (m_ZombiesBasic.specialZombiesBasic.ThisspecialEnemy == SpecialEnemy.Invincible)
        {
            m_ZombiesBasic.specialZombiesBasic.ThisspecialEnemy = SpecialEnemy.One;
        }
    }

    public override GameEnum.ZombiesSpecialStaet GetZombiesSpecialStaet()
    {
        return zombiesSpecialStaet;
    }
}
