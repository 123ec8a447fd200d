using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short-lived copies (bullets, holes, blasts, click effects) kept by key and used again. A copy
/// is handed out inactive for the caller to place and show, and is taken back after its time.
/// </summary>
public class ObjectPool : MonoSingleton<ObjectPool>
{
    /// <summary>
    /// Copies waiting to be handed out, by key.
    /// </summary>
    private Dictionary<string, Queue<GameObject>> poolDic = new Dictionary<string, Queue<GameObject>>();

    /// <summary>
    /// A waiting copy of key, or a new copy of prefab when none waits; it comes back to the pool
    /// after time seconds. Copies destroyed with their scene are dropped.
    /// </summary>
    public GameObject CreateObject(string key, GameObject prefab, float time)
    {
        if (!poolDic.ContainsKey(key))
        {
            poolDic.Add(key, new Queue<GameObject>());
        }
        GameObject go = null;
        Queue<GameObject> queue = poolDic[key];
        while (go == null && queue.Count > 0)
        {
            go = queue.Dequeue();
        }
        if (go == null)
        {
            go = Instantiate(prefab);
            go.name = key;
        }
        go.SetActive(false);
        StartCoroutine(TakeBack(key, go, time));
        return go;
    }

    IEnumerator TakeBack(string key, GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        if (go == null)
        {
            yield break;
        }
        go.SetActive(false);
        go.transform.SetParent(transform);
        poolDic[key].Enqueue(go);
    }
}
