/*
 * Serializable pair of a level name and its prefab, filled by Resource.LoadLevelObject from the
 * Wave folder.
 */
using UnityEngine;

[System.Serializable]
public class LevelPrefabObj
{
    public string Level;
    public GameObject LevelPrefab;

    public LevelPrefabObj(string level, GameObject gameObject)
    {
        Level = level;
        LevelPrefab = gameObject;
    }
}
