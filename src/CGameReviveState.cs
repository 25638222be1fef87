/*
 * Waiting phase after a revive: it shows the tap-to-start prompt, toggles map fading every
 * egg.duration seconds, and on the first tap resumes the egg, switches to the Playing state and
 * hides the prompt.
 */
using UnityEngine;

public class CGameReviveState : CGamePlayBaseState
{
    private float _fStartTime;

    public CGameReviveState()
    {
    }

    public override void Dispose()
    {
        CInput.OnMouseDown -= OnMouseDown;
    }

    public override void Enter(params object[] args)
    {
        _fStartTime = Time.time;
        CInput.OnMouseDown += OnMouseDown;
        CGameSceneMediator med = (CGameSceneMediator)Driver.Instance.uiManager.GetMediator("Panel_Game");
        med.ToogleTabToStart(true);
    }

    public override void Update()
    {
        if (Time.time - _fStartTime >= Singleton<CGamePlayController>.Instance.egg.duration)
        {
            Singleton<CMapManager>.Instance.ToogleFade();
            // Restarting the timer makes the toggle periodic rather than a single toggle.
            _fStartTime = Time.time;
        }
    }

    public override void Exit()
    {
        CInput.OnMouseDown -= OnMouseDown;
    }

    void OnMouseDown(GameObject mc, Vector3 pos)
    {
        Singleton<CGamePlayController>.Instance.egg.BeginPlayRivive();
        Singleton<CGamePlayController>.Instance.ChangeStatus(eGameState.Playing);

        CGameSceneMediator med = (CGameSceneMediator)Driver.Instance.uiManager.GetMediator("Panel_Game");
        med.ToogleTabToStart(false);
    }
}
