/*
 * Keeps one instance of each of four special abilities for a zombie, keyed by SpecialEnemy, and
 * tracks the running one in ThisspecialEnemy, where One means none. The owner switches abilities
 * with TriggleEvent, ticks the running one each frame with OnUpdate and ends it with CoerceStop.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialZombiesBasicMananger
{
    public ZombiesBasic m_ZombiesBasic;
    Animation Animation;
    Dictionary<SpecialEnemy, SpecialBasic> zombiesDic;
    public SpecialEnemy ThisspecialEnemy;
    /// <summary>
    /// The zombie's configured kind, copied from heroesData.Special; ThisspecialEnemy holds what is
    /// running now.
    /// </summary>
    public SpecialEnemy SpecialEnemy = SpecialEnemy.One;
    public SpecialZombiesBasicMananger(ZombiesBasic zombiesBasic)
    {
        m_ZombiesBasic = zombiesBasic;
        Animation = zombiesBasic.m_Animator;
        this.SpecialEnemy = m_ZombiesBasic.heroesData.Special;
        zombiesDic = new Dictionary<SpecialEnemy, SpecialBasic>();
        ThisspecialEnemy = SpecialEnemy.One;
        // AddState needs the dictionary created first, and Dictionary.Add throws on a duplicate
        // key, so it can run only once.
        AddState();
    }

    public void AddState()
    {
        SpecialDestruction specialDestruction = new SpecialDestruction(m_ZombiesBasic);
        zombiesDic.Add(SpecialEnemy.Destruction, specialDestruction);

        SpecialDash SpecialDash = new SpecialDash(m_ZombiesBasic);
        zombiesDic.Add(SpecialEnemy.Dash, SpecialDash);

        SpecialInvincible SpecialInvincible = new SpecialInvincible(m_ZombiesBasic);
        zombiesDic.Add(SpecialEnemy.Invincible, SpecialInvincible);

        SpecialResurgence SpecialResurgence = new SpecialResurgence(m_ZombiesBasic);
        zombiesDic.Add(SpecialEnemy.Resurgence, SpecialResurgence);

    }

    /// <summary>
    /// Exits the running ability (none when One), starts the new one only if its state is None, and
    /// records it either way. Example: with Dash running, a call with Invincible runs Dash.OnExit,
    /// then Invincible.OnStart if idle, and ThisspecialEnemy becomes Invincible.
    /// </summary>
    public void TriggleEvent(SpecialEnemy specialEnemy)
    {
        if (ThisspecialEnemy == specialEnemy) return;
        SpecialBasic specialBasic = null;
        if (ThisspecialEnemy != SpecialEnemy.One)
        {
            Debug.LogError(m_ZombiesBasic.gameObject.name + "    name",m_ZombiesBasic.gameObject);
            Debug.LogError(ThisspecialEnemy + "                 ThisspecialEnemy");
            specialBasic = zombiesDic[ThisspecialEnemy];
            if (specialBasic != null)
            {
                specialBasic.OnExit();
            }
        }

        specialBasic = zombiesDic[specialEnemy];
        if (specialBasic.GetZombiesSpecialStaet() == GameEnum.ZombiesSpecialStaet.None)
        {
            specialBasic.OnStart();
        }
        ThisspecialEnemy = specialEnemy;
    }

    /// <summary>
    /// ThisspecialEnemy is left unchanged, so a later TriggleEvent for the same kind returns at
    /// once.
    /// </summary>
    public void CoerceStop()
    {
        SpecialBasic specialBasic = null;
        specialBasic = zombiesDic[ThisspecialEnemy];
        if (specialBasic != null)
        {
           
            specialBasic.OnExit();

        }
    }

    public void OnUpdate()
    {
        SpecialBasic specialBasic = null;
        if (zombiesDic.ContainsKey(ThisspecialEnemy))
        {
            specialBasic = zombiesDic[ThisspecialEnemy];
            if (specialBasic != null)
            {
                specialBasic.OnUpdate();
            }
        }
    }

}
