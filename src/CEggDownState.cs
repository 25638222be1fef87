/*
 * Every override is empty, so while the egg is in this state its motion updates leave it where it
 * is.
 */
using UnityEngine;

/// <summary>
/// 掉落状态
/// </summary>
public class CEggDownState : CEggState
{
    public CEggDownState(CEgg owner)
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
