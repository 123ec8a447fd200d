/*
 * Builds the zombies of the selected level up front, one list per wave, and parks them inactive
 * far away, each given a random spawn point taken from this object's children. A coroutine then
 * releases the waves: the first after two seconds, and each later one only once every zombie of
 * the previous wave has hp at or below zero, checking again every second until all waves are out.
 * Released zombies join zombiesBasics, which FixedUpdate ticks on a scaled-time interval. A
 * separate camera-visible list takes area damage from the ZomAllDamage event, and ResetGameState
 * broadcasts SendCharactorInfo once the last wave is dead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Class;
using DG.Tweening;
using Random = UnityEngine.Random;

public class ReadWave : MonoBehaviour
{
    /// <summary>
    /// Set to this object in Awake.
    /// </summary>
    public static  ReadWave _readWave;
    
    //怪物波数
    private WavePrefab wavePrefab;
    //记录
    private int index;
    //戳来的波数
    private int wavePicking;

   
    //字典
    public Dictionary<int, List<ZombiesBasic>> EnemyDic;

    //怪物集合
    public List<ZombiesBasic> zombiesBasics;

    public float coefficientMIn = 0.9f;
    public float coefficientMax = 1.1f;
    //召唤位置
    private List<Transform> hatchTran;

    /// <summary>
    /// Scaled fixed time gathered since zombies were last ticked.
    /// </summary>
    private float ResetWaitTime = 0;

    private float StartTime;
    
    /// <summary>
    /// Filled by AddCameraViewZombies; only these zombies take AllDamage.
    /// </summary>
    public List<ZombiesBasic> cameraVisibleList;

    private void Awake()
    {
        _readWave = this;
   
        m_Start();
    }

    /// <summary>
    /// 初始
    /// </summary>
    private void m_Start()
    {
        // Spawn points must be gathered before InstanceEnemy picks one for each zombie.
        LoadData();
        EnemyDic = new Dictionary<int, List<ZombiesBasic>>();
        zombiesBasics = new List<ZombiesBasic>();
        cameraVisibleList = new List<ZombiesBasic>();
        //实例怪物
        InstanceEnemy();

        //开始协程
        StartCoroutine("InsatnceWave");
        EventCenter.AddListener<float,bool>(EventTypeEnum.ZomAllDamage,AllDamage);

    }

    /// <summary>
    /// 每隔一段时间更新怪物
    /// </summary>
    private void FixedUpdate()
    {
        // Scaling by timeScale means nothing ticks while timeScale is 0; with a 0.02 step at
        // timeScale 1, the sum goes 0.02 then 0.04, passing 0.03 on every second step.
        ResetWaitTime += Time.fixedDeltaTime * Time.timeScale;
        if (ResetWaitTime >= 0.03f)
        {
            for (int i = 0; i < zombiesBasics.Count; i++)
            {
                if (zombiesBasics[i] != null)
                    zombiesBasics[i].OnUpdate();
            }
            // Reset to zero rather than reduced by 0.03, so the time left over is dropped.
            ResetWaitTime = 0;
        }
    }

   
    /// <summary>
    /// 读取Address上的组件
    /// </summary>
    public void LoadData()
    {
        hatchTran = new List<Transform>();
        // Only direct children become spawn points; grandchildren are not included.
        foreach (Transform tran in transform)
        {
            hatchTran.Add(tran);
        }
    }

    /// <summary>
    /// 召唤协程
    /// </summary>
    /// <returns></returns>
    public IEnumerator InsatnceWave()
    {
  
        GameEnum.WaveType waveType = GameEnum.WaveType.WavePicking;
        
        // Only the first pass takes the timed branch; once a wave is out, index is above zero and
        // every later wave waits on IsAllDie.
        if (index == 0)
        {
            waveType = GameEnum.WaveType.Time;
        }

        if (waveType == GameEnum.WaveType.Time)
        {
            yield return new WaitForSeconds(2f);
            waittime = 0;
            ReleaseEnemyObj();
            index++;
        }
        else if (waveType == GameEnum.WaveType.WavePicking &&
                 IsAllDie())
        {
            yield return new WaitForSeconds(2f);
            ReleaseEnemyObj();
            index++;
        }
     
        // Whether or not a wave went out on this pass, the check runs again a second later.
        yield return  new WaitForSeconds(1);

        // Example: with 3 waves, passes continue while index is 0, 1 or 2, and the coroutine ends
        // after the third release makes index 3.
        if (index < EnemyDic.Count)
        {
            StartCoroutine("InsatnceWave");
        }
        else{
            StopCoroutine("InsatnceWave");
        }
    }

    //当前等待的时间
    private float waittime;
    //是否解锁当前波数
    private bool IsUnlock = false;
    /// <summary>
    /// 测试函数
    /// </summary>
    public bool tIME(WaveData waveData)
    {
        // Adds one scaled fixed step per call and returns true once the total reaches the wave's
        // WaitTime.
        waittime += Time.fixedDeltaTime * Time.timeScale;
        return waittime >= waveData.WaitTime;
    }

    /// <summary>
    ///实现每个波敌人
    /// </summary>
    public void InstanceEnemy()
    {
        // Picks the wave list of the level whose Level equals SelectWave; if none matches, Find
        // returns null and reading waveDatas throws.
        var levelData = MonoSingleton<MediumManager>.Instance.LevelData.listLevelDatas.Find(f => f.Level == MonoSingleton<MediumManager>.Instance.SelectWave).waveDatas;
        for (int i = 0; i < levelData.Count; i++)
        {
   
            // Keys run from 0 to count-1, so a key equals its wave index. GetEnemyCount, IsAllDie
            // and ReleaseEnemyObj rely on this.
            EnemyDic.Add(i,new List<ZombiesBasic>());
            for (int j = 0; j < levelData[i].zombiesIdList.Count; j++)
            {
       
                var zombiesId = levelData[i].zombiesIdList[j];
                // An id the pool cannot supply is logged and skipped, so a wave can come out
                // shorter than its id list or empty.
                var obj = ZombiesResourcesPool.Get.GetZombiesObj(zombiesId);
                if (obj != null)
                {
                    ZombiesData zombiesData =  ZombiesDataMananger.GetHeroData(zombiesId);
                    // Placed under the spawner's parent, beside the spawner, so the zombies do not
                    // join its spawn point children.
                    obj.transform.parent = transform.parent;
                    obj.transform.localScale = new Vector3(zombiesData.Scale,zombiesData.Scale,zombiesData.Scale);
                    // Parked far off and inactive until ReleaseEnemyObj turns it on.
                    obj.transform.position = new Vector3(99999,9999,9999);
                    obj.gameObject.SetActive(false);
                    ZombiesBasic zombies = obj.GetComponent<ZombiesBasic>();
                    zombies.OnActive();
                    // Each zombie gets its own random pick, so several can share one point.
                    zombies.BornAtpoint = hatchTran[Random.Range(0,hatchTran.Count)];
                    // The integer Random.Range excludes its upper bound, so this picks 0 or 1, an
                    // even split between running and walking.
                    zombies.MovezombieState = Random.Range(0, 2) == 0?GameEnum.ZombieState.Run:GameEnum.ZombieState.Walk;
                    zombies.EnemyId = zombiesId;
                    EnemyDic[i].Add(zombies);
                }
                else
                {
                    Debug.LogError(levelData[i].zombiesIdList[j] + "资源不存在！");
                }
            }
        }
        Debug.LogError(GetEnemyCount + "    怪物数量");
    }

    /// <summary>
    /// 怪物总数
    /// </summary>
    public int GetEnemyCount
    {
        get
        {
            // Counts zombies that were actually created, not the ids listed in the level data.
            int m_count = 0;
            for (int i = 0; i < EnemyDic.Count; i++)
            {
                for (int j = 0; j < EnemyDic[i].Count; j++)
                {
                   m_count += 1;
                }
            }
            return m_count;
        }
    }
    
    /// <summary>
    /// 本波怪物是否全部死亡
    /// </summary>
    /// <returns></returns>
    public bool IsAllDie()
    {
        // Judges by m_Hp rather than IsDie; an empty wave counts as all dead, and with index 0 the
        // key -1 is missing and the lookup throws.
        for (int i = 0; i < EnemyDic[index-1].Count; i++)
        {
            if (EnemyDic[index - 1][i].m_Hp > 0)
                return false;
        }
        return true;
    }
    
    /// <summary>
    /// Calls SetGrant on each zombie of the last released wave; UnLock runs it.
    /// </summary>
    public void SetAllIdel()
    {
        for (int i = 0; i < EnemyDic[index - 1].Count; i++)
        {
            EnemyDic[index - 1][i].SetGrant();
        }
    }

    
    /// <summary>
    /// 召唤怪物
    /// </summary>
    public void ReleaseEnemyObj()
    {
        // Shows the last-wave hint just before the final wave goes out, and only when there is
        // more than one wave; with 3 waves this happens when index is 2.
        if (index == EnemyDic.Count-1 && EnemyDic.Count > 1)
        {
            DamaHpManager._instance.LastHintMove();
        }
        if (index < EnemyDic.Count)
        {
            for (var i = 0; i < EnemyDic[index].Count; i++)
            {
                var enemyObj = EnemyDic[index][i];
                
                // Each zombie's GetWaitTime is its position in the wave (0, 1, 2 ...), yet all of
                // them are activated right here.
                enemyObj.GetWaitTime = i;
                enemyObj.gameObject.SetActive(true);
                enemyObj.point = HeroMananger._HeroMananger.AllocationPoint();
                // Only released zombies are ticked by FixedUpdate.
                zombiesBasics.Add(enemyObj);
            }
        }
    }

    /// <summary>
    /// 检测怪物是否死亡
    /// </summary>
    public void ResetGameState()
    {
        Debug.LogError(zombiesBasics.Count + "      count");
        // Does nothing until every wave is out, then returns at the first zombie of the final wave
        // whose IsDie is false.
        if (index == EnemyDic.Count)
        {
            // This local list shadows the zombiesBasics field and holds only the final wave.
            List<ZombiesBasic> zombiesBasics = EnemyDic[EnemyDic.Count -1];
            for (int i = 0; i < zombiesBasics.Count; i++)
            {
                if(!zombiesBasics[i].IsDie)
                    return;
            }
            Debug.LogError("游戏结束");
            EventCenter.Broadcast(EventTypeEnum.SendCharactorInfo);
           
            return;
        }
    }

    /// <summary>
    /// 解锁方法
    /// </summary>
    public void UnLock()
    {
        // An index equal to the count skips the wave data and only runs SetAllIdel.
        if(index > EnemyDic.Count) return;
        if (index < EnemyDic.Count )
        {
            // For a timed wave, waittime is set to the full WaitTime, so tIME reports it as
            // elapsed on its next call.
            WaveData waveData = wavePrefab.WaveDic[index];
            if (waveData.WaveType == GameEnum.WaveType.Time)
            {
                waittime = waveData.WaitTime;
            }
        }
        SetAllIdel();
    }

    public void RemoveBasic(ZombiesBasic zombiesBasic)
    {
        if (zombiesBasics.Contains(zombiesBasic))
        {
            zombiesBasics.Remove(zombiesBasic);
        }
    }

    /// <summary>
    /// Called through the ZomAllDamage event. Damage reaches only zombies in cameraVisibleList.
    /// </summary>
    public void AllDamage(float damge , bool isAwared)
    {
        for (int i = 0; i < cameraVisibleList.Count; i++)
        {
            if (cameraVisibleList[i] != null)
            {
                cameraVisibleList[i].Dmage(damge,isAwared);
            }
        }
    }

    /// <summary>
    /// Adds each zombie once, so a repeated call leaves the list unchanged; called with no argument
    /// it adds null, which AllDamage skips.
    /// </summary>
    public void AddCameraViewZombies(ZombiesBasic zombiesBasic = null)
    {
        if (!cameraVisibleList.Contains(zombiesBasic))
        {
            cameraVisibleList.Add(zombiesBasic);
        }
    }
    public void RemoveCameraZombies(ZombiesBasic zombiesBasic)
    {
        if (cameraVisibleList.Contains(zombiesBasic))
        {
            
               cameraVisibleList.Remove(zombiesBasic);

        }
    }

    /// <summary>
    /// Clears both lists and drops the listener added in m_Start, so the event no longer calls
    /// AllDamage on this destroyed spawner.
    /// </summary>
    private void OnDestroy()
    {
        zombiesBasics.Clear();
        zombiesBasics = null;
        cameraVisibleList.Clear();
        cameraVisibleList = null;
        EventCenter.RemoveListener<float,bool>(EventTypeEnum.ZomAllDamage,AllDamage);
    }


    private IEnumerator WaitActie()
    {
        int m_index = 0;
        if (m_index < EnemyDic[index].Count)
        {
            yield return new WaitForSeconds(EnemyDic[index][m_index].GetWaitTime);
            EnemyDic[index][m_index].gameObject.SetActive(true);
            EnemyDic[index][m_index].point = HeroMananger._HeroMananger.AllocationPoint();
            m_index += 1;
            StartCoroutine("WaitActie");
        }
        else
        {
            StopCoroutine("WaitActie");
        }
    }

    
}
