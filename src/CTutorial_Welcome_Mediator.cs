/*
 * Shows a welcome panel with an exit button, plus a header image and a footer text in both
 * Japanese and English. Only the pair for the current language is visible. Japanese selects the JP
 * pair and every other language the EN pair. That choice is made when components initialise and
 * again whenever the static language event fires. The event is hooked in the constructor and
 * unhooked in DestroyAll. Exit closes the panel and then raises OnClose.
 */
using System;

public class CTutorial_Welcome_Mediator : BaseMediator
{
#region System.Action Delegate
    public Action OnClose;  //点击开始关闭
#endregion

#region UIFunction
    private ButtonUI m_ButtonExit;    //退出
    private TextUI m_TextFooterEN;
    private TextUI m_TextFooterJP;
    private ImageUI m_ImageHeaderJP;
    private ImageUI m_ImageHeaderEN;
#endregion

#region UnityFunciton
    public CTutorial_Welcome_Mediator()
    : base()
    {
        PanelName = "Panel_Tutorial_Welcome";
        // The static event holds this mediator until DestroyAll unsubscribes.
        CLanguageChoiceMediator.OnLanguageChanged += OnLanguageChanged;
    }
    protected override void InitComponent()
    {
        base.InitComponent();
        m_ButtonExit = panel.GetElementBase("(Button)Exit") as ButtonUI;
        m_ButtonExit.SetClickDelegate(OnButtonExit_Click);

        m_TextFooterEN = panel.GetElementBase("(Text)FooterEN") as TextUI;
        m_TextFooterJP = panel.GetElementBase("(Text)FooterJP") as TextUI;
        m_ImageHeaderJP = panel.GetElementBase("(Image)HeaderJP") as ImageUI;
        m_ImageHeaderEN = panel.GetElementBase("(Image)HeaderEN") as ImageUI;
        // Sets the visible header and footer before the first open.
        OnChangeLangauge();
    }
    public override void Open()
    {
        base.Open();
        panel.rectTransform.SetAsLastSibling();
    }
    public override void Update()
    {
        base.Update();
    }
    public override void DestroyAll()
    {
        base.DestroyAll();
        CLanguageChoiceMediator.OnLanguageChanged -= OnLanguageChanged;
    }
#endregion

#region CallBack
    private void OnButtonExit_Click()
    {
        // The panel is closed before OnClose runs, which is the opposite order to the tap screen,
        // so handlers see it already closed.
        Close();
        if (OnClose != null)
        {
            OnClose();
        }
    }
#endregion

    protected override void OnChangeLangauge()
    {
        base.OnChangeLangauge();
        // The four elements switch together, so exactly one header and one footer are active after
        // each call.
        if (CWorld.eLanguage == eLanguageType.Japanese)
        {
            m_TextFooterEN.SetActive(false);
            m_ImageHeaderEN.SetActive(false);
            m_TextFooterJP.SetActive(true);
            m_ImageHeaderJP.SetActive(true);
        }
        else
        {
            m_TextFooterEN.SetActive(true);
            m_ImageHeaderEN.SetActive(true);
            m_TextFooterJP.SetActive(false);
            m_ImageHeaderJP.SetActive(false);
        }
    }

    void OnLanguageChanged()
    {
        OnChangeLangauge();
    }
}
