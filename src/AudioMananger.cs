using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and the sounds, with the clips that ResourceMananger holds. Created on first
/// use and kept across scenes. PlayerInfo.BGMMute silences the music and PlayerInfo.AudioMute the
/// sounds, also while they play.
/// </summary>
public class AudioMananger : MonoBehaviour
{
    private static AudioMananger _instance;

    public static AudioMananger Instance
    {
        get { return GetAudioMananger(); }
    }

    /// <summary>
    /// Sources the sounds take in turn, so a new sound cuts the oldest only when all are busy.
    /// </summary>
    const int SoundCount = 8;
    const int EnemySoundCount = 4;

    private AudioSource bgmSource;
    private List<AudioSource> soundSources = new List<AudioSource>();
    private List<AudioSource> enemySources = new List<AudioSource>();
    private int soundIndex;
    private int enemyIndex;

    public static AudioMananger GetAudioMananger()
    {
        if (_instance == null)
        {
            _instance = new GameObject(typeof(AudioMananger).Name).AddComponent<AudioMananger>();
        }
        return _instance;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        for (int i = 0; i < SoundCount; i++)
        {
            soundSources.Add(gameObject.AddComponent<AudioSource>());
        }
        // Zombies have their own sources, so a crowd of them cannot cut the player's sounds.
        for (int i = 0; i < EnemySoundCount; i++)
        {
            enemySources.Add(gameObject.AddComponent<AudioSource>());
        }
    }

    void Update()
    {
        bgmSource.mute = SaveManangr.Get.PlayerInfo.BGMMute;
        bool mute = SaveManangr.Get.PlayerInfo.AudioMute;
        for (int i = 0; i < soundSources.Count; i++)
        {
            soundSources[i].mute = mute;
        }
        for (int i = 0; i < enemySources.Count; i++)
        {
            enemySources[i].mute = mute;
        }
    }

    /// <summary>
    /// Sounds are 2D, so tran (where the sound comes from) does not change how it is heard.
    /// </summary>
    public void SoundPlay(DBMusic music, float volume = 1, Transform tran = null, float pitch = 1)
    {
        soundIndex = Play(soundSources, soundIndex, music, volume, pitch);
    }

    /// <summary>
    /// A zombie's sound (attack, hit, death).
    /// </summary>
    public void PlayerEnemySoundPlay(DBMusic music, float volume = 1, Transform tran = null)
    {
        enemyIndex = Play(enemySources, enemyIndex, music, volume, 1);
    }

    /// <summary>
    /// Loops the music named like its DBMusic entry ("SelectBgm", "BGM1", "BGM2"). The same music
    /// already playing goes on without restarting.
    /// </summary>
    public void BGMPlay(string name)
    {
        DBMusic music;
        if (!System.Enum.TryParse(name, out music))
        {
            Debug.LogError("没有这个背景音乐：" + name);
            return;
        }
        AudioClip clip = ResourceMananger.GetAudio(music);
        if (clip == null || bgmSource.clip == clip)
        {
            return;
        }
        bgmSource.clip = clip;
        bgmSource.mute = SaveManangr.Get.PlayerInfo.BGMMute;
        bgmSource.Play();
    }

    /// <summary>
    /// Plays on the source at index and gives the index of the next one. Nothing plays while the
    /// sounds are muted.
    /// </summary>
    int Play(List<AudioSource> sources, int index, DBMusic music, float volume, float pitch)
    {
        if (SaveManangr.Get.PlayerInfo.AudioMute)
        {
            return index;
        }
        AudioClip clip = ResourceMananger.GetAudio(music);
        if (clip == null)
        {
            return index;
        }
        AudioSource source = sources[index];
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        return (index + 1) % sources.Count;
    }
}
