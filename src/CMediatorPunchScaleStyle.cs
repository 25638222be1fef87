/*
 * Window style that plays the same 0.3 s punch-scale of 0.1 on x and y for both opening and
 * closing, with one vibration and full elasticity.
 */
using UnityEngine;
using DG.Tweening;

public class CMediatorPunchScaleStyle : CMediatorStyle
{
    Vector3 punchScale = new Vector3(0.1f, 0.1f, 0.0f);
    float duration = 0.3f;

    public CMediatorPunchScaleStyle(BaseMediator owner) : base(owner)
    {
    }
    public override void Open()
    {
        m_pOwner.ChangeState(BaseMediator.eBaseMediatorState.Open);
        m_pRectTransform.DOKill();
        
        m_pRectTransform.DOPunchScale(punchScale, duration, 1, 1.0f).SetUpdate(true);
    }

    public override void Close()
    {
        m_pRectTransform.DOKill();
     
        // The owner is reported closed only after the punch completes.
        m_pRectTransform.DOPunchScale(punchScale, duration, 1, 1.0f).SetUpdate(true).OnComplete(delegate ()
        {
            m_pOwner.ChangeState(BaseMediator.eBaseMediatorState.Close);
        });
    }
}
