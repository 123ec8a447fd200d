/*
 * Looks up the ExpData entry whose ID matches in MyGame.m_expDatas, logging an error and returning
 * null when none does.
 */
using UnityEngine;

public class ExpDataManager
{
    public static ExpData GetExpInfo(int id)
    {
        ExpData ExpData = null;
        ExpData = MyGame.m_expDatas.Find(delegate (ExpData e) { return e.ID == id; });
        if (ExpData == null)
        {
            Debug.LogError("等级数据获取错误  id：" + id);
            return null;
        }

        return ExpData;
    }
}
