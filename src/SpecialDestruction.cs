/// <summary>
/// 自爆 The self-destruct zombie runs to its attack point and plays its Zibao clip; at the blast
/// (AniEvent.AiDongGuaZibao) this starts and its body is hidden, and AniEvent hurts the fort and
/// the zombies near it and removes it. The body returns when the zombie comes out of the pool
/// (ZombiesBasic.OnEnable). A zombie explodes once, so there is no cooling.
/// </summary>
public class SpecialDestruction : SpecialBasic
{
    public SpecialDestruction(ZombiesBasic zombiesBasic) : base(zombiesBasic)
    {
    }

    public override void OnStart()
    {
        OnGetState();
        zombiesSpecialStaet = GameEnum.ZombiesSpecialStaet.Update;
        m_ZombiesBasic.SetBodyVisible(false);
    }

    /// <summary>
    /// The blast's damage comes from the clip's event, so there is nothing to read.
    /// </summary>
    public override void OnGetState()
    {
    }

    public override void OnUpdate()
    {
    }

    /// <summary>
    /// The blast cannot be undone, and the state stays set so it cannot start twice.
    /// </summary>
    public override void OnExit()
    {
    }

    public override void OnCooling()
    {
    }

    public override GameEnum.ZombiesSpecialStaet GetZombiesSpecialStaet()
    {
        return zombiesSpecialStaet;
    }
}
