/*
 * A loading that LoadingManager carries. StartAddUrl opens the list of resources, AddUrl queues
 * one, EndAddUrl closes the list. Every UpdateProgress (once a frame through LoadingManager)
 * loads up to LoadingManager.APACHE_CONNECT_NUM queued resources. GetProgress is the share of
 * resources loaded: 0 while the list is open, 1 once it is closed and all have arrived.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LoadingBase
{
    protected List<ResourceInfo> m_ResourceList = new List<ResourceInfo>();
    protected bool m_bAddUrlEnd;
    private int m_iLoaded;

    public virtual void StartAddUrl(bool bEnterLoading)
    {
        m_bAddUrlEnd = false;
        m_ResourceList.Clear();
        m_iLoaded = 0;
    }

    public virtual void AddUrl(ResourceInfo info)
    {
        m_ResourceList.Add(info);
    }

    public virtual void EndAddUrl()
    {
        m_bAddUrlEnd = true;
    }

    public float GetProgress()
    {
        if (!m_bAddUrlEnd)
        {
            return 0;
        }
        return m_ResourceList.Count == 0 ? 1f : (float)m_iLoaded / m_ResourceList.Count;
    }

    public virtual void UpdateProgress()
    {
        int connections = Mathf.Max(1, LoadingManager.APACHE_CONNECT_NUM);
        for (int i = 0; i < m_ResourceList.Count && connections > 0; i++)
        {
            ResourceInfo info = m_ResourceList[i];
            if (info.bLoaded)
            {
                continue;
            }
            connections--;
            info.bLoaded = true;
            m_iLoaded++;
            LoadHelper.LoadObject(info.interim, info.path, UnityEngine.ThreadPriority.Normal, info.callback);
        }
    }
}
