/// <summary>
/// The skills, each SkillData row names one (UICharacterPanel.Skill runs them).
/// </summary>
public enum SkillType
{
    Invincible,
    Blood,
    DoubleMoney,
    BulletInfinite,
    DoubleFire,
    Grenade,
    AirSupport,
    FlashBomb,
    FireBomb,
    SmokeBomb
}
