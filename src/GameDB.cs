/*
 * A ScriptableObject asset holding the game's data tables as serialized arrays and lists; MyGame
 * loads it from Resources and exposes each list through static fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDB : ScriptableObject
{
    public string[] strTableCN;
    public List<ZombiesData> ZombiesData;
    public List<PlayerData> playerData;
    public List<GunData> gunData;
    public List<DamageData> damageData;
    public List<WaveDataStage> waveDataStage;
    public List<ExpData> expDatas;
    public List<TipsData> tipsDatas;
    public List<SkillData> skillDatas;
}
