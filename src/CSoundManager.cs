using System;
using System.Collections.Generic;
using UnityEngine;

public class CSoundManager : Singleton<CSoundManager>
{
    private const string SOUNDPATH = "resources/sound/{0}.x";
    private Dictionary<string, AudioClip> m_ClipPool;
    private Transform m_Root;
    private ISound _BGM;
    private ISound _Sound;

    public void Init()
    {
        m_ClipPool = new Dictionary<string, AudioClip>();

        m_Root = new GameObject("Sound").transform;
        m_Root.SetParent(Driver.Instance.transform);

        _BGM = new CBGM();
        _Sound =
#if UNITY_ANDROID
                new CAndroidSound();
#else
                new CDefaultSound();
#endif

        _BGM.Init(m_Root);
        _Sound.Init(m_Root);
    }

    public void Dispose()
    {
        m_ClipPool.Clear();
        m_ClipPool = null;
    }

    public void LoadAndCache()
    {
        _Sound.LoadAndCache();
    }

    public void Preload(string name)
    {
        GetClip(name, null);
    }

    public void PlaySound(string soundName)
    {
        if (!Singleton<CPlayerData>.Instance.localSetting.bSound)
        {
            return;
        }

        _Sound.PlaySound(soundName);
    }

    public void PlayMusic(string soundName)
    {
        if (!Singleton<CPlayerData>.Instance.localSetting.bMusic)
        {
            return;
        }
        _BGM.PlaySound(soundName);
    }

    public void StopAllSound()
    {
        _Sound.StopAll();
    }

    public void StopAllMusic()
    {
        _BGM.StopAll();
    }

    public void GetClip(string name, Action<AudioClip> loaded)
    {
        AudioClip clip;

        if (m_ClipPool.TryGetValue(name, out clip))
        {
            if (loaded != null)
            {
                loaded(clip);
            }
        }
        else
        {
            LoadSound(name, (interim, obj) =>
            {
                var c = obj as AudioClip;
                m_ClipPool[interim] = c;

                if (loaded != null)
                {
                    loaded(c);
                }
            });
        }
    }

    private void LoadSound(string s, Action<string, UnityEngine.Object> LoadObjectCompleted)
    {
        var path = string.Format(SOUNDPATH, s);

        LoadHelper.LoadObject(s,
            path,
            ThreadPriority.Normal,
            LoadObjectCompleted,
            false,
            true
        );
    }
}
