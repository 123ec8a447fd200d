using UnityEngine;
using System;
/// <summary>
/// 波 阶级 阶段 战斗波次； e列表
/// </summary>
[Serializable]
public class WaveDataStage
{
    /// <summary>
    /// Matched by GetWaveData and GetWaveType. A missing ID gives null or WaveType 1 respectively.
    /// </summary>
    public int ID;
    /// <summary>
    ///  0是代表表示童年波次  1代表正常主线 战斗  2代表PK战斗类型
    /// </summary>
    public int WaveType;
    /// <summary>
    /// 给青铜系列怪物赋予本轮比例   出怪是按照 WaveCount/ 100 * Bronze 
    /// </summary>
    public int Bronze;
    /// <summary>
    /// 系列怪物赋予本轮比例     出怪是按照 WaveCount/ 100 * Silver
    /// </summary>
    public int Silver;
    /// <summary>
    /// //给金系列怪物赋予本轮比例   出怪是按照 WaveCount/ 100 * gold
    /// </summary>
    public int Gold;
    /// <summary>
    /// 波数描述
    /// </summary>
    public int Wave;
    /// <summary>
    /// 当前出怪波次最多为多少个
    /// </summary>
    public int WaveCount;
    /// <summary>
    /// 对应难度阶级
    /// </summary>
    public string Level;
    /// <summary>
    /// boss类型难度  复仇的数值
    /// </summary>
    public string BossLevel;
    /// <summary>
    ///  每波出怪几个Boos
    /// </summary>
    public int bossCount;
    /// <summary>
    /// 每一波怪物的强弱
    /// </summary>
    public float LevelHp;
}
