/*
 * Waits for the first tap of a run. Entering starts the tutorial, registers the stage challenge,
 * refreshes its display and loads the dynamic map; the tap launches the egg and switches to
 * Playing.
 */
using System.Timers;
using UnityEngine;

/// <summary>
/// 游戏开始状态
/// </summary>
public class CGameBeginState : CGamePlayBaseState
{
    public CGameBeginState()
    {
    }

    public override void Dispose()
    {
        CInput.OnMouseDown -= OnMouseDown;
    }

    public override void Enter(params object[] args)
    {
        Singleton<CTutorialManager>.Instance.Begin();
        // The handler is added here and removed on Exit or Dispose, so re-entering never leaves it
        // registered twice.
        CInput.OnMouseDown += OnMouseDown;
        Singleton<CStageManager>.Instance.ChallengeThisStage();
        ((CGameSceneMediator)(Driver.Instance.uiManager.GetMediator("Panel_Game"))).RefreshChallenge();
        Singleton<CMapManager>.Instance.LoadDynamic();
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
        CInput.OnMouseDown -= OnMouseDown;
        ((CGameSceneMediator)(Driver.Instance.uiManager.GetMediator("Panel_Game"))).HideBallon();
    }

    void OnMouseDown(GameObject go, Vector3 mousePos)
    {
        // BeginPlay runs before the switch to Playing, whose call to Exit unsubscribes this
        // handler.
        Singleton<CGamePlayController>.Instance.egg.BeginPlay();
        Singleton<CGamePlayController>.Instance.ChangeStatus(eGameState.Playing);
        ((CGameSceneMediator)(Driver.Instance.uiManager.GetMediator("Panel_Game"))).ToogleTabToStart(false);
    }
}
