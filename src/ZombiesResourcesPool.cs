/*
 * Keeps a list of inactive zombie instances for each enemy id, all under one GameObject that
 * survives scene loads. GetZombiesObj takes the first pooled instance for an id, and builds one
 * through BufferObj when the list is empty. AddZombiesObj takes instances back by reparenting,
 * renaming and deactivating them. Buffer prewarms five instances for each DBEnemy value, and
 * ObjClear trims each list down to its first six entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombiesResourcesPool : MonoBehaviour
{

    private static ZombiesResourcesPool _instance;

    public static ZombiesResourcesPool Get
    {
        get
        {
            // The first access creates the hosting GameObject, whose Awake marks it to survive
            // scene loads.
            if (_instance==null)
            {// & 发现坑：解决脚本挂物体会在Awake形成资源依赖死锁现象   解决方法加载另一个脚本的脚本默认挂载一个公共脚本实现动态加载
                _instance = new GameObject("ZombiesResourcesPool").AddComponent<ZombiesResourcesPool>();
            }
            return _instance;
        }
    }
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    private Dictionary<int, List<ZombiesBasic>> zombiesObjDic = new Dictionary<int, List<ZombiesBasic>>();

    public ZombiesBasic GetZombiesObj(int id)
    {
        var list = new List<ZombiesBasic>();
        if (zombiesObjDic.ContainsKey(id))
        {
            list = zombiesObjDic[id];
        }
        // BufferObj creates the key if needed and adds exactly one instance, so the list read back
        // on the next line is never empty.
        if (list == null || list.Count == 0)
        {
            BufferObj(id);
            list = zombiesObjDic[id];
        }
        ZombiesBasic zombiesBasic = list[0];
        // Once removed, the instance belongs to the caller until it comes back through
        // AddZombiesObj.
        list.Remove(zombiesBasic);
        return zombiesBasic;
    }
    /// <summary>
    /// 添加zombies 进
    /// </summary>
    /// <param name="id"></param>
    public void AddZombiesObj(int id, ZombiesBasic zombiesBasic)
    {
        if (!zombiesObjDic.ContainsKey(id))
        {
            zombiesObjDic.Add(id, new List<ZombiesBasic>());
        }
        // Cuts the name at its first '(', dropping the suffix Instantiate adds, so names stay the
        // same across reuse.
        zombiesBasic.transform.name = zombiesBasic.transform.name.Split('(')[0];
        zombiesBasic.transform.parent = transform;
        zombiesObjDic[id].Add(zombiesBasic);
        zombiesBasic.transform.localPosition = Vector3.zero;
        // Deactivating runs OnDisable on the zombie, which sets IsActiva so its next enable runs
        // the spawn delay.
        zombiesBasic.gameObject.SetActive(false);
    }
    /// <summary>
    /// 僵尸缓存数据
    /// </summary>
    public void BufferObj(int id)
    {
        var gm = Instantiate(ResourceMananger.GetEnemyObj(id));
        var z = gm.GetComponent<ZombiesBasic>();
        // Zero scale hides the new copy. ActiveGetComponent fills its component references before
        // it enters the pool.
        z.transform.localScale = Vector3.zero;
        z.ActiveGetComponent();
        AddZombiesObj(id, z);
    }
    /// <summary>
    /// 开始缓存5个生化啊么我
    /// </summary>
    public void Buffer()
    {
        foreach (DBEnemy item in System.Enum.GetValues(typeof(DBEnemy)))
        {
            for (int i = 0; i < 5; i++)
            {
                BufferObj((int)item);
            }
        }
    }
    /// <summary>
    /// 控制僵尸数量消除僵尸
    /// </summary>
    public void ObjClear()
    {
        foreach (int id in zombiesObjDic.Keys)
        {
            List<ZombiesBasic> list = zombiesObjDic[id];
            for (int i = 0; i < list.Count; i++)
            {
                // Only indices above 5 are destroyed, so at most six entries, indices 0 to 5,
                // remain for each id.
                if (i > 5 && list[i] != null)//控制池子生成僵尸数量
                {
                    Destroy(list[i].gameObject);
                }
            }
            // Walks backwards so RemoveAt doesn't shift entries that are still to be checked. The
            // destroyed ones go by index too, as Destroy takes effect only at the end of the frame.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (i > 5 || list[i] == null)
                {
                    list.RemoveAt(i);
                }
            }
        }
    }
}
