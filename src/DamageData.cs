/*
 * Holds damage values per body part for one weapon type, and looks up the first row in the shared
 * MyGame.m_damageData list whose WeaponType matches.
 */
using UnityEngine;
using System;
/// <summary>
/// 杀伤力数据
/// </summary>
[Serializable]
public class DamageData
{
    public int ID;
    public WeaponType WeaponType;
    public float Head;
    public float Chest;
    public float Abdomen;
    public float Arm;
    public float Leg;

}
public class DamageDataManager
{
    /// <summary>
    /// 获取杀伤力数据
    /// </summary>
    /// <param name="weapon"></param>
    /// <returns></returns>
    public static DamageData GetDamageInfo(WeaponType weapon)
    {
        DamageData damageData = null;
        // If two rows share a WeaponType, the earlier one wins. If no row matches, an error is
        // logged and null is returned, so callers must check for null.
        damageData = MyGame.m_damageData.Find(e =>
        {
            return e.WeaponType == weapon;
        });
        if (damageData == null)
        {
            Debug.LogError("伤害数据获取失败  weapontype：" + weapon);
            return null;
        }
        return damageData;
    }
}
