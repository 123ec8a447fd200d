/// <summary>
/// A zombie's animation states, named as its legacy Animation clips, which are played by name
/// (AnimatorType + ""). Attack_M, Attack_L and Attack_R play the clips with "_1" added
/// (AniAttack: Attack_M_1, Attack_L_1, Attack_R_1). None means no state.
/// </summary>
public enum AnimatorType
{
    None,
    Idle_1,
    Idle_2,
    Idle_3,
    Idle_4,
    Idle_5,
    Walk_1,
    Walk_2,
    Run_1,
    Run_2,
    Run_3,
    Sleep_1,
    Sleep_2,
    Sleep_3,
    Sleep_4,
    Sleep_5,
    Attack,
    Attack_M,
    Attack_L,
    Attack_R,
    Get_hit_1,
    Get_Hit_L_1,
    Get_Hit_R_1,
    Jitui_1,
    Jump_1,
    WalkCollide_01,
    RunCollide_01,
    Shout_1,
    Fanu_1,
    Zibao_01,
    Cure,
    Death_From_Stroke_1,
    Death_From_Stroke_2,
    Death_From_Stroke_3,
    Death_From_Stroke_4,
    Death_Shooting_1,
    Baotousiwang_01,
    Baotousiwang_02,
    Die_1
}
