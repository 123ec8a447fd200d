/*
 * Holds a level's wave list and saves it through Help.WaveSave.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WavePrefab : MonoBehaviour
{
    [Header("第几关")]
    public int Wave;
    public List<Class.WaveData> WaveDic;
    public void Save()
	{
        Help.WaveSave(WaveDic, this.gameObject, Wave);

    }
}
