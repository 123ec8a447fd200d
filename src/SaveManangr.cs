using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the player's progress for the whole run. Get reads the save file under
/// Application.persistentDataPath on first use, or starts a new player when there is none.
/// InstanceObj puts up the object that writes the file when the game is paused or quits.
/// </summary>
public class SaveManangr
{
    private static SaveManangr _get;
    /// <summary>
    /// The one shared instance, loaded on first use.
    /// </summary>
    public static SaveManangr Get
    {
        get
        {
            if (_get == null)
            {
                _get = new SaveManangr();
                _get.Load();
            }
            return _get;
        }
    }

    public PlayerInfo PlayerInfo;

    /// <summary>
    /// Prompt flags such as "Praise", written to the same file as PlayerInfo.
    /// </summary>
    [JsonProperty]
    private Dictionary<string, int> pariseDic = new Dictionary<string, int>();

    /// <summary>
    /// Lists are replaced rather than added to, and the reward times stay the strings they were.
    /// </summary>
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        DateParseHandling = DateParseHandling.None
    };

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "PlayerInfo.json"); }
    }

    /// <summary>
    /// Called from MyGame.Awake once the tables are loaded.
    /// </summary>
    public void InstanceObj()
    {
        new GameObject("SaveManangr").AddComponent<SaveObj>();
    }

    /// <summary>
    /// 评价提示 A key never set gives defaultValue; 1 means the prompt is shown.
    /// </summary>
    public bool GetSaveParise(string key, int defaultValue)
    {
        int value;
        if (!pariseDic.TryGetValue(key, out value))
        {
            value = defaultValue;
        }
        return value == 1;
    }

    public void SetSaveParise(string key, int value)
    {
        pariseDic[key] = value;
    }

    /// <summary>
    /// An unreadable file is logged and replaced by a new player at the next write.
    /// </summary>
    private void Load()
    {
        if (File.Exists(SavePath))
        {
            try
            {
                JsonConvert.PopulateObject(File.ReadAllText(SavePath), this, settings);
            }
            catch (Exception e)
            {
                Debug.LogError("存档读取失败，重新开始 " + e.Message);
                PlayerInfo = null;
            }
        }
        if (pariseDic == null)
        {
            pariseDic = new Dictionary<string, int>();
        }
        bool isNew = PlayerInfo == null;
        Debug.Log((isNew ? "新玩家 " : "读取存档 ") + SavePath);
        if (isNew)
        {
            PlayerInfo = NewPlayer();
        }
        FillLists();
        if (isNew)
        {
            // The pistol (weapon 1) is owned and equipped from the start.
            PlayerInfo.playerWeaponList[0] = 1;
        }
    }

    private void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(this, Formatting.Indented));
    }

    /// <summary>
    /// First start: mission 1 open, level 1, the pistol as main weapon, no sub weapon, no skills.
    /// The free rewards are ready at once.
    /// </summary>
    private PlayerInfo NewPlayer()
    {
        PlayerInfo info = new PlayerInfo();
        info.wave = 1;
        info.Level = 1;
        info.mainWeapon = 1;
        info.subWeapon = 0;
        info.limit = 0.5f;
        info.LastGainTime = DateTime.MinValue.ToString();
        info.LastDailyGainTime = DateTime.MinValue.ToString();
        return info;
    }

    /// <summary>
    /// Gives every weapon, skill and mission of the tables an entry, for a new player and for a
    /// save made before the tables grew. Weapons are at least the six of the shop and skills at
    /// least the ten skill types.
    /// </summary>
    private void FillLists()
    {
        PlayerInfo.playerWeaponList = Fill(PlayerInfo.playerWeaponList, Math.Max(6, MaxId(MyGame.m_gunData, f => f.ID)), 0);
        PlayerInfo.WeaponLevelList = Fill(PlayerInfo.WeaponLevelList, PlayerInfo.playerWeaponList.Count, 0);
        PlayerInfo.SkillPool = Fill(PlayerInfo.SkillPool, 2, 0);
        PlayerInfo.SkillLevelList = Fill(PlayerInfo.SkillLevelList, Math.Max(10, MaxId(MyGame.m_skillDatas, f => f.ID)), -1);
        PlayerInfo.MissionSNumList = Fill(PlayerInfo.MissionSNumList, Math.Max(1, MaxId(MyGame.m_waveDatas, f => f.ID)), 0);
    }

    private static List<int> Fill(List<int> list, int count, int value)
    {
        if (list == null)
        {
            list = new List<int>();
        }
        while (list.Count < count)
        {
            list.Add(value);
        }
        return list;
    }

    private static int MaxId<T>(List<T> table, Func<T, int> id)
    {
        return table == null || table.Count == 0 ? 0 : table.Max(id);
    }

    /// <summary>
    /// Kept across scenes; writes the save when the game goes to the background and when it quits.
    /// </summary>
    private class SaveObj : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void OnApplicationPause(bool isPause)
        {
            if (isPause)
            {
                Get.Save();
            }
        }

        private void OnApplicationQuit()
        {
            Get.Save();
        }
    }
}
