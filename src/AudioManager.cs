// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : SingletonMono<AudioManager>
{
    public AudioSource BGMSource;

    public void PlayBGM(Audio type)
    {
        throw new NotImplementedException();
    }

    public void StopBGM()
    {
        throw new NotImplementedException();
    }

    public void MuteBGM(bool mute, bool save)
    {
        throw new NotImplementedException();
    }

    public void PlaySFX(Audio type)
    {
        throw new NotImplementedException();
    }

    public void PlaySFX(Audio type, bool loop)
    {
        throw new NotImplementedException();
    }

    public void StopSFX(Audio type)
    {
        throw new NotImplementedException();
    }

    public bool IsPlaying(Audio type)
    {
        throw new NotImplementedException();
    }
}
