/*
 * Plays a screen transition by scaling a mask image with DOTween. It runs linearly over 0.5 s,
 * from 5 to 0 for ZoomIn and from 0 to 5 for ZoomOut. ZoomTo opens the panel if it is inactive.
 * When the tween ends, the panel closes if hide was requested, and the stored callback runs once
 * and is cleared.
 */
using UnityEngine;
using DG.Tweening;
public class CSwitchingMediator : BaseMediator
{
    ImageUI m_ImageMask;
    public CSwitchingMediator() : base()
    {
        this.PanelName = "Panel_Switching";
        // Closing after a tween is the default until ZoomIn or ZoomOut sets this field.
        m_bHide = true;
    }

    protected override void InitComponent()
    {
        base.InitComponent();
        m_ImageMask = panel.GetElementBase("(Image)Mask") as ImageUI;
        DynamicShader.ReplaceUnSupportImageUIShader(panel.ElementObj);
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

    System.Action m_callback;
    /// <summary>
    /// m_callback and m_bHide are shared by every tween. A second zoom started before the first
    /// ends overwrites them, so the first tween's completion uses the second call's values.
    /// </summary>
    bool m_bHide;
    public void ZoomIn(bool hide, System.Action callback)
    {
        m_bHide = hide;
        m_callback = callback;
        ZoomTo(5, 0);
    }

    public void ZoomOut(bool hide, System.Action callback)
    {
        m_bHide = hide;
        m_callback = callback;
        ZoomTo(0, 5);
    }

    private void ZoomTo(float begin, float target)
    {
        // The start scale is set before the panel opens, so the first visible frame already shows
        // the start size.
        m_ImageMask.rectTransform.localScale = Vector3.one * begin;
        if (!panel.Active)
            Open();
        m_ImageMask.rectTransform.DOScale(target, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if(m_bHide)
                Close();
            if (m_callback != null)
                m_callback();
            m_callback = null;
        });
    }
}
