/*
 * Shows a tap-to-start panel whose picture follows the chosen language: Japanese shows the JP
 * image and every other language shows the EN image. The choice is applied once when components
 * initialise and again on each language change, through the static event hooked in the constructor
 * and unhooked in DestroyAll. Pressing the button raises OnTapScreen, then closes the panel.
 */
using System;
using UnityEngine;

public class CTutorial_Tap_Mediator : BaseMediator
{
#region System.Action Delegate
    public Action OnTapScreen;
#endregion

#region UIFunction
    private ButtonUI m_ButtonTabToStart;
    private ImageUI m_ImageJP;
    private ImageUI m_ImageEN;
#endregion

#region UnityFunciton
    public CTutorial_Tap_Mediator()
    : base()
    {
        PanelName = "Panel_Tutorial_Tap";
        CLanguageChoiceMediator.OnLanguageChanged += OnLanguageChanged;
    }
    public override void DestroyAll()
    {
        base.DestroyAll();
        CLanguageChoiceMediator.OnLanguageChanged -= OnLanguageChanged;
    }
    protected override void InitComponent()
    {
        base.InitComponent();

        m_ImageJP = panel.GetElementBase("(Image)JP") as ImageUI;
        m_ImageEN = panel.GetElementBase("(Image)En") as ImageUI;
        m_ButtonTabToStart = panel.GetElementBase("(Button)TabToStart") as ButtonUI;
        m_ButtonTabToStart.SetClickDelegate(OnButtonTabToStart_Click);
        // Applies the current language at once, so the first open already shows the matching
        // image.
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
#endregion

#region CallBack
    void OnButtonTabToStart_Click()
    {
        if (OnTapScreen != null)
        {
            OnTapScreen();
        }
        // Runs after the callback, so handlers still see the panel open.
        Close();
    }
#endregion
    protected override void OnChangeLangauge()
    {
        base.OnChangeLangauge();
        // Only Japanese selects the JP image; any other language value falls through to EN.
        if (CWorld.eLanguage == eLanguageType.Japanese)
        {
            m_ImageEN.SetActive(false);
            m_ImageJP.SetActive(true);
        }
        else
        {
            m_ImageEN.SetActive(true);
            m_ImageJP.SetActive(false);
        }
    }

    void OnLanguageChanged()
    {
        OnChangeLangauge();
    }

}
