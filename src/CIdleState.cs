/*
 * Idle state whose Dispose, Enter, Update and Exit do nothing, so entering Idle changes no
 * behaviour.
 */
using UnityEngine;

public class CIdleState : CCharacterState
{
    public CIdleState(CCharacter owner):base(owner)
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
