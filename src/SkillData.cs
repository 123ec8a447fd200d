using UnityEngine;
using System;
/// <summary>
/// 技能数据
/// </summary>
[Serializable]
public class SkillData
{
    /// <summary>
    /// Matched by SkillDataManager.GetSkillInfo(int).
    /// </summary>
    public int ID;
    /// <summary>
    /// 技能名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 技能间隔时间
    /// </summary>
    public float CD;
    /// <summary>
    /// 技能持续时间
    /// </summary>
    public float Length;
    /// <summary>
    /// //技能每次伤害间隔时间
    /// </summary>
    public float intervalTime;
    /// <summary>
    /// 技能伤害
    /// </summary>
    public float Hurt;
    /// <summary>
    /// 技能类型介绍
    /// </summary>
    public SkillType SkillType;
    /// <summary>
    /// 最终技能间隔时间
    /// </summary>
    public float FinalCD;
    /// <summary>
    /// 最终持续时间
    /// </summary>
    public float FinalLength;
    /// <summary>
    /// 最终每次伤害间隔时间
    /// </summary>
    public float FinalTime;
    /// <summary>
    /// 最终技能伤害
    /// </summary>
    public float FinalHurt;
    /// <summary>
    /// 价格
    /// </summary>
    public int Price;
}
/// <summary>
/// Both lookups return the first match. When none is found, they log and return null, so callers
/// must check.
/// </summary>
public class SkillDataManager
{
    /// <summary>
    /// 获取技能创建信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static SkillData GetSkillInfo(int id)
    {
        SkillData skillData = null;
        skillData = MyGame.m_skillDatas.Find(e =>
        {
            return e.ID == id;
        });
        if (skillData == null)
        {
            Debug.LogError("技能数据获取失败  skill id:" + id);
            return null;
        }
        return skillData;
    }
    /// <summary>
    /// 获取技能创建信息
    /// </summary>
    /// <param name="skillType"></param>
    /// <returns></returns>
    public static SkillData GetSkillInfo(SkillType skillType)
    {
        SkillData skillData = null;
        skillData = MyGame.m_skillDatas.Find(e =>
        {
            return e.SkillType == skillType;
        });
        if (skillData == null)
        {
            Debug.LogError("技能数据获取失败  skill Type:" + skillType);
            return null;
        }
        return skillData;
    }
}
