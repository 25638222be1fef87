/*
 * Owns the three canvas roots and all registered mediators. AddPanel wraps a panel object, parents
 * it under the canvas for its layer and registers its mediator by object name. OpenWnd and
 * CloseWnd keep the list of open mediators that the Update, FixedUpdate and LateUpdate calls
 * forward to. Init must run first because AddPanel reads the canvas fields it fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : System.IDisposable
{
    /// <summary>
    /// Only mediators in this list receive the per-frame calls.
    /// </summary>
    private List<BaseMediator> m_openMediatorList;
    /// <summary>
    /// Keyed by panel name; the first mediator registered under a name is kept.
    /// </summary>
    private Dictionary<string, BaseMediator> m_BaseMediatorDict;

    private RectTransform m_CanvasUI;
    private RectTransform m_CanvasLayer1;
    private RectTransform m_CanvasLayer2;

    public RectTransform Canvan2DRoot { get { return m_CanvasUI; } }

    public UIManager()
    {
        m_openMediatorList = new List<BaseMediator>();
        m_BaseMediatorDict = new Dictionary<string, BaseMediator>();
    }
    public void Init()
    {
        // GameObject.Find only returns active objects, so the three canvases must be active when
        // Init runs.
        m_CanvasUI = GameObject.Find("CanvasUI").GetComponent<RectTransform>();
        m_CanvasLayer1 = GameObject.Find("CanvasLayer1").GetComponent<RectTransform>();
        m_CanvasLayer2 = GameObject.Find("CanvasLayer2").GetComponent<RectTransform>();

        //Loading初始化加在前面
        var loadMediator = Singleton<LoadingUI>.Instance;
        // Uses the name and object of the prefab that LoadingUI's constructor loaded.
        loadMediator.SetPanel(loadMediator.LoadingGameObject.name, loadMediator.LoadingGameObject);
        loadMediator.Open();
    }
    /// <summary>
    /// Only forgets the mediators; nothing is closed or destroyed.
    /// </summary>
    public void Dispose()
    {
        m_openMediatorList.Clear();
        m_BaseMediatorDict.Clear();
    }

    public PanelUI AddPanel(BaseMediator baseMediator, GameObject obj, BaseMediator.eMediatorLayer layer)
    {
        string name = obj.name;
        PanelUI panel = new PanelUI();
        panel.ElementName = name;
        panel.ElementObj = obj;

        switch (layer)
        {
            case BaseMediator.eMediatorLayer.UI:
                panel.ParentObj = m_CanvasUI;
                break;
            case BaseMediator.eMediatorLayer.Layer1:
                panel.ParentObj = m_CanvasLayer1;
                break;
            case BaseMediator.eMediatorLayer.Layer2:
                panel.ParentObj = m_CanvasLayer2;
                break;
            // Any other layer leaves the panel without a parent.
            default:
                break;
        }

        // Attaching the mediator lets later SetActive calls on the panel notify it.
        panel.SetMediator(baseMediator);
        panel.Init();

        // The mediator's name comes from the object's name, which is also its dictionary key.
        baseMediator.PanelName = name;
        AddMediator(baseMediator);

        return panel;
    }
    public void OpenWnd(BaseMediator bm)
    {
        // Duplicates are ignored, so each open mediator is ticked once per frame.
        if (!m_openMediatorList.Contains(bm))
        {
            m_openMediatorList.Add(bm);
        }
    }
    public void CloseWnd(BaseMediator bm)
    {
        if (m_openMediatorList.Contains(bm))
        {
            m_openMediatorList.Remove(bm);
        }
    }

    public void FixedUpdate()
    {
        for (int i = 0; i < m_openMediatorList.Count; i++)
        {
            m_openMediatorList[i].FixedUpdate();
        }
    }
    public void Update()
    {
        for (int i = 0; i < m_openMediatorList.Count; i++)
        {
            m_openMediatorList[i].Update();
        }
    }

    public void LateUpdate()
    {
        for (int i = 0; i < m_openMediatorList.Count; i++)
        {
            m_openMediatorList[i].LateUpdate();
        }
    }

    public void CloseAllWnd()
    {
        foreach (KeyValuePair<string, BaseMediator> bm in m_BaseMediatorDict)
        {
            // Mediators of type CSwitchingMediator stay open.
            if (bm.Value.IsOpen && !(bm.Value is CSwitchingMediator))
                bm.Value.Close();
        }
    }

    public void AddMediator(BaseMediator baseMediator)
    {
        string panelName = baseMediator.PanelName;
        if (!m_BaseMediatorDict.ContainsKey(panelName))
        {
            m_BaseMediatorDict.Add(panelName, baseMediator);
        }
    }

    public void RemoveMediator(string panelName)
    {
        m_BaseMediatorDict.Remove(panelName);
    }

    /// <summary>
    /// Returns null for an unregistered name.
    /// </summary>
    public BaseMediator GetMediator(string panelName)
    {
        BaseMediator mediator;
        if (m_BaseMediatorDict.TryGetValue(panelName, out mediator))
        {
            return mediator;
        }
        return null;
    }
}
