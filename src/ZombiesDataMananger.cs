/*
 * Static lookups into the shared MyGame tables: zombie rows by numeric ID or by DBEnemy value, and
 * wave rows by ID. Each returns the first matching row object from the list itself, so a caller
 * that changes the result changes the table.
 */
using UnityEngine;

public class ZombiesDataMananger
{
    /// <summary>
    /// 通过初始化player ID 获取的类型的数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static ZombiesData GetHeroData(int id)
    {
        ZombiesData zd = null;
        zd = MyGame.m_heroesDatas.Find(f =>
        {
            return f.ID == id;
        });
        // A missing id logs an error and returns null. m_ZombiesBasic deep-copies whatever this
        // returns.
        if (zd == null) { Debug.LogError(" 僵尸数据获取错误,表格暂未有次id~~~~~~~~~~~~~~~ " + id); return null; }
        return zd;
    }
    public static ZombiesData GetHeroData(DBEnemy id)
    {
        ZombiesData zd = null;
        zd = MyGame.m_heroesDatas.Find(f =>
        {
            return f.DBEnemy == id;
        });
        if (zd == null) { Debug.LogError("僵尸数据获取错误,表格暂未有次id~~~~~~~~~~~~~~~ " + id); return null; }
        return zd;
    }
    /// <summary>
    /// 获取波次类型
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static int GetWaveType(int index)
    {
        WaveDataStage i = MyGame.m_waveDatas.Find((f) => { return f.ID == index; });
        if (i != null) { return i.WaveType; }
        // When no wave row matches, this falls back to 1, the value WaveDataStage uses for a
        // normal main-line battle, rather than failing.
        return 1;
    }
    /// <summary>
    /// 获取波次数据
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static WaveDataStage GetWaveData(int index)
    {
        WaveDataStage i = MyGame.m_waveDatas.Find((f) => { return f.ID == index; });
        if (i != null) { return i; }
        return null;
    }
}
