/*
 * Builds per-level wave lists of zombie IDs from the GameDB asset and exports them as JSON; it
 * also holds text-roll and enum helpers. WaveDataLoad loads GameDB, and ZombiesDataClassify sorts
 * its IDs into zombiesdata by Boss/Critters and level. LoadData then walks each WaveDataStage. For
 * every wave, AnalysisWaveData redraws the static bossIdList and crittersList through
 * GetZombiesData, and RandomZombiesData adjusts the critters toward the wave's attack target
 * before copying them out. These static lists carry state between calls, so GetZombiesData must
 * run before RandomZombiesData or GetAtk reads them. ToJson writes the result under
 * Assets/Resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;

public static class Help
{
    /// <summary>
    /// 僵尸所有Data数据
    /// </summary>
    static List<ZombiesData> zombiesDatas;
    /// <summary>
    /// Set only by WaveDataLoad. GetZombiesData(int) searches it, so ID lookups need WaveDataLoad
    /// to have run first.
    /// </summary>
    static GameDB GameDB;

    /// <summary>
    /// 系数 可SubInteger是int类型各种类型
    /// 类型-等级-id
    /// </summary>
    static Dictionary<GameEnum.Boos_Critters, Dictionary<ZombiesLevel, List<int>>> zombiesdata;

    /// <summary>
    /// 小兵默认伤害值
    /// </summary>
    static float Basicsdamge;
    /// <summary>
    /// 默认数值
    /// </summary>
    static int count;
    /// <summary>
    /// A new list is created for each wave in RandomZombiesData and handed to that wave, so waves
    /// do not share a list.
    /// </summary>
    static List<int> zombiesId;
    static List<int> zombiesDataL;

    /// <summary>
    /// boss数量
    /// </summary>
    static List<int> bossIdList;
    /// <summary>
    /// 小怪数量
    /// </summary>
    static List<int> crittersList;
    public class Debuyg : ScriptableObject
    {
        public int index;
        public List<int> list;
    }
    public class Debuyg2
    {
        public List<int> list;
    }
    /// <summary>
    /// Writes the matching ZombiesData ID into every DbEnemyId. Unknown enemies keep their old id
    /// and are logged. Afterwards gameObject, when given, is renamed to the wave number.
    /// </summary>
    public static void WaveSave(List<Class.WaveData> waveDatas = null, GameObject gameObject = null,int wave=0)
    {
        if (waveDatas != null)
        {
            for (int i = 0; i < waveDatas.Count; i++)
            {
                for (int j = 0; j < waveDatas[i].dBEnemies.Count; j++)
                {
                    for (int k = 0; k < waveDatas[i].dBEnemies[j].dBEnemies.Count; k++)
                    {
                        Class.DbEnemyId dbEnemyId = waveDatas[i].dBEnemies[j].dBEnemies[k];
                        // GetId uses 0 as its not-found value, so an ID of 0 is never written and
                        // such an enemy is logged instead.
                        int id = GetId(dbEnemyId.dBEnemy);
                        if (id != 0)
                        {
                            dbEnemyId.id = id;
                        }
                        else
                        {
                            Debug.LogError(waveDatas[i].dBEnemies[j].dBEnemies[k] + "该怪物不存在！");
                        }
                    }
                }


            }
        }

        if (gameObject != null)
        {
            // The rename happens only when a GameObject is passed, and it uses wave even when
            // waveDatas is null.
            gameObject.name = wave.ToString();
        }
    }

    public static int GetId(DBEnemy dBEnemy)
    {
        zombiesDatas = new List<ZombiesData>();
        // Each call loads the GameDB asset again and returns the ID of the first ZombiesData whose
        // DBEnemy matches.
        zombiesDatas = (Resources.Load("AssetsBundle/Data", typeof(GameDB)) as GameDB).ZombiesData;
        ZombiesData found = zombiesDatas.Find(f => f.DBEnemy == dBEnemy);
        return found != null ? found.ID : 0;
    }
    public static T ToEnum<T>(this string name)
    {
        // Enum.Parse is case-sensitive here and throws for a name that is not a member of T.
        return (T)Enum.Parse(typeof(T), name);
    }

    /// <summary>
    /// 文本滚动
    /// </summary>
    /// <param name="text"></param>
    /// <param name="Start"></param>
    /// <param name="exit"></param>
    public static void TextRollShow(UnityEngine.UI.Text text, int Start, int exit)
    {
        int count = 0;
        // The local count is tweened from 0 to exit over 0.5 seconds with linear easing. With
        // Start 100 and exit 30 the text runs from "100 + 0" to "100 + 30".
        DOTween.To(() => count, (f) => count = f, exit, 0.5f).SetAutoKill(true).SetEase(Ease.Linear).OnUpdate(() =>
        {
            text.text = Start + " + " + count;
        }).OnComplete(() =>
        {
            text.text = Start + " + " + count;
        });
    }
    public static void TextRollShow(UnityEngine.UI.Text text, int start, int final, float time,float delay = 0)
    {
        int count = 0;
        // This overload ignores start and shows the counter alone. OnComplete writes final
        // exactly, so the last text never depends on the tween's last step.
        DOTween.To(() => count, (f) => count = f, final, time).SetAutoKill(true).SetDelay(delay).SetEase(Ease.Linear).OnUpdate(() =>
        {
            text.text = (count).ToString();
        }).OnComplete(() =>
        {
            text.text = final.ToString();
        });
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public static void BackUpData()
    {
    }

    public static void BackUpData(PlayerInfo playerInfo, string path)
    {
    }

    public static void WaveDataLoad()
    {
        // zombiesdata is cleared first, so the tiers are rebuilt from the current GameDB on each
        // run. ZombiesDataClassify's Add calls would throw on existing keys.
        zombiesdata = null;
        GameDB = Resources.Load<GameDB>("AssetsBundle/Data");
        List<ZombiesData> zombiesDatas = GameDB.ZombiesData;

        List<WaveDataStage> waveDataStage = GameDB.waveDataStage;

        // Always true because of the reset above. The classification is therefore rebuilt on every
        // run.
        if (zombiesdata == null)
        {
            zombiesdata = new Dictionary<GameEnum.Boos_Critters, Dictionary<ZombiesLevel, List<int>>>();
            ZombiesDataClassify(zombiesDatas);
        }
        LoadData(waveDataStage);
    }

    public static void LoadData(List<WaveDataStage> waveDataStages)
    {
        // Each stage becomes one ListLevelData, numbered by the stage's ID and holding WaveCount
        // waves.
        Class.LevelData levelData = new Class.LevelData();
        levelData.listLevelDatas = new List<Class.ListLevelData>();
        foreach (var item in waveDataStages)
        {
            Class.ListLevelData listLevelData= new Class.ListLevelData();
            listLevelData.waveDatas = new List<Class.waveData>();
            listLevelData.Level = item.ID;
            AnalysisWaveData(item, listLevelData);
            levelData.listLevelDatas.Add(listLevelData);
        }
        // ToJson replaces the export file, so each run overwrites the previous level data as a
        // whole.
        ToJson(levelData);
        Debug.LogError("关卡数据导入完成");
    }

    public static void AnalysisWaveData(WaveDataStage waveDataStage, Class.ListLevelData levelData)
    {
        for (int i = 0; i < waveDataStage.WaveCount; i++)
        {
            // Bosses are redrawn for every wave, but RandomZombiesData adds them only to the last
            // wave.
            GetZombiesData(waveDataStage.BossLevel, waveDataStage.bossCount, GameEnum.Boos_Critters.Boss);
            // The critter count is the wave's attack divided by the average critter ATK,
            // truncated. For example, Wave 100 with Level "AB" and first-critter ATKs of 10 and 30
            // gives 100 / 20 = 5 critters.
            GetZombiesData(waveDataStage.Level, (int)GetZombiesSumAtk(waveDataStage.Level, waveDataStage.Wave), GameEnum.Boos_Critters.Critters);
            Class.waveData waveData = new Class.waveData();
            waveData.wave = i;
            waveData.zombiesIdList = new List<int>();
            RandomZombiesData(waveDataStage, waveData, i== waveDataStage.WaveCount-1,i);
            levelData.waveDatas.Add(waveData);
        }
    }

    /// <summary>
    /// 获取要混合怪物的数量
    /// </summary>
    /// <param name="Level"></param>
    /// <param name="waveAtk"></param>
    /// <returns></returns>
    public static float GetZombiesSumAtk(string Level,float waveAtk)
    {
        float sumAtk = 0;
        foreach (char item in Level)
        {
            // Each character is parsed as a ZombiesLevel name, and the level's first critter ID
            // stands for that level's ATK. TryParse leaves the default value when a character does
            // not match.
            Enum.TryParse(item + "", out ZombiesLevel zombiesLevel);
            sumAtk += GetZombiesData(zombiesdata[GameEnum.Boos_Critters.Critters][zombiesLevel][0]).ATK;
        }
        return waveAtk / (sumAtk / Level.Length);
    }

    public static void RandomZombiesData(WaveDataStage wave,Class.waveData waveData,bool isEndWave,int index)
    {
        zombiesId = new List<int>();
        // The target grows by 5% of Wave for each wave index. Wave 100 at index 2 gives 100 +
        // 100·0.1 = 110.
        float waveAtk = wave.Wave + wave.Wave*(index*0.05f);

        // On the last wave the bosses' share of the attack is left out of the critters' target.
        if (isEndWave)
        {
            // GetAtk counts 60% of each boss's ATK. For example, one boss with ATK 50 lowers a
            // target of 110 to 80.
            waveAtk -= GetAtk();
        }

        // The sum is compared with waveAtk, and at most one critter is added or removed. The
        // total can therefore still differ from the target.
        float zombieAtk = 0;
        // crittersList holds the draw made for this wave by the Critters call in AnalysisWaveData.
        for (int i = 0; i < crittersList.Count; i++)
        {
            zombieAtk += GetZombiesData(crittersList[i]).ATK;
        }

        if (zombieAtk != waveAtk)
        {
            int addId = 0;
            // The critter whose ATK is closest to the gap is picked, with later entries winning
            // ties. With a gap of 12, ATKs 10 and 15 are 2 and 3 away, so 10 is picked.
            float gap = Mathf.Abs(zombieAtk - waveAtk);
            float min = 100000;
            for (int i = 0; i < crittersList.Count; i++)
            {
                float distance = Mathf.Abs(GetZombiesData(crittersList[i]).ATK - gap);
                if (distance <= min)
                {
                    addId = crittersList[i];
                    min = distance;
                }
            }
            // addId stays 0 only when crittersList is empty, or when no candidate comes within
            // 100000 of the gap.
            if (addId != 0)
            {
                if (zombieAtk > waveAtk)
                {
                    // Remove takes out the first entry with that ID, which may sit earlier in the
                    // list than the picked one.
                    crittersList.Remove(addId);
                }
                else
                {
                    crittersList.Add(addId);
                }
            }
        }
        for (int i = 0; i < crittersList.Count; i++)
        {
            zombiesId.Add(crittersList[i]);
        }
        // Bosses are added after the critters, and only on the last wave.
        if (isEndWave)
        {
            for (int i = 0; i < bossIdList.Count; i++)
            {
                zombiesId.Add(bossIdList[i]);
            }
        }

        // This replaces the empty list created in AnalysisWaveData.
        waveData.zombiesIdList = zombiesId;
    }


    public static void LoadZombies()
    {
        for (int i = 0; i < count; i++)
        {
            zombiesId.Add(zombiesDataL[UnityEngine.Random.Range(0, zombiesDataL.Count)]);
        }
    }

    public static void GetZombiesData(string zombiesLevel, int count,GameEnum.Boos_Critters boos_Critters)
    {
        // Builds count level slots from the level string. A smaller count picks levels at random,
        // an equal count uses them in order, and a larger count uses each level once and then
        // fills at random. For example, "ABC" with count 5 gives A, B, C and two random levels.
        int Length = zombiesLevel.Length;
        ZombiesLevel[] zombiesLevels = new ZombiesLevel[Length];
        ZombiesLevel[] SumZombiesLevels = new ZombiesLevel[count];

        int index = 0;
        foreach (char item in zombiesLevel)
        {
            Enum.TryParse(item + "", out ZombiesLevel zombiesLevel1);
            zombiesLevels[index] = zombiesLevel1;
            index++;
        }

        if (count < Length)
        {
            for (int i = 0; i < count; i++)
            {
                SumZombiesLevels[i] = zombiesLevels[UnityEngine.Random.Range(0, zombiesLevels.Length)];
            }
        }
        else if (count == Length)
        {
            SumZombiesLevels = zombiesLevels;
        }
        else
        {
            for (int i = 0; i < zombiesLevels.Length; i++)
            {
                SumZombiesLevels[i] = zombiesLevels[i];
            }

            for (int i = Length; i < count; i++)
            {
                SumZombiesLevels[i] = zombiesLevels[UnityEngine.Random.Range(0, zombiesLevels.Length)];
            }
        }
        // Only the list for the requested kind is reset, so a Boss call keeps the current critters
        // and a Critters call keeps the current bosses.
        if(boos_Critters == GameEnum.Boos_Critters.Boss)
        {
            bossIdList = new List<int>();
        }
        else
        {
            crittersList = new List<int>();
        }

        List<int> zombiesL= new List<int>();
        foreach (ZombiesLevel item in SumZombiesLevels)
        {
            // Each slot draws one random ID from its tier. An empty tier is logged and the slot is
            // skipped, so the list can end up shorter than count.
            zombiesL = zombiesdata[boos_Critters][item];
            if (zombiesdata[boos_Critters][item].Count > 0)
            {
                if(boos_Critters == GameEnum.Boos_Critters.Boss)
                {
                    bossIdList.Add(zombiesL[UnityEngine.Random.Range(0, zombiesL.Count)]);
                }
                else
                {
                    crittersList.Add(zombiesL[UnityEngine.Random.Range(0, zombiesL.Count)]);
                }
            }
            else
            {
                Debug.LogError("没有" + boos_Critters.ToString()+ "~~此类型的僵尸没有id=="+ item);
            }
        }
    }
    public static float GetAtk()
    {
        float outAtk = 0;
        foreach (var item in bossIdList)
        {
            // Each boss adds 60% of its ATK. RandomZombiesData subtracts this share from the last
            // wave's critter target.
            outAtk += GetZombiesData(item).ATK*0.6f;
        }
        return outAtk;
    }

    public static ZombiesData GetZombiesData(int id)
    {
        foreach (var item in GameDB.ZombiesData)
        {
            if (item.ID == id) return item;
        }
        Debug.LogError("未找到此id== "+id);
        return null;
    }

    #region 怪物分类
    public static void ZombiesDataClassify(List<ZombiesData> zombiesDatas)
    {
        List<int> zombiesDataA = new List<int>();
        List<int> zombiesDataB = new List<int>();
        List<int> zombiesDataC = new List<int>();
        List<int> zombiesDataD = new List<int>();

        List<int> Ba = new List<int>();
        List<int> Bb = new List<int>();
        List<int> Bc = new List<int>();
        List<int> Bd = new List<int>();

        Dictionary<ZombiesLevel, List<int>> critters = new Dictionary<ZombiesLevel, List<int>>();
        Dictionary<ZombiesLevel, List<int>> boss = new Dictionary<ZombiesLevel, List<int>>();

        foreach (var item in zombiesDatas)
        {
            // Entries whose level is not A–D fall to default and are not classified.
            switch (item.Level)
            {
                case ZombiesLevel.A:
                    if (item.boos_Critters == GameEnum.Boos_Critters.Boss)
                    {
                        Ba.Add(item.ID);
                    }
                    else
                    {
                        zombiesDataA.Add(item.ID);
                    }
                    break;
                case ZombiesLevel.B:
                    if (item.boos_Critters == GameEnum.Boos_Critters.Boss)
                    {
                        Bb.Add(item.ID);
                    }
                    else
                    {
                        zombiesDataB.Add(item.ID);
                    }
                    break;
                case ZombiesLevel.C:
                    if (item.boos_Critters == GameEnum.Boos_Critters.Boss)
                    {
                        Bc.Add(item.ID);
                    }
                    else
                    {
                        zombiesDataC.Add(item.ID);
                    }
                    break;
                case ZombiesLevel.D:
                    if (item.boos_Critters == GameEnum.Boos_Critters.Boss)
                    {
                        Bd.Add(item.ID);
                    }
                    else
                    {
                        zombiesDataD.Add(item.ID);
                    }
                    break;
                default:
                    break;
            }
        }

        // Every enum value gets a key in both maps. A–D are then replaced by the filled lists, and
        // any other value keeps an empty list.
        foreach (ZombiesLevel item in Enum.GetValues(typeof(ZombiesLevel)))
        {
            if (!critters.ContainsKey(item))
            {
                critters.Add(item, new List<int>());
            }
            if (!boss.ContainsKey(item))
            {
                boss.Add(item, new List<int>());
            }
            switch (item)
            {
                case ZombiesLevel.A:
                    critters[item] = zombiesDataA;
                    boss[item] = Ba;
                    break;
                case ZombiesLevel.B:
                    critters[item] = zombiesDataB;
                    boss[item] = Bb;
                    break;
                case ZombiesLevel.C:
                    critters[item] = zombiesDataC;
                    boss[item] = Bc;
                    break;
                case ZombiesLevel.D:
                    critters[item] = zombiesDataD;
                    boss[item] = Bd;
                    break;
                default:
                    break;
            }
        }
        // Add creates the key, and the assignment then replaces the empty dictionary with the
        // filled one. Add throws if the key is already present.
        zombiesdata.Add(GameEnum.Boos_Critters.Boss, new Dictionary<ZombiesLevel, List<int>>());
        zombiesdata[GameEnum.Boos_Critters.Boss] = boss;

        zombiesdata.Add(GameEnum.Boos_Critters.Critters, new Dictionary<ZombiesLevel, List<int>>());
        zombiesdata[GameEnum.Boos_Critters.Critters] = critters;
    }
    #endregion

    public static void ToJson(Class.LevelData levelDatas)
    {
        // The path is relative to the process's working directory. CreateText overwrites any
        // existing file.
        StreamWriter streamWriter = new FileInfo("Assets/Resources/AssetsBundle/zombies.json").CreateText();
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(levelDatas);
        streamWriter.WriteLine(json);

        streamWriter.Close();
        streamWriter.Dispose();

        // The export is read back through Resources, which serves the asset as it was last
        // imported.
        GetWaveDataJsonToObject();
    }
    /// <summary>
    /// 反序列化
    /// </summary>
    /// <returns></returns>
    public static Class.LevelData GetWaveDataJsonToObject()
    {
        Class.LevelData levelData = new Class.LevelData();
        // Resources.Load returns null when the asset is absent (a fresh export not yet imported),
        // and the empty levelData is returned then.
        TextAsset textAsset = Resources.Load<TextAsset>("AssetsBundle/zombies");
        // Resources.Load takes the path without the .json extension and resolves the TextAsset by
        // name.
        return textAsset == null ? levelData : Newtonsoft.Json.JsonConvert.DeserializeObject<Class.LevelData>(textAsset.text);

    }
}
