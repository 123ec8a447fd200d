using UnityEngine;

/// <summary>
/// Base for a zombie special state: it holds the zombie, the state and an Animation, and subclasses
/// implement each step.
/// </summary>
public abstract class SpecialBasic
{
    public ZombiesBasic m_ZombiesBasic;
    public GameEnum.ZombiesSpecialStaet zombiesSpecialStaet;
    public Animation Animation;

    protected SpecialBasic(ZombiesBasic zombiesBasic)
    {
        m_ZombiesBasic = zombiesBasic;
        Animation = zombiesBasic.m_Animator;
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.None;
    }

    public abstract void OnStart();
    public abstract void OnGetState();

    public abstract void OnUpdate();

    public abstract void OnExit();

    public abstract void OnCooling();

    public abstract GameEnum.ZombiesSpecialStaet GetZombiesSpecialStaet();

    /// <summary>
    /// Once Time.time reaches end the cooling is over, and the zombie's manager is freed from this
    /// ability so that the next trigger starts it again.
    /// </summary>
    protected void EndCooling(float end, SpecialEnemy ability)
    {
        if (Time.time < end)
        {
            return;
        }
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.None;
        if (m_ZombiesBasic.specialZombiesBasic.ThisspecialEnemy == ability)
        {
            m_ZombiesBasic.specialZombiesBasic.ThisspecialEnemy = SpecialEnemy.One;
        }
    }
}
