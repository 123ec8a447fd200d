/*
 * Scene component whose inspector lists of enemy prefabs, music clips, UI panels, level prefabs,
 * particles and skill sprites are handed to ResourceMananger in Awake. The zombie pool is buffered
 * after all of them are registered. LoadEnemyObj and LoadLevelObject refill these lists from
 * folders under Resources: enemy and music assets are matched to enum values by their names, and
 * level prefabs are kept under their own names.
 */
using System.Collections.Generic;
using System;


/// <summary>
/// 资源类
/// </summary>
public class Resource : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// 敌人资源
    /// </summary>
    public List<ReEnemyObj> reEnemyObjs; 
    /// <summary>
    /// 音乐资源
    /// </summary>
    public List<ReAudio> reReAudio;       
    /// <summary>
    /// UI页面
    /// </summary>
    public List<ReUIPanel> reUIPanels;

    /// <summary>
    /// Filled by LoadLevelObject and registered as a whole list rather than item by item.
    /// </summary>
    public List<LevelPrefabObj> LevelPrefab;
    
    /// <summary>
    /// 粒子效果
    /// </summary>
    public List<ReParticle> reParticles;

    /// <summary>
    /// 技能按钮
    /// </summary>
    public List<ReSkillSprite> reSkillSprite;
    
    private void Awake()
    {
        for (int i = 0; i < reEnemyObjs.Count; i++)
        {
            // Each entry is passed on as it is, even when its asset field is empty.
            ResourceMananger.AddEnemyObj(reEnemyObjs[i].DBEnemy, reEnemyObjs[i].GameObject);
        }

        for (int i = 0; i < reReAudio.Count; i++)
        {
            ResourceMananger.AddAudio(reReAudio[i].Audio, reReAudio[i].GameObject);
        }

        for (int i = 0; i < reUIPanels.Count; i++)
        {
            ResourceMananger.AddPanel(reUIPanels[i].UIPanel, reUIPanels[i].GameObject);
        }
        
        for (int i = 0; i < reParticles.Count; i++)
        {
            ResourceMananger.AddParticle(reParticles[i].ParticleType, reParticles[i].Particle);
        }
        
        for (int i = 0; i < reSkillSprite.Count; i++)
        {
            ResourceMananger.AddSkillSprite(reSkillSprite[i].SkillType, reSkillSprite[i].Sprite);
        }

        // Levels are registered in one call after the per-item registrations.
        ResourceMananger.AddLevelPrefab(LevelPrefab);
        // The pool is buffered last, after every list above has been registered.
        ZombiesResourcesPool.Get.Buffer();

    }

    /// <summary>
    /// Load一个文件夹下的资源
    /// </summary>
    /// <param name="path"></param>
    /// <param name="isEnemy"></param>
    public void LoadEnemyObj(string path,bool isEnemy = true)
    {
        // The check uses a file system path relative to the working directory under
        // Assets/Resources, while loading below uses Resources.LoadAll with a path relative to
        // Resources.
        if (!System.IO.Directory.Exists("Assets/Resources/" + path))
        {
            UnityEngine.Debug.LogError("不存在这个文件夹");
            return;
        }

        //敌人资源
        if (isEnemy)
        {
           
            if (reEnemyObjs == null)
            {
                reEnemyObjs = new List<ReEnemyObj>();
            }
            else
            {
                // An existing list is cleared, so a reload replaces its contents instead of
                // appending to them.
                reEnemyObjs.Clear();
            }
            foreach (var o in UnityEngine.Resources.LoadAll<UnityEngine.GameObject>(path))
            {
                // ToEnum maps the prefab's name to a DBEnemy value, so the asset name decides
                // which enemy it stands for.
                var reEnemyObj = new ReEnemyObj(o.name.ToEnum<DBEnemy>(), o);
                reEnemyObjs.Add(reEnemyObj);
            }
        }
        else
        {
            if (reReAudio == null)
            {
                reReAudio = new List<ReAudio>();
            }
            else
            {
                reReAudio.Clear();
            }
            foreach (var o in UnityEngine.Resources.LoadAll<UnityEngine.AudioClip>(path))
            {
                // Each clip's name is mapped to a DBMusic value in the same way.
                var reAudio = new ReAudio(o.name.ToEnum<DBMusic>(), o);
                reReAudio.Add(reAudio);
            }
        }

        UnityEngine.Debug.Log("导入完成");
    }

    /// <summary>
    /// 读取关卡信息
    /// </summary>
    public void LoadLevelObject()
    {
        if (LevelPrefab == null)
        {
            LevelPrefab = new List<LevelPrefabObj>();
        }
        else
        {
            LevelPrefab.Clear();
        }
        // Loads every GameObject under Resources/Wave, named after the asset; unlike LoadEnemyObj,
        // it does not check the folder first.
        foreach (var o in UnityEngine.Resources.LoadAll<UnityEngine.GameObject>("Wave"))
        {
            var level = new LevelPrefabObj(o.name, o);
            LevelPrefab.Add(level);
        }
        UnityEngine.Debug.LogError("关卡Load完成");
    }
}
