/*
 * Runs the startup sequence as a state machine. Constructing the controller starts LoadFileLocal,
 * and each step's completion calls ChangeState for the next step. Local loading goes on to server
 * files only when Driver's bUseServerStorage is set, and otherwise goes straight to LoadData.
 * LoadData caches sounds and completes synchronously, and the final state asks SceneWrapper for
 * the next scene and initialises ads.
 */
using CSV;
using UnityEngine;

public class InitSceneController : SceneController {
	private ClientInitLoading m_ClientInitLoading;
	private CopyInternalToExternal m_CopyFile;
	private UpdateFileToExternal m_UpdateFile;
	private CServerFileManager m_ServerFileManager;

	private InitSceneState m_InitSceneState;

	public enum InitSceneState {
		None = 0,
		LoadFileLocal,
		LoadFileFromServer,
		LoadData,
		InitSceneFinished,
	}

	public InitSceneController() {
		m_ClientInitLoading = new ClientInitLoading();
		m_CopyFile = new CopyInternalToExternal();
		m_UpdateFile = new UpdateFileToExternal();
		m_ServerFileManager = new CServerFileManager();
		
		// Listeners are added here because SceneWrapper.EnterInitScene creates this controller
		// through SceneFactory without calling Init.
		AddListeners();

		ChangeState(InitSceneState.LoadFileLocal);
	}

	public override void Dispose() {
		base.Dispose();

		m_ClientInitLoading.Dispose();
		m_CopyFile.Dispose();
		m_UpdateFile.Dispose();
		m_ServerFileManager.Dispose();
		m_CopyFile = null;
		m_UpdateFile = null;
		m_ClientInitLoading = null;
	}

	private void OnLoadFileLocalComplete() {
		// Unsubscribing first stops a repeated completion event from advancing the state a second
		// time.
		m_ClientInitLoading.OnLoadComplete -= OnLoadFileLocalComplete;
		// The next step waits 0.3 seconds through Driver, and internet checking only begins at
		// this point.
		Driver.Instance.DoDelayAction(0.3f , () => {
			Singleton<CInternetChecker>.Instance.bBeginCheck = true;

			if (Driver.Instance.bUseServerStorage) {
				ChangeState(InitSceneState.LoadFileFromServer);
			}
			else {
				ChangeState(InitSceneState.LoadData);
			}
		});
	}

	private void OnLoadFileFromServerComplete() {
		m_ServerFileManager.OnLoadDone -= OnLoadFileFromServerComplete;
		ChangeState(InitSceneState.LoadData);
	}

	private void OnLoadDataComplete() {
		ChangeState(InitSceneState.InitSceneFinished);
	}

    private void LoadFileLocal() {
            // Subscribed before StartLoading so the completion is caught even if it fires during
            // the work between StartLoading and EndLoading.
            m_ClientInitLoading.OnLoadComplete += OnLoadFileLocalComplete;
            m_ClientInitLoading.StartLoading();

            Singleton<DataMapManager>.Instance.LoadFile();
            Singleton<CDynamicElementManager>.Instance.Init();
            Singleton<CWindowManager>.Instance.Preload();

            m_ClientInitLoading.EndLoading();
    }

	private void LoadFileFromServer()
	{
		m_ServerFileManager.OnLoadDone += OnLoadFileFromServerComplete;
		m_ServerFileManager.StartLoadFiles();
	}
    
    private void LoadData() 
    {
        Singleton<CSoundManager>.Instance.LoadAndCache();
        
        OnLoadDataComplete();
    }

	private void InitSceneFinished() {
		Singleton<SceneWrapper>.Instance.LoadNextSceneAfterInit();
		Singleton<CAdManager>.Instance.Init();
	}

    /// <summary>
    /// Every state change is logged. None has no case, so changing to it only records and logs the
    /// state.
    /// </summary>
    private void ChangeState(InitSceneState newState) {
        m_InitSceneState = newState;
        Debug.Log("State " + m_InitSceneState);
        switch (m_InitSceneState) {
            case InitSceneState.LoadFileLocal:
                LoadFileLocal();
                break;
            case InitSceneState.LoadFileFromServer:
                LoadFileFromServer();
                break;
            case InitSceneState.LoadData:
                LoadData();
                break;
            case InitSceneState.InitSceneFinished:
                InitSceneFinished();
                break;
        }
    }
}
