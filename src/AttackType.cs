/// <summary>
/// How a zombie attacks: Near hits the fort, Long hits the player. AniEvent gives the attack
/// clips their damage event only for the value 0, so Near must stay first.
/// </summary>
public enum AttackType
{
    Near = 0,
    Long = 1
}
