/*
 * Plays one looping background track on a single AudioSource created under the sound root in Init,
 * fetching clips through CSoundManager.GetClip.
 */
using UnityEngine;

public class CBGM : ISound
{
    private AudioSource m_BGMSource;
    private Transform m_Root;

    public void Init(Transform root)
    {
        m_Root = root;

        var m = new GameObject("BGM");
        m.transform.SetParent(m_Root);
        m_BGMSource = m.AddComponent<AudioSource>();
        m_BGMSource.loop = true;
    }

    public void LoadAndCache()
    {
    }

    public void PlaySound(string name)
    {
        Singleton<CSoundManager>.Instance.GetClip(name, (clip) =>
        {
            // Asking for the track that is already playing leaves it running instead of restarting
            // it; a different clip, or a stopped source, starts from the beginning.
            if (m_BGMSource.clip != clip || !m_BGMSource.isPlaying)
            {
                m_BGMSource.clip = clip;
                m_BGMSource.Play();
            }
            return;
        });
    }

    public void StopAll()
    {
        if (m_BGMSource == null)
        {
            return;
        }
        m_BGMSource.Stop();
    }

    public void Dispose()
    {
    }
}
