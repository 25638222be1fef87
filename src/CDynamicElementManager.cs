/*
 * Front for the dynamic components: forwards to the IDynamicElementManager the game sets
 * (CGameDynamicElementManager, set by CGameManager.Init).
 */
using UnityEngine;

public class CDynamicElementManager : Singleton<CDynamicElementManager>
{
    private IDynamicElementManager m_Manager;

    public void SetDynamicElementManager(IDynamicElementManager manager)
    {
        m_Manager = manager;
    }

    public void Init()
    {
        m_Manager.Init();
    }

    public GameObject GetPrefabInstance(string name)
    {
        return m_Manager.GetPrefabInstance(name);
    }

    public void ReleaseResources()
    {
        if (m_Manager != null)
        {
            m_Manager.ReleaseResources();
        }
    }
}
