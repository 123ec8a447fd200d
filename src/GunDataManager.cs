/*
 * Finds the first GunData in MyGame.m_gunData with the given ID, logging an error and returning
 * null when none matches.
 */
using UnityEngine;

public class GunDataManager
{
    public static GunData GetGunInfo(int id)
    {
        GunData gunData = null;
        gunData = MyGame.m_gunData.Find(delegate (GunData e) { return e.ID == id; });
        if (gunData == null)
        {
            Debug.LogError("枪数据获取错误  id：" + id);
            return null;
        }
        return gunData;
    }
}
