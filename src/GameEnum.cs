/// <summary>
/// Holds the small enums that the zombie, wave and particle code share.
/// </summary>
public class GameEnum
{
    /// <summary>
    /// A zombie's state (m_ZombieState, MovezombieState, currentState, M_hit). None makes Info
    /// run Plot; One is the cleared state.
    /// </summary>
    public enum ZombieState
    {
        None,
        One,
        Idel,
        Walk,
        Run,
        Attack,
        Hit,
        Headshot,
        Invincible,
        die,
        blowUp,
        Shout,
        Cure,
        SkillMiuns,
        SkillStop,
        LeftSpwan,
        RightSpwan
    }

    /// <summary>
    /// What ZombiesBasic.StopAniOrWaitMinusSpeed does for its time.
    /// </summary>
    public enum AniSpeedType
    {
        WaitTime,
        MinusSpeed,
        Stop
    }

    /// <summary>
    /// A zombie row is a boss or a critter (ZombiesData.boos_Critters).
    /// </summary>
    public enum Boos_Critters
    {
        Boss,
        Critters
    }

    /// <summary>
    /// How a wave is released: after a time, or when the previous wave is dead.
    /// </summary>
    public enum WaveType
    {
        Time,
        WavePicking
    }

    /// <summary>
    /// A special ability's phase: None is ready (TriggleEvent starts it only then), Update is
    /// running, Cooling waits out ZombiesData.CollingTime.
    /// </summary>
    public enum ZombiesSpecialStaet
    {
        None,
        Update,
        Cooling
    }

    /// <summary>
    /// ZombiesData.flight_Walk. Nothing reads it.
    /// </summary>
    public enum Flight_Walk
    {
        Flight,
        Walk
    }

    /// <summary>
    /// The particles Resource registers in ResourceMananger.
    /// </summary>
    public enum ParticleType
    {
        ClickParticle,
        LevelUpParticle,
        LightRingParticle
    }
}
