/*
 * Tip rows made of an ID and text, looked up by ID in the shared MyGame.m_tipsDatas list.
 */
using UnityEngine;
using System;
[Serializable]
public class TipsData
{
    public int ID;
    public string Content;
}
public class TipsDataManager
{
    /// <summary>
    /// 获取小贴士信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static TipsData GetTipsData(int id)
    {
        TipsData tipsData = null;
        // The first matching row wins. A missing id logs an error and returns null.
        tipsData = MyGame.m_tipsDatas.Find(e =>
        {
            return e.ID == id;
        });
        if (tipsData == null)
        {
            Debug.LogError(" 小贴士数据获取错误，表格暂未有id~~~~~~~~~~~~" + id);
            return null;
        }
        return tipsData;
    }
}
