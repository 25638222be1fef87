/*
 * Drives one UI panel through its load, open and close states. Entering Open sets m_bOpen, and if
 * no panel exists yet the state switches to Loading, which loads the panel asset by name.
 * LoadPanelComplete instantiates the panel, registers it with the UI manager, and re-enters Open
 * or Close according to m_bOpen. The style object runs the transitions, the UI manager tracks
 * which windows are open, and InitComponent runs once the panel reports all its parts loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Globals;

public class BaseMediator {
    public enum eMediatorLayer {
        UI,
        Layer1,
        Layer2,
    }

    protected CMediatorStyle m_MediatorStyle;
    protected eMediatorLayer m_eMediatorLayer;

    public enum eBaseMediatorState {
        Open,
        Close,
        Loading,

        NotLoad,
        Closing,
        Opening,
    }

    protected eBaseMediatorState m_eState;

    PanelUI m_panel;
    public PanelUI panel {
        get { return m_panel; }
    }

    public eBaseMediatorState State {
        get { return m_eState; }
    }

    public bool IsOpen {
        get {
            return m_eState == eBaseMediatorState.Open;
        }
    }

    private bool m_bOpen;
    private bool m_bInitComponent;

    protected string m_sPanelName = string.Empty;
    public string PanelName {
        get { return m_sPanelName; }
        set { m_sPanelName = value; }
    }

    public bool bLoaded;

    public GameObject Panelobj => m_panel.ElementObj;

    public bool bClosing { get; protected set; }

    /// <summary>
    /// A new mediator starts unloaded on the UI layer with the default style; entering NotLoad also
    /// resets the open and component flags.
    /// </summary>
    public BaseMediator() {
        ChangeState(eBaseMediatorState.NotLoad);
        SetStyle(new CMediatorDefaultStyle(this));
        m_eMediatorLayer = eMediatorLayer.UI;
        bLoaded = false;
    }

    protected virtual void SetStyle(CMediatorStyle style) {
        m_MediatorStyle = style;
    }

    //派生类中建议起名： 大写面板 + _ + 小写root
    protected virtual void SetStyleRoot(RectTransform root) {
        m_MediatorStyle.SetRectTranform(root);
    }

    public virtual void PreloadUI() {
        ChangeState(eBaseMediatorState.Loading);
    }

    public virtual void Open() {
        // Needs a loaded panel, because panel is used without a check. Making it the last sibling
        // draws it above the other panels under the same parent.
        panel.rectTransform.SetAsLastSibling();
        ChangeState(eBaseMediatorState.Opening);
        m_MediatorStyle.Open();
        bClosing = false;
    }

    public virtual void Close() {
        ChangeState(eBaseMediatorState.Closing);
        // The style is null after DestroyAll, so Close can still be called then.
        if (m_MediatorStyle != null) {
            m_MediatorStyle.Close();
        }
        bClosing = true;
    }

    public virtual void DestroyAll() {
        // Runs before the name is cleared because the name is what is passed to RemoveMediator.
        Driver.Instance.uiManager.RemoveMediator(m_sPanelName);
        m_sPanelName = string.Empty;

        if (m_panel != null) {
            m_panel.Destroy();
            m_panel = null;
        }
        m_MediatorStyle = null;
        ChangeState(eBaseMediatorState.NotLoad);
    }

    public virtual void Update() {
        if (m_MediatorStyle != null) {
            m_MediatorStyle.Update();
        }
    }

    public virtual void LateUpdate() {

    }

    public virtual void FixedUpdate() {

    }

    public virtual void OnEnableChanged(bool b) {
    }

    protected virtual void InitComponent() {
        m_bInitComponent = true;
        DynamicShader.ReplaceUnSupportImageUIShader(Panelobj);
    }

    public virtual void SetPanel(string name , Object asset) {
        LoadPanelComplete(name , asset);
        // Assigned directly, without running CloseState, so the state reads Close even if
        // LoadPanelComplete has just entered Open.
        m_eState = eBaseMediatorState.Close;
    }

    public virtual void SetActive(bool b) {
        m_panel.ElementObj.SetActive(b);
    }

    public void ChangeState(eBaseMediatorState state , params object[] args) {
        m_eState = state;
        switch (m_eState) {
            case eBaseMediatorState.NotLoad:
                m_bInitComponent = false;
                m_bOpen = false;
                break;
            case eBaseMediatorState.Open:
                m_bOpen = true;
                // Because m_bOpen was set first, LoadPanelComplete finishes the open once the
                // panel arrives.
                if (m_panel == null) {
                    ChangeState(eBaseMediatorState.Loading);
                    return;
                }
                OpenState();
                break;
            case eBaseMediatorState.Close:
                CloseState(args);
                break;
            case eBaseMediatorState.Loading:
                LoadPanelState();
                break;
        }
    }

    private void OpenState(params object[] args) {
        m_panel.SetActive(true);
        Driver.Instance.uiManager.OpenWnd(this);
    }

    private void CloseState(params object[] args) {
        bool bActive = false;
        // An optional first argument, a bool, is passed to panel.SetActive; with no arguments the
        // panel is hidden.
        if (args != null && args.Length > 0) {
            bActive = (bool)args[0];
        }
        m_bOpen = false;
        if (m_panel != null) {
            m_panel.SetActive(bActive);
        }
        Driver.Instance.uiManager.CloseWnd(this);
    }


    //预加载结束之后立即释放对面板对象（预加载中会缓存）的强引用
    private void LoadPanelState(params object[] args) {
        // With no panel name there is nothing to load, so the state stays Loading.
        if (string.IsNullOrEmpty(m_sPanelName)) {
            return;
        }

        LoadHelper.LoadObject(m_sPanelName , UITool.GetPanelRelativePath(m_sPanelName) , ThreadPriority.Normal , LoadPanelComplete , false , false);
    }

    protected virtual void LoadPanelComplete(string name , Object asset) {
        var panelObj = (GameObject)GameObject.Instantiate(asset);
        // The instance is renamed to the panel name so it does not keep Unity's clone suffix.
        panelObj.name = name;

        m_panel = Driver.Instance.uiManager.AddPanel(this , panelObj , m_eMediatorLayer);
        m_panel.OnLoadAllDone += OnLoadPanelDone;
        m_panel.PreloadUI();

        // Stays inactive until OpenState activates it.
        panelObj.SetActive(false);

        if (m_bOpen) {
            ChangeState(eBaseMediatorState.Open);
        }
        else {
            ChangeState(eBaseMediatorState.Close);
        }

        LoadHelper.RemoveDeterministic(UITool.GetPanelRelativePath(m_sPanelName));
    }


    protected virtual void OnLoadPanelDone() {
        // Only NotLoad resets m_bInitComponent, so InitComponent runs once per load.
        if (!m_bInitComponent) {
            InitComponent();
        }
        m_panel.OnLoadAllDone -= OnLoadPanelDone;
        bLoaded = true;
    }

    protected virtual void OnChangeLangauge() {

    }

    protected virtual void DefaultSwitchLanguage() {
        // Includes inactive children so that hidden language variants can be turned on.
        RectTransform[] transforms = Panelobj.transform.GetComponentsInChildren<RectTransform>(true);

        for (int i = 0; i < transforms.Length; i++) {
            RectTransform trans = transforms[i];
            // Only objects whose names contain _EN or _JP are changed. With English selected,
            // "Title_EN" is shown and "Title_JP" hidden; with any language other than English or
            // Japanese, both are hidden.
            if (trans.name.Contains("_EN") || trans.name.Contains("_JP")) {
                if (CWorld.eLanguage == eLanguageType.English && trans.name.Contains("_EN")) {
                    trans.gameObject.SetActive(true);
                }
                else if (CWorld.eLanguage == eLanguageType.Japanese && trans.name.Contains("_JP")) {
                    trans.gameObject.SetActive(true);
                }
                else {
                    trans.gameObject.SetActive(false);
                }
            }
        }
    }
}
