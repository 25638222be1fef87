using DG.Tweening;
using UnityEngine;

public class CGamePlayingState : CGamePlayBaseState
{
    private CGameSceneMediator m_HomeScreen;

    public CGamePlayingState()
    {
    }

    private CGameSceneMediator homeScreen
    {
        get
        {
            if (m_HomeScreen == null)
            {
                m_HomeScreen = (CGameSceneMediator)Driver.Instance.uiManager.GetMediator("Panel_Game");
            }

            return m_HomeScreen;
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
        Singleton<CStageManager>.Instance.fPecent =
            1 - Vector3.Distance(Singleton<CGamePlayController>.Instance.egg.Position, vEnd) / Vector3.Distance(Singleton<CStageManager>.Instance.curStage.vStartPos, vEnd);

        if ((vEnd.x - Singleton<CGamePlayController>.Instance.camera.transform.position.x) <= 7f)
        {
            Singleton<CGamePlayController>.Instance.camera.Stop();
        }

        homeScreen.SetPercent(Singleton<CStageManager>.Instance.fPecent);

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

    void CheckStageType()
    {
        if (Singleton<CGamePlayController>.Instance.egg.Position.x > Singleton<CMapManager>.Instance.GetGoal(eStageClearType.Medium).Position.x + 0.2f)
        {
            if (Singleton<CStageManager>.Instance.curStageType == eStageClearType.Hard) return;
            Singleton<CStageManager>.Instance.curStageType = eStageClearType.Hard;
            homeScreen.SetStageClearType(Singleton<CStageManager>.Instance.curStageType);
        }
        else if (Singleton<CGamePlayController>.Instance.egg.Position.x > Singleton<CMapManager>.Instance.GetGoal(eStageClearType.Easy).Position.x + 0.2f)
        {
            if (Singleton<CStageManager>.Instance.curStageType == eStageClearType.Medium) return;
            Singleton<CStageManager>.Instance.curStageType = eStageClearType.Medium;
            homeScreen.SetStageClearType(Singleton<CStageManager>.Instance.curStageType);
        }
    }

    void ChangeStageType(eStageClearType type)
    {
        
    }
}
