using UnityEngine;

/// <summary>
/// 经验等级数据
/// </summary>
[System.Serializable]
public class ExpData
{
    /// <summary>
    /// 经验组ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 经验名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 经验值
    /// </summary>
    public int Exp;
    /// <summary>
    /// 段位图片ID
    ///  0 温顺尸1	1 半温顺尸	
    /// 2 成熟尸 3 腐化尸 4 神经尸 5 凡人渣滓 6 致死渣滓 7 教父	8 欧皇
    /// </summary>
    public int RankSprite;
}


/// <summary>
/// 枪械数据
/// </summary>
[System.Serializable]
public class GunData
{
    /// <summary>
    /// 枪械名称
    /// </summary>
    public string Name;

    /// <summary>
    /// 枪械ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 枪械伤害
    /// </summary>
    public float Damage;
    /// <summary>
    /// 射速
    /// </summary>
    public float Firefate;
    /// <summary>
    /// 每分钟的射速
    /// 枪械装弹倍率
    /// </summary>
    public float Reload;
    /// <summary>
    /// 枪械携带弹药容量
    /// </summary>
    public int Clipsize;
    /// <summary>
    /// 枪械说明
    /// </summary>
    public string Instructions;
    /// <summary>
    /// 枪械解锁价格
    /// </summary>
    public int Price;
    /// <summary>
    /// 类型 手枪....
    /// </summary>
    public WeaponType WeaponType;
    /// <summary>
    /// 是否可以爆头
    /// </summary>
    public int BulletAdd;
    /// <summary>
    /// 爆伤
    /// </summary>
    public int SecondHurt;
    /// <summary>
    /// 雷达子弹飞行速度
    /// </summary>
    public float ShotSpeed;
    /// <summary>
    /// 换弹速度
    /// </summary>
    public float ReloadTime;
}
