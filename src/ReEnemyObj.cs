/*
 * Serializable pair of an enemy enum value and its prefab, built by Resource.LoadEnemyObj from
 * asset names.
 */
using UnityEngine;

/// <summary>
/// 转换怪物资源对象
/// </summary>
[System.Serializable]
public class ReEnemyObj 
{
    public DBEnemy DBEnemy;
    public GameObject GameObject;


    public ReEnemyObj(DBEnemy dBEnemy, GameObject gameObject = null)
    {
        this.DBEnemy = dBEnemy;
        GameObject = gameObject;
    }
}
