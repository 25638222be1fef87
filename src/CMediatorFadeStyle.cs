/*
 * Window style that fades the panel's CanvasGroup in on open and out on close, and can close
 * itself after a set time. Open switches the owner's state at once; Close switches it only after
 * the fade-out completes.
 */
using UnityEngine;
using DG.Tweening;

public class CMediatorFadeStyle : CMediatorStyle
{
    protected float m_DurationShow;
    protected float m_TimeToShow;
    protected float m_DurationHide;
    protected CanvasGroup m_Canvas;

    protected float m_fLastTime;
    protected bool m_bClosing;

    /// <summary>
    /// Defaults: fade in over 0.1 s, close itself 0.2 s after opening, fade out over 0.2 s; a
    /// timeToShow of 0 or less turns off the auto-close.
    /// </summary>
    public CMediatorFadeStyle(BaseMediator owner, float durationShow = 0.1f, float timeToShow = 0.2f, float durationHide = 0.2f) : base(owner)
    {
        m_DurationShow = durationShow;
        m_DurationHide = durationHide;
        m_TimeToShow = timeToShow;
    }

    public override void SetRectTranform(RectTransform root)
    {
        base.SetRectTranform(root);
        m_Canvas = m_pRectTransform.GetComponent<CanvasGroup>();
        // The panel starts fully transparent until Open fades it in.
        m_Canvas.alpha = 0;
    }

    public override void Open()
    {
        base.Open();
        m_pOwner.ChangeState(BaseMediator.eBaseMediatorState.Open);
        m_Canvas.DOKill();
        // SetUpdate(true) runs the fade on unscaled time, so it plays while the game is paused;
        // the auto-close timer uses scaled Time.time.
        m_Canvas.DOFade(1.0f, m_DurationShow).SetEase(Ease.Linear).SetUpdate(true);

        m_fLastTime = Time.time;
        m_bClosing = false;
    }

    public override void Update()
    {
        base.Update();

        if (m_TimeToShow > 0 && !m_bClosing)
        {
            if (Time.time - m_fLastTime >= m_TimeToShow)
            {
                m_bClosing = true;
                Close();
            }
        }
    }
    public override void Close()
    {
        m_Canvas.DOKill();
        m_Canvas.DOFade(0, m_DurationHide).SetUpdate(true).OnComplete(delegate()
        {
            base.Close();
            m_pOwner.ChangeState(BaseMediator.eBaseMediatorState.Close);
        });
    }
}
