/*
 * Runs the loading sequence for the game scene. The constructor switches the game state to LOADING
 * and creates the four panels. The loading hooks then load map data, the tutorial, panel UI and
 * the selected music. On completion the state switches to GameScene, the game panel opens and play
 * begins. Update drives the play controller and tutorial every frame, and Dispose tears all of it
 * down.
 */
using UnityEngine;

public class CGameSceneLoading : BaseSceneLoading
{
    private CGameSceneMediator m_GameMediator;
    private CGameOverMediator m_GameOverMediator;
    private CGameClearMediator m_GameClearMediator;
    private CLuckyChanceMediator m_LuckyChanceMediator;

    public CGameSceneLoading()
    {
        Singleton<CGameManager>.Instance.ChangeState(eGameSceneState.LOADING);

        m_GameMediator = new CGameSceneMediator();
        m_GameOverMediator = new CGameOverMediator();
        m_GameClearMediator = new CGameClearMediator();
        m_LuckyChanceMediator = new CLuckyChanceMediator();
    }

    protected override void OtherDataLoadings()
    {
        base.OtherDataLoadings();
        Singleton<DataMapManager>.Instance.LoadFileOfMap();
        Singleton<CTutorialManager>.Instance.Init(
            Singleton<CStageManager>.Instance.curStage.iTutorialID
        );
    }

    protected override void OtherLoadings()
    {
        base.OtherLoadings();
        m_GameMediator.PreloadUI();
        m_GameOverMediator.PreloadUI();
        m_GameClearMediator.PreloadUI();
        m_LuckyChanceMediator.PreloadUI();
        
        // Looks up the player's selected track in the music name table and loads it into
        // CSoundManager's clip pool ahead of time, so later playback finds it cached.
        Singleton<CSoundManager>.Instance.Preload(Constants.MUSIC_NAME_SOUND[
            Singleton<CPlayerData>.Instance.gameData.musicData.iMusicSlected
        ]);

        Singleton<CGamePlayController>.Instance.InitGamePlay();
    }

    protected override void LoadSceneCompleted()
    {
        base.LoadSceneCompleted();
        Singleton<CGameManager>.Instance.ChangeState(eGameSceneState.GameScene);
        m_GameMediator.Open();
        Singleton<CGamePlayController>.Instance.BeginBattle();
    }

    protected override void Update()
    {
        base.Update();
        
        Singleton<CGamePlayController>.Instance.Update();
        Singleton<CTutorialManager>.Instance.Update();

        // A tap shows the touch effect only while the controller reports that it is not playing.
        if (Singleton<CGamePlayController>.Instance != null 
            && Input.GetMouseButtonDown(0)
            && Singleton<CGamePlayController>.Instance.IsNotPlaying())
        {
            if (Camera.main == null)
            {
                return;
            }

            Vector3 mousePos = Input.mousePosition;
            mousePos.z = 0;
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            // Subtracting the camera's x and y makes the effect position relative to the camera:
            // with the camera at (5, 2), a tap at world (6, 3) places it at (1, 1).
            worldPos.x -= Camera.main.transform.position.x;
            worldPos.y -= Camera.main.transform.position.y;
            worldPos.z = 0;

            Singleton<CEffectManager>.Instance.Create("FX_04", worldPos, 0.5f);
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        m_GameMediator.DestroyAll();
        m_GameMediator = null;

        m_GameOverMediator.DestroyAll();
        m_GameOverMediator = null;

        m_GameClearMediator.DestroyAll();
        m_GameClearMediator = null;

        m_LuckyChanceMediator.DestroyAll();
        m_LuckyChanceMediator = null;

        Singleton<CGamePlayController>.Instance.ExitBattle();
        Singleton<CTutorialManager>.Instance.Dispose();
    }
}
