using UnityEngine;

/// <summary>
/// 冲刺 A walking zombie that is hit plays its dash clip (the boss's Fanu_1; other zombies have
/// none) and runs from then on, at RunSpeed. The run lasts the zombie's life; the dash can play
/// again after CollingTime seconds.
/// </summary>
public class SpecialDash : SpecialBasic
{
    /// <summary>
    /// When the cooling ends (Time.time), as zombies tick every other fixed step.
    /// </summary>
    float time;
    float runSpeed;
    float collingTime;

    public SpecialDash(ZombiesBasic zombiesBasic) : base(zombiesBasic)
    {
    }

    /// <summary>
    /// Zombies.StateMananger waits while the dash clip plays, then RunMove sets off at the new
    /// speed, which a slowdown also restores (MoveOrWalkspeed).
    /// </summary>
    public override void OnStart()
    {
        OnGetState();
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.Update;
        m_ZombiesBasic.MovezombieState = GameEnum.ZombieState.Run;
        m_ZombiesBasic.MoveOrWalkspeed = runSpeed;
        if (m_ZombiesBasic.m_NavMeshAgent.enabled)
        {
            m_ZombiesBasic.m_NavMeshAgent.speed = runSpeed;
        }
        if (m_ZombiesBasic.FsmCom.IsLoadAni(m_ZombiesBasic.aniBank.Dash))
        {
            m_ZombiesBasic.FsmCom.CutAniPlay(m_ZombiesBasic.aniBank.Dash);
        }
    }

    /// <summary>
    /// Reads this zombie's run speed (scaled like its walk) and cooling time.
    /// </summary>
    public override void OnGetState()
    {
        runSpeed = m_ZombiesBasic.heroesData.RunSpeed * m_ZombiesBasic.AniScale;
        collingTime = m_ZombiesBasic.heroesData.CollingTime;
    }

    /// <summary>
    /// The dash ends with its clip.
    /// </summary>
    public override void OnUpdate()
    {
        if (zombiesSpecialStaet == GameEnum.ZombiesSpecialStaet.Update)
        {
            if (!Animation.IsPlaying(m_ZombiesBasic.aniBank.Dash + ""))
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
    /// The zombie keeps running; only the dash is over.
    /// </summary>
    public override void OnExit()
    {
        if (zombiesSpecialStaet != GameEnum.ZombiesSpecialStaet.Update)
        {
            return;
        }
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.Cooling;
        time = Time.time + collingTime;
    }

    public override void OnCooling()
    {
        EndCooling(time, SpecialEnemy.Dash);
    }

    public override GameEnum.ZombiesSpecialStaet GetZombiesSpecialStaet()
    {
        return zombiesSpecialStaet;
    }
}
