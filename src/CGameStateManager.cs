/*
 * Runs the game-level state machine. GameStateSet builds one instance of each game state, and the
 * manager maps eGameState values to them. It starts at None, forwards Update to the current state,
 * and switches with Exit followed by Enter.
 */
using System.Collections.Generic;

public class GameStateSet
{
    public CGameBeginState beginState;
    public CGamePlayingState playingState;
    public CGameWinState winState;
    public CGameLoseState loseState;
    public CGamePauseState pauseState;
    public CGameReviveState reviveState;
    public GameStateSet()
    {
        beginState = new CGameBeginState();
        playingState = new CGamePlayingState();
        winState = new CGameWinState();
        loseState = new CGameLoseState();
        pauseState = new CGamePauseState();
        reviveState=new CGameReviveState();
    }
}

public class CGameStateManager
{
    eGameState m_eCurSate;

    GameStateSet m_GameStateSet;

    protected Dictionary<eGameState, CGamePlayBaseState> m_theFSM;

    public CGameStateManager()
    {
        m_GameStateSet = new GameStateSet();
        m_theFSM = new Dictionary<eGameState, CGamePlayBaseState>();
        m_theFSM[eGameState.Begin] = m_GameStateSet.beginState;
        m_theFSM[eGameState.Playing] = m_GameStateSet.playingState;
        m_theFSM[eGameState.Pause] = m_GameStateSet.pauseState;
        m_theFSM[eGameState.Win] = m_GameStateSet.winState;
        m_theFSM[eGameState.Lose] = m_GameStateSet.loseState;
        m_theFSM[eGameState.Revive] = m_GameStateSet.reviveState;

        m_eCurSate = eGameState.None;
    }

    public eGameState eState
    {
        get { return m_eCurSate; }
    }

    /// <summary>
    /// Disposes each state, which for pause also restores the time scale, then empties the table.
    /// </summary>
    public virtual void Dispose()
    {
        m_eCurSate = eGameState.None;
        foreach (KeyValuePair<eGameState, CGamePlayBaseState> kvPair in m_theFSM)
        {
            kvPair.Value.Dispose();
        }
        m_theFSM.Clear();
    }

    public virtual void Update()
    {
        if (m_eCurSate != eGameState.None &&
            m_theFSM.ContainsKey(m_eCurSate))
        {
            m_theFSM[m_eCurSate].Update();
        }
    }

    /// <summary>
    /// Unlike the egg's motion machine, this one exits and re-enters even when the state is
    /// unchanged, so Begin to Begin runs Exit and then Enter. Switching to None exits the current
    /// state and enters nothing.
    /// </summary>
    public virtual void ChangeState(eGameState newState, params object[] args)
    {
        if (m_eCurSate != eGameState.None)
        {
            m_theFSM[m_eCurSate].Exit();
        }
        m_eCurSate = newState;
        if (m_theFSM.ContainsKey(m_eCurSate))
        {
            m_theFSM[m_eCurSate].Enter(args);
        }
    }
}
