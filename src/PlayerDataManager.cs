using UnityEngine;

public class PlayerDataManager
{
    /// <summary>
    /// The player's row of the data tables; the game has one player, the first row. Logs and
    /// returns null when the table is empty.
    /// </summary>
    public static PlayerData GetPlayerInfo()
    {
        if (MyGame.m_playerData == null || MyGame.m_playerData.Count == 0)
        {
            Debug.LogError("玩家数据获取错误");
            return null;
        }
        return MyGame.m_playerData[0];
    }
}
