using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries what one scene hands to the next (the chosen mission, the battle's results, the skill
/// icons, the tips text) and holds the upgrade prices and the analytics events. Kept across scenes.
/// </summary>
public class MediumManager : MonoSingleton<MediumManager>
{
    /// <summary>
    /// 选择的关卡 Set by MissionItem when an open mission is clicked.
    /// </summary>
    public int SelectWave;
    /// <summary>
    /// 关卡数据 Every mission's waves, read from the level data in Awake.
    /// </summary>
    public Class.LevelData LevelData;
    /// <summary>
    /// Text for the next UITipsPanel.
    /// </summary>
    public string TipsString;
    /// <summary>
    /// True while the settings panel is open, so the battle ignores input.
    /// </summary>
    public bool isSetting;
    /// <summary>
    /// When the battle started, for the time a mission took.
    /// </summary>
    public DateTime LastEnterTime;
    /// <summary>
    /// Icons of the two skill slots chosen in the skill shop; null falls back to the skill's own.
    /// </summary>
    public Sprite[] SkillSprite = new Sprite[2];
    public Sprite AvatarSprite;
    /// <summary>
    /// Which skill slot the next choice replaces when both are full.
    /// </summary>
    public int SkillFill;
    /// <summary>
    /// The shop's skill cards by skill id; cleared when a scene loads.
    /// </summary>
    public Dictionary<int, GameObject> SkillDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Which reward the next video gives: 1 revive, 2 the Balance double reward, 3 the help skill.
    /// </summary>
    public int WhichAds;
    /// <summary>
    /// Set after a lost mission, so the main menu points at the shops.
    /// </summary>
    public bool FailedTips;

    #region 本关结算数据
    public bool IAmWinner;
    public bool IsDoubleMoney;
    public int DoubleMoney;
    /// <summary>
    /// Fort Hp left over its maximum when the battle ended; 0 or less is a loss.
    /// </summary>
    public float FinalHp;
    public int shotAwared;
    public int headCount;
    public int shotDieCount;
    public int ZombieMoney;
    #endregion

    #region 升级价格
    /// <summary>
    /// Price of the next skill level, indexed by the current level 0..19.
    /// </summary>
    public int[] SkillNeed = { 300, 400, 500, 650, 800, 1000, 1200, 1450, 1700, 2000, 2300, 2650, 3000, 3400, 3800, 4250, 4700, 5200, 5700, 6300 };
    // Price of the next weapon level, indexed by the current level 0..9.
    public int[] PistolNeed = { 200, 300, 450, 600, 800, 1000, 1300, 1600, 2000, 2500 };
    public int[] RifleNeed = { 400, 550, 700, 900, 1150, 1400, 1750, 2100, 2550, 3000 };
    public int[] GunShotNeed = { 500, 650, 850, 1100, 1350, 1650, 2000, 2400, 2900, 3500 };
    public int[] SubMachineNeed = { 600, 800, 1000, 1250, 1550, 1900, 2300, 2750, 3250, 3800 };
    public int[] SniperNeed = { 800, 1000, 1250, 1550, 1900, 2300, 2750, 3250, 3800, 4500 };
    public int[] MachineNeed = { 1000, 1250, 1550, 1900, 2300, 2750, 3250, 3800, 4400, 5000 };
    #endregion

    /// <summary>
    /// MonoSingleton's own Awake is private, and Unity calls only this one on a MediumManager;
    /// Instance still finds or creates the object by itself.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        LevelData = Help.GetWaveDataJsonToObject();
    }

    /// <summary>
    /// A copy of particle under parent at the given local position, scale and rotation.
    /// </summary>
    public ParticleSystem CloneParticle(ParticleSystem particle, Transform parent, Vector3 pos, Vector3 scale, Vector3 euler = default(Vector3))
    {
        ParticleSystem clone = Instantiate(particle.gameObject, parent).GetComponent<ParticleSystem>();
        clone.transform.localPosition = pos;
        clone.transform.localScale = scale;
        clone.transform.localEulerAngles = euler;
        return clone;
    }

    /// <summary>
    /// Clears the results of the last battle before the next one.
    /// </summary>
    public void RecoverAward()
    {
        IAmWinner = false;
        IsDoubleMoney = false;
        DoubleMoney = 0;
        FinalHp = 0;
        shotAwared = 0;
        headCount = 0;
        shotDieCount = 0;
        ZombieMoney = 0;
    }

    #region 统计事件
    //进入关卡
    public void LogEnterLevel()
    {
        OnEvent("进入关卡", "关卡", SelectWave);
    }

    //首次通关
    public void logLevel(int wave)
    {
        OnEvent("关卡通关", "关卡", wave);
    }

    //解锁枪
    public void LogLockGun(string name)
    {
        OnEvent("解锁枪", "枪名", name);
    }

    //选择技能
    public void LogChoiceSkill(string skill)
    {
        OnEvent("选择技能", "技能名", skill);
    }

    //复活币复活
    public void LogCoinsRevive()
    {
        OnEvent("复活币复活", "关卡", SelectWave);
    }

    //视频复活
    public void LogvideoRevive()
    {
        OnEvent("视频复活", "关卡", SelectWave);
    }

    //帮助技能
    public void LogHelpSkill()
    {
        OnEvent("帮助技能", "关卡", SelectWave);
    }

    //视频双倍奖励
    public void LogVideoReward()
    {
        OnEvent("视频双倍奖励", "关卡", SelectWave);
    }

    //视频三倍奖励
    public void LogThirdReward()
    {
        OnEvent("视频三倍奖励", "关卡", SelectWave);
    }

    //免费领取
    public void LogFreeReward()
    {
        OnEvent("免费领取", "等级", SaveManangr.Get.PlayerInfo.Level);
    }

    //每日领取
    public void LogDailyReward()
    {
        OnEvent("每日领取", "等级", SaveManangr.Get.PlayerInfo.Level);
    }

    void OnEvent(string actionId, string key, object value)
    {
        TalkingDataGA.OnEvent(actionId, new Dictionary<string, object> { { key, value } });
    }
    #endregion
}
