using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the part of the Unity editor's scenes: when a scene loads, its root objects are put in
/// place from the views under Assets/Resources/Scene, in the order that their Awake calls need.
/// </summary>
public static class Scenes
{
    public const string First = "Login";

    /// <summary>
    /// Goes up from the working directory to the folder that holds Assets, so that Resources finds
    /// its files as in Unity.
    /// </summary>
    public static void UseProjectFolder()
    {
        for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
        {
            if (Directory.Exists(Path.Combine(dir.FullName, "Assets", "Resources")))
            {
                Directory.SetCurrentDirectory(dir.FullName);
                return;
            }
        }
        throw new DirectoryNotFoundException("Assets/Resources not found above " + Directory.GetCurrentDirectory());
    }

    /// <summary>
    /// Starts the game at its first scene; the next frame loads it.
    /// </summary>
    public static void Start()
    {
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        SceneManager.LoadScene(First);
        Host.Step();
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        var roots = new List<string>();
        Transform canvas = Place("UICanvas", null, roots).transform;
        if (scene.name == First)
        {
            Add<MyGame>(roots);
            AddResource(roots);
            Place("UILoginPanel", canvas, roots);
        }
        else if (scene.name == "MainScene")
        {
            Place("MainCamera", null, roots);
            Add<UIMainToShow>(roots);
        }
        else if (scene.name == "LoadingScene")
        {
            Place("UILoadingPanel", canvas, roots);
        }
        else if (scene.name == "Balance")
        {
            Place("UIBalancePanel", canvas, roots);
        }
        else if (scene.name.StartsWith("场景"))
        {
            Add<LoadLevel>(roots);
            Place("Player", null, roots);
            Place("DamaHpManager", canvas, roots);
            Place("UICharacterPanel", canvas, roots);
            Place("Scenery", null, roots);
        }
        Debug.Log("scene " + scene.name + ": " + string.Join(", ", roots));
    }

    static GameObject Place(string view, Transform parent, List<string> roots)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/" + view), parent);
        go.name = view;
        roots.Add(view);
        return go;
    }

    static void Add<T>(List<string> roots) where T : Component
    {
        new GameObject(typeof(T).Name).AddComponent<T>();
        roots.Add(typeof(T).Name);
    }

    /// <summary>
    /// The scene's Resource object, with its lists filled from the Resources folders as its own
    /// loaders do in the editor, before it wakes.
    /// </summary>
    public static void AddResource(List<string> roots)
    {
        var go = new GameObject("Resource");
        go.SetActive(false);
        Resource resource = go.AddComponent<Resource>();
        resource.LoadEnemyObj("Zombies", true);
        resource.LoadEnemyObj("Audio", false);
        resource.LoadLevelObject();
        resource.reUIPanels = new List<ReUIPanel>();
        foreach (GameObject panel in Resources.LoadAll<GameObject>("UI"))
            resource.reUIPanels.Add(new ReUIPanel { UIPanel = (UIPanelType)Enum.Parse(typeof(UIPanelType), panel.name), GameObject = panel });
        resource.reParticles = new List<ReParticle>();
        foreach (GameObject particle in Resources.LoadAll<GameObject>("Particle"))
            resource.reParticles.Add(new ReParticle((GameEnum.ParticleType)Enum.Parse(typeof(GameEnum.ParticleType), particle.name), particle.GetComponent<ParticleSystem>()));
        resource.reSkillSprite = new List<ReSkillSprite>();
        foreach (Sprite sprite in Resources.LoadAll<Sprite>("SkillSprite"))
            resource.reSkillSprite.Add(new ReSkillSprite((SkillType)Enum.Parse(typeof(SkillType), sprite.name), sprite));
        go.SetActive(true);
        roots.Add("Resource");
    }
}
