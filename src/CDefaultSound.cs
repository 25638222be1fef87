/*
 * Plays sound effects on a growing pool of AudioSources under the sound root, and declares the
 * ISound contract that this and the other players share.
 */
using System.Collections.Generic;
using UnityEngine;

public class CDefaultSound : ISound
{
    private List<AudioSource> m_AudioSources;
    private Transform m_Root;

    public void Init(Transform root)
    {
        m_Root = root;
        m_AudioSources = new List<AudioSource>();
    }

    public void Dispose()
    {
        m_AudioSources.Clear();
        m_AudioSources = null;
    }

    public void LoadAndCache()
    {
    }

    public void PlaySound(string name)
    {
        // The clip comes from CSoundManager's pool, or is loaded and cached on first use, so
        // playback happens inside the callback.
        Singleton<CSoundManager>.Instance.GetClip(name, (clip) =>
        {
            var source = GetAudioSourceReady();
            source.clip = clip;
            source.loop = false;
            source.Play();
        });
    }

    public void StopAll()
    {
        foreach (var i in m_AudioSources)
        {
            i.Stop();
        }
    }

    /// <summary>
    /// Reuses the first idle source, and creates and keeps a new one only when every source is
    /// playing. The pool therefore grows to the largest number of overlapping sounds and never
    /// shrinks; for example, three overlapping sounds leave three sources.
    /// </summary>
    private AudioSource GetAudioSourceReady()
    {
        AudioSource audioSource = null;

        foreach (var i in m_AudioSources)
        {
            if (!i.isPlaying)
            {
                audioSource = i;
                break;
            }
        }

        if (audioSource == null)
        {
            var go = new GameObject("AudioSoure");
            go.transform.SetParent(m_Root);
            audioSource = go.AddComponent<AudioSource>();
            m_AudioSources.Add(audioSource);
        }

        return audioSource;
    }
}

public interface ISound
{
    void Init(Transform root);
    void Dispose();
    void LoadAndCache();
    void PlaySound(string name);
    void StopAll();
}
