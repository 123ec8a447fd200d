/// <summary>
/// A zombie's special ability (ZombiesData.Special). One means none.
/// </summary>
public enum SpecialEnemy
{
    One,
    Cure,
    Destruction,
    Dash,
    Invincible,
    Resurgence
}
