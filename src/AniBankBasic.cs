/*
 * Abstract base that holds one zombie's animation choices as AnimatorType fields, along with the
 * manager, Animation component, data and owner they work with. m_AniBank serves as the
 * constructor: it stores the four references and then calls the subclass's LoadAniBaseData, which
 * fills the clip fields. Subclasses supply the random variant pickers and the state registration.
 */
using UnityEngine;
/// <summary>
/// 动画控制器的基类
/// </summary>
public abstract class AniBankBasic
{
	protected ZombiesBasic ZombiesBasic;  //添加上英雄的状态机
	public FsmMananger FsmMananger;
	public Animation Animation;
	public ZombiesData heroesData;
	/// <summary>
	/// These hold the enum's default value until LoadAniBaseData assigns them. Dash is set only by
	/// AniBankBoss.
	/// </summary>
	public AnimatorType idel;
	public AnimatorType walk;
	public AnimatorType run;
	public AnimatorType sleep;
	public AnimatorType jitui;                 //跪倒状态
	public AnimatorType attackhitM;
	public AnimatorType attackhitL;            //爆头攻击的左右攻击动画
	public AnimatorType attackhitR;
	public AnimatorType Death_From_Stroke;     //倒地状态
	public AnimatorType Death_Shooting;        //爆头状态
	public AnimatorType shout;                 //嘶吼攻击
	public AnimatorType Dash;
	public AnimatorType Baotou;                //爆头倒地的三个随机状态
	public AnimatorType ZiBao;
	public AnimatorType RunCollide;            //正常非攻击的碰撞状态
	public AnimatorType WalkCollide;            //移动非攻击的碰撞状态
	public AnimatorType Cure;                   //治疗非攻击状态的状态
	/// <summary>
	/// 添加动作状态机
	/// </summary>
	public abstract void AddAnimatorType(FsmMananger M_FsmMananger, Animation Animation);

	/// <summary>
	/// 移除idel的状态
	/// </summary>
	public abstract AnimatorType RemoveIdel();

	public abstract AnimatorType RemoveWalk();
	public abstract AnimatorType RemoveRun();
	public abstract AnimatorType RemoveSleep();
	public abstract AnimatorType RemoveDeath_From_Stroke();
	public abstract AnimatorType RemoveBaotousiwang();
	public abstract void LoadAniBaseData();

	/// <summary>
	/// 自定义的动画构造函数
	/// </summary>
	public void m_AniBank( FsmMananger fsmMananger, Animation animationm, ZombiesData zombiesData, ZombiesBasic zombiesBasic)
	{
		ZombiesBasic = zombiesBasic;
		FsmMananger = fsmMananger;
		Animation = animationm;
		heroesData = zombiesData;
		// LoadAniBaseData is virtual, so the subclass version runs here. This method is the only
		// shown path that sets the four fields above, which AniBank.AddAnimatorType later reads.
		LoadAniBaseData();
	}
}
