/*
 * Small state machine for a character. States are stored by enum, Update forwards to the current
 * state, and ChangeState runs Exit on the old state and Enter on the new one. Only Idle is
 * registered; an unregistered state is still recorded as current but gets no callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFSMMotion {

	protected Dictionary<eCharacterState , CCharacterState> m_theFSM;
	private eCharacterState m_eCurSate=eCharacterState.None;
    private eCharacterState m_ePreSate = eCharacterState.None;

    public CFSMMotion(CCharacter owner)
    {
		m_theFSM = new Dictionary<eCharacterState , CCharacterState> ();
        RegisterState(owner);
    }

    private void RegisterState(CCharacter owner)
    {
        m_theFSM[eCharacterState.Idle] = new CIdleState(owner);
    }

    /// <summary>
    /// 清除状态
    /// </summary>
    public virtual void Dispose()
    {
        // After Dispose the map is empty, so later ChangeState calls record the state without
        // entering anything.
        m_eCurSate = eCharacterState.None;
        foreach (var pair in m_theFSM)
        {
            pair.Value.Dispose();
        }
        m_theFSM.Clear();
    }

    /// <summary>
    /// 状态更新
    /// </summary>
    public virtual void Update()
    {
        if (m_eCurSate != eCharacterState.None && m_theFSM.ContainsKey(m_eCurSate))
        {
            m_theFSM[m_eCurSate].Update();
        }
    }

    /// <summary>
    /// 改变状态
    /// </summary>
	public virtual void ChangeState(eCharacterState newState, params object[] args)
    {
		// Asking for the state that is already current skips Exit and the previous-state update,
		// but still runs Enter again with the new arguments.
		if(m_eCurSate != newState)
        {
			if(m_eCurSate != eCharacterState.None && m_theFSM.ContainsKey(m_eCurSate))
            {
                m_theFSM[m_eCurSate].Exit();
            }
		    m_ePreSate = m_eCurSate;
            //进入新的状态机
			m_eCurSate = newState;
        }

        if(m_theFSM.ContainsKey(m_eCurSate))
        {
            m_theFSM[m_eCurSate].Enter(args);
        }
    }

	public virtual eCharacterState GetCurState()
	{
		return m_eCurSate;
	}

    public virtual eCharacterState GetPreState()
    {
        return m_ePreSate;
    }

    public virtual void ResetPreState() {
        m_ePreSate = m_eCurSate;
    }
}
