/*
 * Init registers the scene, data-map and dynamic-element implementations with their wrappers. It
 * then initializes the remaining singletons in a fixed order, loading player data right after its
 * Init. ChangeState records the new state, closes all windows on a real change, and runs that
 * state's handler. Only LOADING does work: it clears the world and opens the loading UI. Dispose
 * tears down the windows, then the world, then the dynamic resources.
 */
using UnityEngine;

public class CGameManager : Singleton<CGameManager> {

    eGameSceneState m_eGameState;    

    public eGameSceneState gameState { get { return m_eGameState; } }

    public void Init()
    {
        CInput.Instance.Init();

        SceneWrapper.Instance.SetSceneManager(new CSceneManager());
        DataMapManager.Instance.SetDataMapLoader(new CGameDataMapLoader());
        CDynamicElementManager.Instance.SetDynamicElementManager(new CGameDynamicElementManager());

        CFontManager.Instance.Init();
        CInternetChecker.Instance.Init();
        CPlayerData.Instance.Init();
        CPlayerData.Instance.LoadData();
        CSoundManager.Instance.Init();
        CFirebaseAnalytics.Instance.Init();
        CEffectManager.Instance.Init();
        CFirebaseAnalytics.Instance.Analytics(FireBaseID.SP);
    }

    public void Update()
    {
        CInternetChecker.Instance.Update();
    }

    public void FixedUpdate()
    {

    }

    public void Dispose()
    {
        CWindowManager.Instance.Dispose();
        CWorld.Instance.Dispose();
        CDynamicElementManager.Instance.ReleaseResources();
    }

    public void OnInitSceneCompleted()
    {
        // The world is initialized only here, after scene initialization completes, not in Init.
        CWorld.Instance.Init();
    }

    public void ChangeState(eGameSceneState state)
    {
        // Re-entering the same state keeps windows open but still re-runs its handler, so LOADING
        // clears the world again.
        if (m_eGameState != state)
        {
            Driver.Instance.uiManager.CloseAllWnd();
        }

        m_eGameState = state;
        switch (gameState)
        {
            case eGameSceneState.LOADING:
                CWorld.Instance.Clear();
                LoadingState();
                break;
            case eGameSceneState.FloorScene:
                FloorSceneState();
                break;
            case eGameSceneState.GameScene:
                GameSceneState();
                break;
        }
    }

    private void LoadingState()
    {
        Singleton<LoadingUI>.Instance.Open();
    }

    private void FloorSceneState()
    {
 
    }

    private void GameSceneState()
    {
       
    }

}
