/*
 * Spawns the selected wave's level prefab as a child, at unit scale.
 */
using UnityEngine;

/// <summary>
/// 加载关卡
/// </summary>
public class LoadLevel : MonoBehaviour
{
    void Awake()
    {
        Instantiate(ResourceMananger.GetLevelObj(MediumManager.Instance.SelectWave), transform).transform.localScale = Vector3.one;
    }
}
