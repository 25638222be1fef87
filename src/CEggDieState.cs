/*
 * Death state: the animator slows to speed 2, switches to action 2, and the broken-shell object
 * plays.
 */
using System;
using UnityEngine;

public class CEggDieState : CEggState
{
    public CEggDieState(CEgg owner)
        : base(owner)
    {
    }

    public override void Dispose()
    {
    }

    public override void Enter(params object[] args)
    {
        m_Owner.animator.speed = 2;
        m_Owner.animator.SetInteger("Action", 2);
        m_Owner.eggBroken.Play();
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
    }
}
