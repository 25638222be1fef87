/*
 * Owns one run of play. InitGamePlay builds the state manager, the egg and the map, and
 * BeginBattle adds the camera and enters Begin. Win, GameOver and Continue switch states in
 * response to egg events, and ExitBattle tears everything down. IsPlaying reads the state manager
 * and gates the egg's motion and input.
 */
using UnityEngine;

/// <summary>
/// 玩法控制器。
/// </summary>
public class CGamePlayController : Singleton<CGamePlayController>
{
    public const float BPM = 177f;

    CGameStateManager m_GameStateManager;

    CEgg m_Egg;

    public CEgg egg
    {
        get { return m_Egg; }
    }

    public CCameraManager camera
    {
        get;
        protected set;
    }

    public void InitGamePlay()
    {
        m_GameStateManager = new CGameStateManager();
        CreateEgg();
        Singleton<CMapManager>.Instance.Init();
        Singleton<CMapManager>.Instance.LoadStage();
        Driver.Instance.auto = false;
        CFuni.m_eLastStatus = CFuni.eFadeStatus.FadeOut;
        Singleton<CStageManager>.Instance.Replay();
    }

    public bool IsPlaying()
    {
        if (m_GameStateManager == null)
        {
            return false;
        }
        return m_GameStateManager.eState == eGameState.Playing;
    }

    /// <summary>
    /// False with no state manager and in Begin, Playing, Pause and Revive, so it is not the
    /// opposite of IsPlaying.
    /// </summary>
    public bool IsNotPlaying()
    {
        if (m_GameStateManager == null)
        {
            return false;
        }
        return m_GameStateManager.eState == eGameState.Win ||
            m_GameStateManager.eState == eGameState.Lose;
    }

    public void Update()
    {
        if (m_GameStateManager != null)
        {
            m_GameStateManager.Update();
        }
    }

    public void Win()
    {
        ChangeStatus(eGameState.Win);
        // camera is assigned only in BeginBattle, so BeginBattle must run before Win, GameOver or
        // ExitBattle.
        Singleton<CGamePlayController>.Instance.camera.Stop();
    }

    public void GameOver()
    {
        ChangeStatus(eGameState.Lose);
        Singleton<CGamePlayController>.Instance.camera.Stop();
        Debug.Log("Game over");
    }

    public void BeginBattle()
    {
        // Each call adds another camera component to the main camera.
        camera = Camera.main.gameObject.AddComponent<CCameraManager>();
        camera.SetPos(Singleton<CStageManager>.Instance.curStage.vCameraPos);
        ChangeStatus(eGameState.Begin);
    }

    public void Continue()
    {
        m_Egg.Revive();
        ChangeStatus(eGameState.Revive);
    }

    public void ExitBattle()
    {
        camera.Stop();
        Singleton<CMapManager>.Instance.ClearAll();
        if (m_Egg != null)
        {
            m_Egg.DestroyObject(eObjectDestroyType.UnloadAll);
        }
        if (m_GameStateManager != null)
        {
            m_GameStateManager.Dispose();
            // Nulling makes IsPlaying return false and ChangeStatus do nothing afterwards.
            m_GameStateManager = null;
        }
    }

    public void ChangeStatus(eGameState state)
    {
        if (m_GameStateManager != null)
        {
            m_GameStateManager.ChangeState(state);
        }
    }

    void CreateEgg()
    {
        m_Egg = new CEgg();
        // The egg starts 0.45 above the stage's start position.
        m_Egg.SetTranform(Singleton<CStageManager>.Instance.curStage.vStartPos + Vector3.up * 0.45f, Quaternion.identity);
        m_Egg.LoadObject();
    }
}
