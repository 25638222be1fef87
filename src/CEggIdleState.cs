/*
 * Every override is empty; entering this state leaves the egg unmoved by motion updates.
 */
using UnityEngine;

public class CEggIdleState : CEggState
{
    public CEggIdleState(CEgg owner)
        : base(owner)
    {
    }

    public override void Dispose()
    {
    }

    public override void Enter(params object[] args)
    {
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
    }
}
