/*
 * Finite state machine for the egg's motion, with one state object per eBallState, all built for
 * the same egg. Update forwards each tick to the current state. The egg switches states through
 * ChangeState, and the states call back into the egg; a finished jump, for example, calls Down and
 * then OnFinishedJump.
 */
using System.Collections.Generic;
using UnityEngine;

public class CEggFSMMotion
{
    eBallState m_eCurSate;

    eBallState m_ePreSate;

    protected Dictionary<eBallState, CEggState> m_theFSM;

    public CEggFSMMotion(CEgg owner)
    {
        m_theFSM = new Dictionary<eBallState, CEggState>();
        RegisterState(owner);
    }

    private void RegisterState(CEgg owner)
    {
        m_theFSM[eBallState.Idle] = new CEggIdleState(owner);
        m_theFSM[eBallState.Jump] = new CEggJumpState(owner);
        m_theFSM[eBallState.JumpDefault] = new CEggJumpDefaultState(owner);
        m_theFSM[eBallState.Down] = new CEggDownState(owner);
        m_theFSM[eBallState.Up] = new CEggUpState(owner);
        m_theFSM[eBallState.Die] = new CEggDieState(owner);
        m_theFSM[eBallState.FallDown] = new CEggFallDownState(owner);
    }

    /// <summary>
    /// After Dispose the table is empty and the state is None, so Update and Enter do nothing.
    /// </summary>
    public virtual void Dispose()
    {
        m_eCurSate = eBallState.None;
        foreach (KeyValuePair<eBallState, CEggState> kvPair in m_theFSM)
        {
            kvPair.Value.Dispose();
        }
        m_theFSM.Clear();
    }

    public virtual void Update()
    {
        if (m_eCurSate != eBallState.None &&
            m_theFSM.ContainsKey(m_eCurSate))
        {
            m_theFSM[m_eCurSate].Update();
        }
    }

    /// <summary>
    /// Exit and the previous-state record happen only on a real change, but Enter always runs.
    /// Changing to the current state therefore restarts it, which lets a second Jump restart the
    /// arc.
    /// </summary>
    public virtual void ChangeState(eBallState newState, params object[] args)
    {
        if (m_eCurSate != newState)
        {
            if (m_eCurSate != eBallState.None)
            {
                m_theFSM[m_eCurSate].Exit();
            }
            m_ePreSate = m_eCurSate;
            m_eCurSate = newState;
        }
        if (m_theFSM.ContainsKey(m_eCurSate))
        {
            m_theFSM[m_eCurSate].Enter(args);
        }
    }

    public virtual eBallState GetCurState()
    {
        return m_eCurSate;
    }

    public virtual eBallState GetPreState()
    {
        return m_ePreSate;
    }

    public virtual void ResetPreState()
    {
        m_ePreSate = m_eCurSate;
    }
}
