/*
 * Runs the main play phase: while entered it forwards taps to the egg, and each frame it updates
 * the progress percentage, stops the camera near the end of the map and promotes the clear tier as
 * the egg passes goals. Enter and Exit pair the input subscription, and Dispose calls Exit.
 */
using DG.Tweening;
using UnityEngine;

public class CGamePlayingState : CGamePlayBaseState
{
    private CGameSceneMediator m_GameScreen;

    public CGamePlayingState()
    {
    }

    /// <summary>
    /// Looked up from the UI manager on first use and cached.
    /// </summary>
    private CGameSceneMediator gameScreen
    {
        get
        {
            if (m_GameScreen == null)
            {
                m_GameScreen = (CGameSceneMediator)Driver.Instance.uiManager.GetMediator("Panel_Game");
            }

            return m_GameScreen;
        }
    }

    public override void Dispose()
    {
        Exit();
    }

    public override void Enter(params object[] args)
    {
        CInput.OnMouseDown += OnMouseDown;
    }

    public override void Update()
    {
        Vector3 vEnd = Singleton<CMapManager>.Instance.GetEndPos();
        // Progress is 1 minus remaining distance over total distance, e.g. start 100 units from
        // the end and egg 25 away gives 0.75.
        Singleton<CStageManager>.Instance.fPecent =
            1 - Vector3.Distance(Singleton<CGamePlayController>.Instance.egg.Position, vEnd) / Vector3.Distance(Singleton<CStageManager>.Instance.curStage.vStartPos, vEnd);

        // Once the end is within 7 units ahead of the camera's x, the camera is stopped.
        if ((vEnd.x - Singleton<CGamePlayController>.Instance.camera.transform.position.x) <= 7f)
        {
            Singleton<CGamePlayController>.Instance.camera.Stop();
        }

        gameScreen.SetPercent(Singleton<CStageManager>.Instance.fPecent);

        CheckStageType();
    }

    public override void Exit()
    {
        CInput.OnMouseDown -= OnMouseDown;
    }

    void OnMouseDown(GameObject go, Vector3 mousePos)
    {
        Singleton<CGamePlayController>.Instance.egg.OnHasMouseDown(mousePos);
    }

    /// <summary>
    /// Requires both the Easy and Medium goals to be registered. Passing 0.2 units beyond a goal
    /// raises the tier, and the early returns keep the UI from being updated again for the same
    /// tier.
    /// </summary>
    void CheckStageType()
    {
        if (Singleton<CGamePlayController>.Instance.egg.Position.x > Singleton<CMapManager>.Instance.GetGoal(eStageClearType.Medium).Position.x + 0.2f)
        {
            if (Singleton<CStageManager>.Instance.curStageType == eStageClearType.Hard) return;
            Singleton<CStageManager>.Instance.curStageType = eStageClearType.Hard;
            gameScreen.SetStageClearType(Singleton<CStageManager>.Instance.curStageType);
        }
        else if (Singleton<CGamePlayController>.Instance.egg.Position.x > Singleton<CMapManager>.Instance.GetGoal(eStageClearType.Easy).Position.x + 0.2f)
        {
            if (Singleton<CStageManager>.Instance.curStageType == eStageClearType.Medium) return;
            Singleton<CStageManager>.Instance.curStageType = eStageClearType.Medium;
            gameScreen.SetStageClearType(Singleton<CStageManager>.Instance.curStageType);
        }
    }

    void ChangeStageType(eStageClearType type)
    {
        
    }
}
