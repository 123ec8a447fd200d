/*
 * Boss variant of AniBank that pins each randomly picked clip to its first variant and adds a
 * Fanu_1 state. The base LoadAniBaseData picks up its Remove* overrides through virtual calls. The
 * two death picks it does not override are fixed afterwards, in AddAnimatorType.
 */
using UnityEngine;
/// <summary>
/// 出现小挑战的动画状态集合
/// </summary>
public class AniBankBoss: AniBank
{
    public override void LoadAniBaseData()
    {
        // The base call assigns every field, so the two lines after it must follow it or their
        // values would be overwritten.
        base.LoadAniBaseData();
        shout = AnimatorType.Idle_1;     //boss嘶吼的动画
        Dash = AnimatorType.Fanu_1;
    }
	public override AnimatorType RemoveIdel()
	{
		return AnimatorType.Idle_1;
	}
	public override AnimatorType RemoveRun()
	{
		return AnimatorType.Run_1;
	}
	public override AnimatorType RemoveSleep()
	{
		return AnimatorType.Sleep_1;
	}
	public override AnimatorType RemoveWalk()
	{
		return AnimatorType.Walk_1;
	}
	/// <summary>
	/// 添加动作状态机
	/// </summary>
	public override void AddAnimatorType(FsmMananger M_FsmMananger, Animation Animation)
    {
        base.AddAnimatorType(M_FsmMananger, Animation);
        // This runs after the base registration, so the Jitui_1 state that the base added is taken
        // out again.
        M_FsmMananger.RemoveAni(AnimatorType.Jitui_1);  //移除跪倒的状态
        AniJump Fanu_1 = new AniJump(Animation, AnimatorType.Fanu_1, 0);
        M_FsmMananger.AddFsm(Fanu_1, AnimatorType.Fanu_1);
        // Until this runs, these two fields hold the random picks made by the base
        // LoadAniBaseData.
        Death_From_Stroke = AnimatorType.Death_From_Stroke_1;     //倒地状态
        Baotou = AnimatorType.Baotousiwang_01;                      //爆头的状态

    }
}
