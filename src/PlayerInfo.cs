using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress, kept by SaveManangr and written to the save file as JSON. Weapons and
/// missions count from 1 in the game and are stored from index 0, so weapon id 3 is index 2 and
/// mission 5 is index 4; skills are stored at skill id - 1 the same way.
/// </summary>
[Serializable]
public class PlayerInfo
{
    /// <summary>
    /// 金钱
    /// </summary>
    public int money;
    /// <summary>
    /// The furthest open mission. Missions below it are passed; a first start has 1.
    /// </summary>
    public int wave;
    /// <summary>
    /// 玩家等级，1到101
    /// </summary>
    public int Level;
    /// <summary>
    /// Experience gathered towards the next level.
    /// </summary>
    public int Exp;
    /// <summary>
    /// 主武器id，从1开始
    /// </summary>
    public int mainWeapon;
    /// <summary>
    /// 副武器id，0表示没有
    /// </summary>
    public int subWeapon;
    /// <summary>
    /// 1 marks an owned weapon, one entry per weapon.
    /// </summary>
    public List<int> playerWeaponList;
    /// <summary>
    /// Upgrade level of each weapon, 0 to 10.
    /// </summary>
    public List<int> WeaponLevelList;
    /// <summary>
    /// The two skill slots hold skill ids; 0 is an empty slot.
    /// </summary>
    public List<int> SkillPool;
    /// <summary>
    /// Level of each skill, 0 to 20; -1 is still locked.
    /// </summary>
    public List<int> SkillLevelList;
    /// <summary>
    /// Best medal of each mission: 0 none, 1 bronze, 2 silver, 3 gold.
    /// </summary>
    public List<int> MissionSNumList;
    /// <summary>
    /// 复活币
    /// </summary>
    public int ReviveCoins;
    /// <summary>
    /// Aim sensitivity, 0 to 1.
    /// </summary>
    public float limit;
    public bool BGMMute;
    public bool AudioMute;
    /// <summary>
    /// When the two-hour free reward was last taken, as DateTime.ToString writes it.
    /// </summary>
    public string LastGainTime;
    /// <summary>
    /// When the daily free reward was last taken, as DateTime.ToString writes it.
    /// </summary>
    public string LastDailyGainTime;
    /// <summary>
    /// How often the weapon shop was opened; the finger hint shows for the first five.
    /// </summary>
    public int EnterWeaponPanel;
    /// <summary>
    /// How often the skill shop was opened; the finger hint shows for the first five.
    /// </summary>
    public int EnterSkillPanel;
}
