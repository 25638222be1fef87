/*
 * Contract for game states: Enter with optional arguments, a per-tick Update, Exit and Dispose.
 */
using System;

public abstract class CGamePlayBaseState : IDisposable
{
    public abstract void Dispose();

    public abstract void Enter(params object[] args);

    public abstract void Update();

    public abstract void Exit();
}
