/*
 * Serializable pair of a music enum value and its clip; the clip field is named GameObject.
 */
using UnityEngine;

/// <summary>
/// 背景音乐
/// </summary>
[System.Serializable]
public class ReAudio
{
    public DBMusic Audio;
    public AudioClip GameObject;

    public ReAudio(DBMusic dBMusic, AudioClip gameObject = null)
    {
        this.Audio = dBMusic;
        GameObject = gameObject;
    }
}
