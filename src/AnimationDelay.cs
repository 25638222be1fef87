/*
 * Hides an object's children, then after DelayTime seconds shows them and plays every Animation
 * found beneath them. Start stops any early playback and turns off automatic play. ResetTime
 * restarts the delay and hides the children again, and StopUpdate lets other code pause or read
 * the cycle.
 */
using UnityEngine;

public class AnimationDelay : MonoBehaviour {
    public float DelayTime;
    float _StartTime=0f;
    bool _bDo = false;
    [SerializeField]
    bool _stopUpdate = false;

    Animation[] m_ani = null;
    int m_count = 0;

    public bool StopUpdate { get { return _stopUpdate; } set { _stopUpdate = value; } }


    void Start()
    {
		m_ani = gameObject.GetComponentsInChildren<Animation>();
        m_count = m_ani.Length;

        //너무 일찍 돌아가는 경우가 있다.
        for (int i = 0; i < m_count; ++i)
        {
            if (m_ani[i].isPlaying)
                m_ani[i].Stop();

            m_ani[i].playAutomatically = false;
        }

        if (!_stopUpdate)
            ResetTime();
    }


    void Update()
    {
        if (_stopUpdate)
            return;

        if (_bDo == false)
        {
            if (Time.time - _StartTime >= DelayTime)
            {
                SetChildActive(transform, true);

				// Collected again because GetComponentsInChildren skips inactive objects, and the
				// children were only just reactivated.
				m_ani = gameObject.GetComponentsInChildren<Animation>();
                m_count = m_ani.Length;

                for (int i = 0; i < m_count; i++)
                {
                    m_ani[i].Play();
                }
                _bDo = true;
            }

           
        }
        else
        {
            // Updating ends only in a frame where every collected Animation reports playing; if
            // there is no Animation at all, it ends at once.
            _stopUpdate = true;

            for (int i = 0; i < m_count; i++)
            {
                if (m_ani[i].isPlaying == false)
                    _stopUpdate = false;
            }
        }
    }

    public void ResetTime()
    {
        _StartTime = Time.time;
        _bDo = false;
        _stopUpdate = false;
        SetChildActive(transform, false);
    }

    void SetChildActive(Transform target, bool active)
    {
        int count = target.childCount;

        for (int i = 0; i < count; ++i)
        {
            Transform trans = target.GetChild(i);
            trans.gameObject.SetActive(active);
        }
    }
}
