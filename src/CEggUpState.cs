/*
 * Every override is empty; in this state the egg's motion updates do nothing and it stays put.
 */
using UnityEngine;

/// <summary>
/// 反弹状态
/// </summary>
public class CEggUpState : CEggState
{
    public CEggUpState(CEgg owner)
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
