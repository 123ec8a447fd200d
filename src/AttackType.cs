/// <summary>
/// How a zombie attacks: Near hits the fort, Long hits the player. AniEvent gives the attack
/// clips their damage event only for Near.
/// </summary>
public enum AttackType
{
    Near = 0,
    Long = 1
}
