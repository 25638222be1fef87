/*
 * Stops scaled time while paused and restores it on Exit or Dispose, so tearing down mid-pause
 * also resumes time.
 */
using UnityEngine;

public class CGamePauseState : CGamePlayBaseState
{
    public CGamePauseState()
    {
    }

    public override void Dispose()
    {
        Time.timeScale = 1;
    }

    public override void Enter(params object[] args)
    {
        Time.timeScale = 0;
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
        Time.timeScale = 1;
    }
}
