using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Background music on BGMSource and sound effects, kept across scenes. The clips are silent here;
/// what plays is kept: the music until StopBGM or the next PlayBGM, a looping effect until StopSFX,
/// and a one-shot effect ends as it starts. The "bgm" setting mutes the music.
/// </summary>
public class AudioManager : SingletonMono<AudioManager>
{
    public AudioSource BGMSource;

    private bool bgmPlaying;
    private Audio bgm;
    private readonly List<Audio> loops = new List<Audio>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (BGMSource == null)
            BGMSource = gameObject.AddComponent<AudioSource>();
        BGMSource.loop = true;
        BGMSource.mute = !SingletonMono<GameConfig>.Instance.bgmOn;
    }

    public void PlayBGM(Audio type)
    {
        bgm = type;
        bgmPlaying = true;
        BGMSource.Play();
    }

    public void StopBGM()
    {
        bgmPlaying = false;
        BGMSource.Stop();
    }

    /// <summary>
    /// With save, the choice becomes the player's "bgm" setting.
    /// </summary>
    public void MuteBGM(bool mute, bool save)
    {
        BGMSource.mute = mute;
        if (save)
        {
            SingletonMono<GameConfig>.Instance.bgmOn = !mute;
            SingletonMono<GameConfig>.Instance.Save("bgm", mute ? "off" : "on");
        }
    }

    public void PlaySFX(Audio type)
    {
        PlaySFX(type, false);
    }

    public void PlaySFX(Audio type, bool loop)
    {
        if (loop && !loops.Contains(type))
            loops.Add(type);
    }

    public void StopSFX(Audio type)
    {
        loops.Remove(type);
    }

    public bool IsPlaying(Audio type)
    {
        return (bgmPlaying && bgm == type) || loops.Contains(type);
    }
}
