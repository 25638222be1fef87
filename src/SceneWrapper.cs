/// <summary>
/// Singleton front for scene switching. EnterInitScene goes straight to SceneFactory, while
/// LoadScene and LoadNextSceneAfterInit are forwarded to the ISceneManager given through
/// SetSceneManager, which must be set first. The current scene's name is the name of its loaded
/// GameObject, or empty while there is none.
/// </summary>
public class SceneWrapper : Singleton<SceneWrapper> {
    private ISceneManager m_ISceneManager;

    public void EnterInitScene() {
        SceneFrameWork.SceneFactory.Create<InitSceneController>();
    }

    public void LoadScene(eSceneType type) {
        m_ISceneManager.LoadScene(type);
    }

	public void LoadNextSceneAfterInit() {
		m_ISceneManager.LoadNextSceneAfterInit();
	}

    public void SetSceneManager(ISceneManager sceneManager) {
        m_ISceneManager = sceneManager;
    }

    public SceneController GetCurrentScene() {
        return SceneFrameWork.SceneFactory.GetCurrentScene();
    }

    public string GetCurrentSceneName() {
        UnityEngine.GameObject sceneObj = GetCurrentScene().GetSceneObj();
        return sceneObj == null ? string.Empty : sceneObj.name;
    }
}
