using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the prefabs, clips, particles and sprites that Resource lists in the first scene.
/// Registering a key again replaces its entry. A missing key is logged and gives null.
/// </summary>
public static class ResourceMananger
{
    /// <summary>
    /// Zombie prefabs by (int)DBEnemy, which is also the zombie pool's id.
    /// </summary>
    static Dictionary<int, GameObject> enemyObjDic = new Dictionary<int, GameObject>();
    static Dictionary<DBMusic, AudioClip> audioDic = new Dictionary<DBMusic, AudioClip>();
    static Dictionary<UIPanelType, GameObject> panelDic = new Dictionary<UIPanelType, GameObject>();
    static Dictionary<GameEnum.ParticleType, ParticleSystem> particleDic = new Dictionary<GameEnum.ParticleType, ParticleSystem>();
    static Dictionary<SkillType, Sprite> skillSpriteDic = new Dictionary<SkillType, Sprite>();
    static List<LevelPrefabObj> levelPrefabs = new List<LevelPrefabObj>();

    public static void AddEnemyObj(DBEnemy dBEnemy, GameObject gameObject)
    {
        enemyObjDic[(int)dBEnemy] = gameObject;
    }

    public static void AddAudio(DBMusic dBMusic, AudioClip audioClip)
    {
        audioDic[dBMusic] = audioClip;
    }

    public static void AddPanel(UIPanelType uIPanelType, GameObject gameObject)
    {
        panelDic[uIPanelType] = gameObject;
    }

    public static void AddParticle(GameEnum.ParticleType particleType, ParticleSystem particle)
    {
        particleDic[particleType] = particle;
    }

    public static void AddSkillSprite(SkillType skillType, Sprite sprite)
    {
        skillSpriteDic[skillType] = sprite;
    }

    /// <summary>
    /// Replaces the whole level list.
    /// </summary>
    public static void AddLevelPrefab(List<LevelPrefabObj> levelPrefabObjs)
    {
        levelPrefabs = levelPrefabObjs;
    }

    public static GameObject GetEnemyObj(int id)
    {
        return Get(enemyObjDic, id, "僵尸资源不存在 id：");
    }

    public static AudioClip GetAudio(DBMusic dBMusic)
    {
        return Get(audioDic, dBMusic, "音效资源不存在：");
    }

    public static GameObject GetUIGameObject(UIPanelType uIPanelType)
    {
        return Get(panelDic, uIPanelType, "界面资源不存在：");
    }

    public static ParticleSystem GetParticle(GameEnum.ParticleType particleType)
    {
        return Get(particleDic, particleType, "粒子资源不存在：");
    }

    public static Sprite GetSkillSprite(SkillType skillType)
    {
        return Get(skillSpriteDic, skillType, "技能图标不存在：");
    }

    /// <summary>
    /// The level prefab whose Level name is the mission number, e.g. "3" for mission 3.
    /// </summary>
    public static GameObject GetLevelObj(int level)
    {
        LevelPrefabObj levelPrefabObj = levelPrefabs == null ? null : levelPrefabs.Find(f => f.Level == level.ToString());
        if (levelPrefabObj == null)
        {
            Debug.LogError("关卡资源不存在：" + level);
            return null;
        }
        return levelPrefabObj.LevelPrefab;
    }

    static T Get<K, T>(Dictionary<K, T> dic, K key, string error) where T : class
    {
        T value;
        if (!dic.TryGetValue(key, out value))
        {
            Debug.LogError(error + key);
            return null;
        }
        return value;
    }
}
