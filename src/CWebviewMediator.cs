/*
 * Controls the webview panel's header text and background. The background color is recorded once
 * in InitComponent. ShowBackground and HideBackground then set only its alpha to 1 or 0 and keep
 * the recorded RGB.
 */
using UnityEngine;
public class CWebviewMediator : BaseMediator
{
    ButtonUI m_ButtonExit;
    ImageUI m_Background;
    TextUI m_TextHeader;
    Color m_Color;
    public CWebviewMediator()
        : base()
    {
        this.PanelName = "Panel_Webview";
    }

    protected override void InitComponent()
    {
        base.InitComponent();
        m_Background = panel.GetElementBase("(Image)Background") as ImageUI;
        // Color is a struct, so m_Color holds its own copy. Changing its alpha affects the image
        // only when it is assigned back.
        m_Color = m_Background.image.color;
        m_TextHeader = panel.GetElementBase("(Text)Header") as TextUI;
    }

    public void SetTextHeader(string s)
    {
        m_TextHeader.Content = s;
    }

    public void ShowBackground()
    {
        if (m_Background == null)
            return;
        m_Color.a = 1.0f;
        m_Background.image.color = m_Color;
    }

    public void HideBackground()
    {
        if (m_Background == null)
            return;
        m_Color.a = 0.0f;
        m_Background.image.color = m_Color;
    }

    public override void DestroyAll()
    {
        base.DestroyAll();
    }
}
