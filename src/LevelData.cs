using System;
using System.Collections.Generic;

namespace Class
{
    /// <summary>
    /// The level data (Resources "AssetsBundle/zombies"): every level's waves of zombie ids.
    /// Help.ToJson writes it and Help.GetWaveDataJsonToObject reads it with Newtonsoft.Json.
    /// </summary>
    [Serializable]
    public class LevelData
    {
        public List<ListLevelData> listLevelDatas;
    }

    /// <summary>
    /// One level: Level is the mission number (MediumManager.SelectWave), one entry per wave.
    /// </summary>
    [Serializable]
    public class ListLevelData
    {
        public int Level;
        public List<waveData> waveDatas;
    }

    /// <summary>
    /// One wave: the ZombiesData IDs of its zombies, which are also their pool ids.
    /// </summary>
    [Serializable]
    public class waveData
    {
        public int wave;
        public List<int> zombiesIdList;
    }
}
