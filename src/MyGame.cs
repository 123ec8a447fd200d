/*
 * A persistent MonoBehaviour that sets up global game data and analytics. Awake loads the GameDB
 * asset from Resources, points static fields at its lists and keeps this object across scene
 * loads. It then optionally runs EmptyData and asks SaveManangr to create its instance. Start
 * opens a TalkingData session with the configured app and channel ids and registers an account
 * keyed by the device's unique identifier; OnDestroy ends the session.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyGame : MonoBehaviour {

    public bool IsEmptyData;
    public static GameDB GameDB;
    public static List<ZombiesData> m_heroesDatas;
    public static List<PlayerData> m_playerData;
    public static List<GunData> m_gunData;
    public static List<DamageData> m_damageData;
    public static List<WaveDataStage> m_waveDatas;
    public static List<ExpData> m_expDatas;
    public static List<TipsData> m_tipsDatas;
    public static List<SkillData> m_skillDatas;
    public static TDGAAccount account;
    private void Awake()
    {
        Create();
        // The object survives scene changes, so the TalkingData session ended in OnDestroy spans
        // scenes.
        DontDestroyOnLoad(gameObject);
        // A flag set on the component.
        if (IsEmptyData)
        {
            EmptyData();
        }
        SaveManangr.Get.InstanceObj();
    }
    // Use this for initialization
    void Start () {
        TalkingDataGA.OnStart(NetEngine.Config.TGGAAPPID, NetEngine.Config.TGGACHANNELID);
        // The account is tied to SystemInfo.deviceUniqueIdentifier, so it is the same id for each
        // run on one device.
        account = TDGAAccount.SetAccount(SystemInfo.deviceUniqueIdentifier);
    }

    private void OnApplicationPause(bool isPause)
    {
    }

    private void OnApplicationFocus(bool isFocus)
    {
    }

    void Create()
    {
        // Resources.Load with as gives null when the asset is absent or is not a GameDB, and the
        // list reads below need it loaded.
        GameDB = Resources.Load("AssetsBundle/Data", typeof(GameDB)) as GameDB;
        // Each new list is replaced on the next line, so every static field ends up referring to
        // the asset's own list, and changes through it change the loaded asset's data.
        m_heroesDatas = new List<ZombiesData>();
        m_heroesDatas = GameDB.ZombiesData;
        m_playerData = new List<PlayerData>();
        m_playerData = GameDB.playerData;
        m_gunData = new List<GunData>();
        m_gunData = GameDB.gunData;
        m_damageData = new List<DamageData>();
        m_damageData = GameDB.damageData;
        m_waveDatas = new List<WaveDataStage>();
        m_waveDatas = GameDB.waveDataStage;
        m_expDatas = new List<ExpData>();
        m_expDatas = GameDB.expDatas;
        m_tipsDatas = new List<TipsData>();
        m_tipsDatas = GameDB.tipsDatas;
        m_skillDatas = new List<SkillData>();
        m_skillDatas = GameDB.skillDatas;
    }

    public void EmptyData() {

    }
    private void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }
}
