/*
 * Builds a screen panel from a prefab: it walks every descendant and wraps those whose names start
 * with a type tag such as "(Button)". It then loads the panel's config asset, the atlases it names
 * and its fonts, one asynchronous step after another. The config callback queues one load per
 * distinct atlas; each atlas callback assigns sprites and counts down, and the last one calls
 * LoadAllDone. PanelState moves from None to Initing to Done, and a show request made before Done
 * is held and replayed at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelUI : ElementBaseUI
{
    public enum PanelState
    {
        None,
        Initing,
        Done
    }

    public System.Action OnLoadAllDone;

    private List<UIConfigElement> m_panelConfig;
    private Dictionary<string, ElementBaseUI> m_elementBaseDict;
    private List<string> m_TextureList;
    private PanelState m_PanelState;
    /// <summary>
    /// Atlases still waiting for their load callback; LoadAllDone runs when this reaches zero.
    /// </summary>
    private int m_AtlasCount;
    /// <summary>
    /// True while a SetActive(true) arrived before loading finished.
    /// </summary>
    private bool m_LoadingAndShow;

    BaseMediator m_pMediator;
    private int m_iLayer;

    public PanelUI()
    {
        m_panelConfig = new List<UIConfigElement>();
        m_elementBaseDict = new Dictionary<string, ElementBaseUI>();
        m_TextureList = new List<string>();
        m_PanelState = PanelState.None;
    }

    /// <summary>
    /// A second call does nothing until Destroy returns the state to None.
    /// </summary>
    public void PreloadUI()
    {
        FirstInit();
    }

    public override void Init()
    {
        base.Init();
        rectTransform.rect.Set(0, 0, 0, 0);
    }

    public override void Destroy()
    {
        base.Destroy();
        m_panelConfig.Clear();
        foreach (KeyValuePair<string, ElementBaseUI> element in m_elementBaseDict)
        {
            element.Value.Destroy();
        }
        m_elementBaseDict.Clear();
        m_TextureList.Clear();
        m_PanelState = PanelState.None;
        m_AtlasCount = 0;
        m_LoadingAndShow = false;
    }

    public virtual void SetMediator(BaseMediator mediator)
    {
        m_pMediator = mediator;
    }

    public override void SetActive(bool value)
    {
        // Showing before Done only records the request and keeps the object hidden; hiding always
        // applies and cancels a pending show.
        if(value && m_PanelState != PanelState.Done)
        {
            m_LoadingAndShow = true;
            return;
        }
        m_LoadingAndShow = false;
        base.SetActive(value);
        if(m_pMediator != null)
        {
            m_pMediator.OnEnableChanged(value);
        }
    }

    private void FirstInit(params object[] args)
    {
        if (m_PanelState == PanelState.None)
        {
            Ergodic(m_Obj);
            // The full-screen loading panel skips config, atlas and font loading and is marked
            // Done at once.
            if (!m_name.Equals("Panel_FullScreen_Loading"))
            {
                m_PanelState = PanelState.Initing;
                LoadHelper.LoadObject(string.Empty, UITool.GetConfigRelativePath(m_name), UnityEngine.ThreadPriority.Normal, LoadConfigCompleted);
            }
            else
            {
                m_PanelState = PanelState.Done;
                LoadAllDone();
            }
        }
    }

    public void AddElementBase(string elementName, GameObject obj)
    {
        // The type tag is everything up to and including the first ')'; for "(Text)Title" it is
        // "(Text)". A name without ')' gives IndexOf -1 and an empty tag, so that object is not
        // wrapped.
        int endIndex = elementName.IndexOf(")");
        string elementType = elementName.Substring(0, endIndex + 1);
        ElementBaseUI e = null;

        if (elementType.Equals("(Button)"))
        {
            e = new ButtonUI();
        }
        else if (elementType.Equals("(Text)"))
        {
            e = new TextUI();
        }
        else if (elementType.Equals("(Image)"))
        {
            e = new ImageUI();
        }
        else if (elementType.Equals("(Slider)"))
        {
            e = new SliderUI();
        }
        else if (elementType.Equals("(DynamicComponent)"))
        {
            e = new CDynamicComponent();
            // Existing children are removed so only items added through AddItem remain; Unity
            // destroys them at frame end, so childCount does not shrink during the loop.
            if (obj.transform.childCount > 0)
            {
                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    UnityEngine.Object.Destroy(obj.transform.GetChild(i).gameObject);
                }
            }


        }

        if (e != null)
        {
            // When two descendants share the same full name, the later one is logged and skipped.
            if (m_elementBaseDict.ContainsKey(elementName))
            {
                Debug.LogError("AddElementBase error,panel:" + m_name + " has the same key:" + elementName);
                return;
            }
            e.ElementName = elementName;
            e.ParentPanel = this;
            e.ElementObj = obj;
            e.Init();
            m_elementBaseDict.Add(elementName, e);
        }
    }

    public ElementBaseUI GetElementBase(string elementName)
    {
        ElementBaseUI element = null;
        m_elementBaseDict.TryGetValue(elementName, out element);
        if (element == null)
        {
            Debug.LogError("panel:" + m_name + " Can't find elementBase:" + elementName);
        }
        return element;
    }

    public void SetLayer(int layer, bool includeChildren)
    {
        m_iLayer = layer;
        // Without includeChildren only the stored layer changes and the object tree is left as is.
        if (includeChildren)
            Utility.SetObjectAlllayer(m_Obj, m_iLayer);
    }

    private void LoadConfigCompleted(string interim, UnityEngine.Object asset)
    {
        UIConfigHolder configHolder = asset as UIConfigHolder;
        m_TextureList.Clear();

        // Each entry's atlas name becomes a texture path; entries without one keep an empty path,
        // which no atlas callback matches.
        for (int i = 0, count = configHolder.content.Count; i < count; i++)
        {
            string atlasPath = string.Empty;
            if (!string.IsNullOrEmpty(configHolder.content[i].atlasName))
            {
                atlasPath = UITool.GetTextureUIRelativePath(configHolder.content[i].atlasName);
            }
           
            UIConfigElement element = new UIConfigElement(configHolder.content[i]);
            element.atlasName = atlasPath;
            m_panelConfig.Add(element);

            // Each atlas path is registered and queued once, however many entries share it.
            if (!string.IsNullOrEmpty(atlasPath) && !m_TextureList.Contains(atlasPath))
            {
                Driver.Instance.textureManager.AddTexture(atlasPath);
                m_TextureList.Add(atlasPath);
            }
        }
        LoadAtlas();
    }

    void LoadAtlas()
    {
        // The counter is set before any load starts, so a callback that completes inside the loop
        // still counts down from the full total; with 3 atlases it goes 3, 2, 1, 0 and the third
        // callback calls LoadAllDone.
        m_AtlasCount = m_TextureList.Count;
        for (int i = 0; i < m_TextureList.Count; i++)
        {
            string atlasPath = m_TextureList[i];
            LoadHelper.LoadObject(atlasPath, atlasPath, UnityEngine.ThreadPriority.Normal, LoadAtlasCompleted);
        }
        // With no atlases no callback will come, so loading finishes here.
        if (m_TextureList.Count == 0)
        {
            LoadAllDone();
        }
        m_TextureList.Clear();
    }

    private void LoadAtlasCompleted(string interim, UnityEngine.Object asset)
    {
        Texture2D texture2D = asset as Texture2D;
        Driver.Instance.textureManager.SetTexture(interim, texture2D);
        // Every config entry whose stored atlas path equals the callback's first argument gets its
        // sprite from this texture.
        for (int i = 0, count = m_panelConfig.Count; i < count; i++)
        {
            if (m_panelConfig[i].atlasName.Equals(interim))
            {
                // A panel whose object is gone returns before the counter drops, so it never
                // reaches Done.
                if (m_Obj == null)
                {
                    return;
                }
                // sName is a path below the panel root; if nothing matches, the root itself is
                // used.
                Transform t = m_Obj.transform.Find(m_panelConfig[i].sName);
                if (t == null)
                {
                    t = m_Obj.transform;
                }
                // For sprite-swap entries the sprite becomes the Button's pressed sprite; the new
                // SpriteState leaves the other states empty and the Image's own sprite is
                // unchanged.
                if (m_panelConfig[i].trans == Selectable.Transition.SpriteSwap)
                {
                    Button btn = t.GetComponent<Button>();
                    btn.transition = Selectable.Transition.SpriteSwap;
                    SpriteState sprState = new SpriteState();
                    sprState.pressedSprite = Driver.Instance.textureManager.GetSprite(interim, m_panelConfig[i].spriteName, m_panelConfig[i].pivot, m_panelConfig[i].rect, m_panelConfig[i].border);
                    btn.spriteState = sprState;
                }
                else
                {
                    SetSprite(interim, t, m_panelConfig[i]);
                }
            }
        }

        m_AtlasCount--;
        if (m_AtlasCount == 0)
        {
            LoadAllDone();
        }
    }

    void SetSprite(string atlasPath, Transform t, UIConfigElement config)
    {
        if (t == null)
        {
            return;
        }
        Image img = t.GetComponent<Image>();
        // A target with no Image is left untouched.
        if (img != null)
        {
            img.sprite = Driver.Instance.textureManager.GetSprite(atlasPath, config.spriteName, config.pivot, config.rect, config.border);
        }
    }

    void LoadAllDone()
    {
        // Fonts are applied first, and the state must be Done before the replayed SetActive(true),
        // which would otherwise be held again.
        InitLabelText();
        m_PanelState = PanelState.Done;
        if (m_LoadingAndShow == true)
        {
            SetActive(m_LoadingAndShow);
        }

        if(OnLoadAllDone != null)
        {
            OnLoadAllDone.Invoke();
        }  
    }

    private void Ergodic(GameObject obj)
    {
        // The true argument includes inactive descendants, and the array starts with the panel
        // root itself.
        Transform[] transforms = obj.GetComponentsInChildren<Transform>(true);

        for (int i = 0, count = transforms.Length; i < count; i++)
        {
            Transform childTransform = transforms[i];
            GameObject gameObject = childTransform.gameObject;
            AddElementBase(childTransform.name, gameObject);
        }
    }

    private void InitLabelText()
    {
        for (int i = 0, count = m_panelConfig.Count; i < count; i++)
        {
            // Only entries naming a font are touched; their target, or the root if the path finds
            // nothing, must carry a Text component.
            if (!string.IsNullOrEmpty(m_panelConfig[i].fontName))
            {
                Transform t = m_Obj.transform.Find(m_panelConfig[i].sName);
                if (t == null)
                {
                    t = m_Obj.transform;
                }
                Font font = Singleton<CFontManager>.Instance.GetFont(m_panelConfig[i].fontName);
                t.GetComponent<Text>().font = font;
            }
        }
    }

}
