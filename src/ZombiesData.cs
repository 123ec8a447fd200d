using UnityEngine;
using System;

/// <summary>
/// 实体数据基类
/// </summary>
[Serializable]
public class ZombiesData
{
    /// <summary>
    /// 怪物子弹类型
    /// </summary>
    public AttackType AttackType;


    /// <summary>
    /// Critters in Run state get the collide animation from CollideMove.
    /// </summary>
    public GameEnum.Boos_Critters boos_Critters;
    public GameEnum.Flight_Walk flight_Walk;
    public ZombiesLevel Level;
    public DBEnemy DBEnemy;//僵尸静态模型的读表适合所有模式，类似系统
    /// <summary>
    /// Cure enemies fire their special event at every spawn in DefaultInfo.
    /// </summary>
    public SpecialEnemy Special;
    /// <summary>
    /// 战士模型的ID（如小汪汪的ID  0，1，2，3这样分辨是哪个姿势）
    /// </summary>
    public int ID;
    /// <summary>
    /// 姓名
    /// </summary>
    public string HeroesName;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float Speed;
    /// <summary>
    /// 描述
    /// </summary>
    public string Description;
    /// <summary>
    /// 微转角度
    /// </summary>
    public float dir;
    /// <summary>
    /// 生命值
    /// </summary>
    public float Hp;
    /// <summary>
    /// 攻击力值
    /// </summary>
    public float ATK;
    /// <summary>
    /// 可对玩家造成的伤害
    /// </summary>
    public float Damage;
    /// <summary>
    /// 可对玩家造成的冰冻时间
    /// </summary>
    public float InvincibleTime;
    /// <summary>
    /// 可对玩家治疗的血量
    /// </summary>
    public float CureHp;

    /// <summary>
    /// 冷却时间
    /// </summary>
    public float CollingTime;
    /// <summary>
    /// 僵尸角色大小
    /// </summary>
    public int Scale;
    /// <summary>
    /// 攻击冷却时间
    /// </summary>
    public float AttackTime;
    /// <summary>
    /// 攻击动画名称
    /// </summary>
    public string AttackAni;
    /// <summary>
    /// 攻击时间触发点
    /// </summary>
    public float AttackEventTime;
    /// <summary>
    /// 奔跑速度
    /// </summary>
    public float RunSpeed;
    /// <summary>
    /// 受击
    /// </summary>
    public float Get_Hit_RP;
    /// <summary>
    /// 击飞
    /// </summary>
    public float Get_hitP;
    /// <summary>
    /// 受击
    /// </summary>
    public float Get_Hit_LP;
    /// <summary>
    /// 跳板
    /// </summary>
    public float JumpP;
    /// <summary>
    /// 死于枪击
    /// </summary>
    public float Death_ShootingP;
    /// <summary>
    /// 死于霰弹
    /// </summary>
    public float Death_From_StrokeP;
    public float Attack1P;
    public float Attack2P;
    public float Attack3P;
    public float WalkP;
    public float RunP;
    public float ShoutP;
    /// <summary>
    /// 待机
    /// </summary>
    public float IdleP;
    /// <summary>
    /// 攻击音效
    /// </summary>
    public DBMusic attack;
    /// <summary>
    /// 死亡音效
    /// </summary>
    public DBMusic death;
    /// <summary>
    /// 动画比例,如果为0则不修改
    /// </summary>
    public float AniProportion;
    public int Money;
    /// <summary>
    /// 受击音效
    /// </summary>
    public DBMusic behit;

}

/// <summary>
/// //玩家数据
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int ID;
    /// <summary>
    /// 角色名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 生命值
    /// </summary>
    public float Hp;
    /// <summary>
    /// 要塞生命值
    /// </summary>
    public float FortHp;
}
