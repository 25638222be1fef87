/*
 * Declares the lifecycle every tutorial step implements, and keeps the manager passed at
 * construction for subclasses to use.
 */
using System;

public abstract class CTutorialState : IDisposable
{
    protected CTutorialManager m_Owner = null;

    public CTutorialState(CTutorialManager owner)
    {
        this.m_Owner = owner;
    }

    public abstract void Dispose();
    public abstract void Enter(params object[] args);
    public abstract void Update();
    public abstract void Exit();
}
