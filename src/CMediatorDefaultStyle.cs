/*
 * Style with no animation: Open and Close switch the owner's state at once.
 */
using UnityEngine;

public class CMediatorDefaultStyle : CMediatorStyle
{
    public CMediatorDefaultStyle(BaseMediator owner) : base(owner)
    {

    }
    public override void Open()
    {
        m_pOwner.ChangeState(BaseMediator.eBaseMediatorState.Open);
    }

    public override void Close()
    {
        m_pOwner.ChangeState(BaseMediator.eBaseMediatorState.Close);
    }
}
