/*
 * Base of a character's states (CFSMMotion): subclasses implement every lifecycle step; the base
 * class only keeps the owning character, passed in at construction.
 */
using UnityEngine;

public abstract class CCharacterState : System.IDisposable
{
    protected CCharacter m_Owner;
    public abstract void Dispose();
    public abstract void Enter(params object[] args);
    public abstract void Update();
    public abstract void Exit();
    public CCharacterState(CCharacter owner)
    {
        m_Owner = owner;
    }
}
