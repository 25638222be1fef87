/*
 * Window style that slides the panel between a hidden and a shown position; Open switches the
 * owner's state at once, Close only after the slide back ends.
 */
using UnityEngine;
using DG.Tweening;

public class CMediatorMovementStyle : CMediatorStyle
{
    protected Vector3 m_ShowPos;
    protected Vector3 m_HidePos;
    protected float m_fTimeShow;
    protected float m_fTimeHide;

    public CMediatorMovementStyle(BaseMediator owner, Vector3 showPos, Vector3 hidePos, float fTimeShow, float fTimeHide) : base(owner)
    {
        m_ShowPos = showPos;
        m_HidePos = hidePos;
        m_fTimeShow = fTimeShow;
        m_fTimeHide = fTimeHide;
    }
    public override void SetRectTranform(RectTransform root)
    {
        base.SetRectTranform(root);
        // Placement here sets localPosition, while Open and Close move anchoredPosition.
        m_pRectTransform.localPosition = m_HidePos;
    }
    public override void Open()
    {
        m_pOwner.ChangeState(BaseMediator.eBaseMediatorState.Open);
        m_pRectTransform.DOKill();
        // Unscaled update lets the slide play while the game is paused.
        m_pRectTransform.DOAnchorPos(m_ShowPos, m_fTimeShow).SetEase(Ease.Linear).SetUpdate(true);
    }

    public override void Close()
    {
        m_pRectTransform.DOKill();
        m_pRectTransform.DOAnchorPos(m_HidePos, m_fTimeHide).SetEase(Ease.Linear).SetUpdate(true).OnComplete(delegate ()
        {
            base.Close();
            m_pOwner.ChangeState(BaseMediator.eBaseMediatorState.Close);
        });
    }
}
