using UnityEngine;

/// <summary>
/// 复苏 The zombie recovers CureHp of its Hp, never above its full Hp, then waits CollingTime
/// seconds before it can recover again.
/// </summary>
public class SpecialResurgence : SpecialBasic
{
    /// <summary>
    /// When the cooling ends (Time.time), as zombies tick every other fixed step.
    /// </summary>
    float time;
    float cureHp;
    float collingTime;

    public SpecialResurgence(ZombiesBasic zombiesBasic) : base(zombiesBasic)
    {
    }

    /// <summary>
    /// A dead zombie does not rise again: its death has already been counted.
    /// </summary>
    public override void OnStart()
    {
        if (m_ZombiesBasic.m_Hp <= 0)
        {
            return;
        }
        OnGetState();
        float hp = m_ZombiesBasic.m_Hp + cureHp;
        m_ZombiesBasic.m_Hp = hp > m_ZombiesBasic.heroesData.Hp ? m_ZombiesBasic.heroesData.Hp : hp;
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.Cooling;
        time = Time.time + collingTime;
    }

    /// <summary>
    /// Reads this zombie's healing and cooling time.
    /// </summary>
    public override void OnGetState()
    {
        cureHp = m_ZombiesBasic.heroesData.CureHp;
        collingTime = m_ZombiesBasic.heroesData.CollingTime;
    }

    public override void OnUpdate()
    {
        if (zombiesSpecialStaet == GameEnum.ZombiesSpecialStaet.Cooling)
        {
            OnCooling();
        }
    }

    /// <summary>
    /// The healing is done at once, so there is nothing to end; the cooling goes on.
    /// </summary>
    public override void OnExit()
    {
    }

    public override void OnCooling()
    {
        EndCooling(time, SpecialEnemy.Resurgence);
    }

    public override GameEnum.ZombiesSpecialStaet GetZombiesSpecialStaet()
    {
        return zombiesSpecialStaet;
    }
}
