/*
 * Subclasses implement every lifecycle step; the base class only keeps a reference to the owning
 * egg, passed in at construction.
 */
using UnityEngine;

public abstract class CEggState : System.IDisposable
{
    protected CEgg m_Owner;
    public abstract void Dispose();
    public abstract void Enter(params object [] args);
    public abstract void Update();
    public abstract void Exit();
    public CEggState(CEgg owner)
    { 
        m_Owner = owner;
    }
}
