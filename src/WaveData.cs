using System;
using System.Collections.Generic;

namespace Class
{
    /// <summary>
    /// A wave as WavePrefab authors it: how it is released and its groups of enemies.
    /// </summary>
    [Serializable]
    public class WaveData
    {
        public GameEnum.WaveType WaveType;
        /// <summary>
        /// Seconds to wait when WaveType is Time.
        /// </summary>
        public float WaitTime;
        public List<DbEnemyGroup> dBEnemies;
    }

    /// <summary>
    /// A group of enemies in a wave.
    /// </summary>
    [Serializable]
    public class DbEnemyGroup
    {
        public List<DbEnemyId> dBEnemies;
    }

    /// <summary>
    /// An enemy kind and its ZombiesData ID, which Help.WaveSave fills in.
    /// </summary>
    [Serializable]
    public class DbEnemyId
    {
        public DBEnemy dBEnemy;
        public int id;
    }
}
