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
    public abstract void OnStart();
    public abstract void OnGetState();

    public abstract void OnUpdate();

    public abstract void OnExit();

    public abstract void OnCooling();

    public abstract GameEnum.ZombiesSpecialStaet GetZombiesSpecialStaet();
}
