/*
 * Loads a scene prefab by path through LoadHelper and uses the loaded asset as the object's
 * GameObject before running the base completion steps.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SceneObject : BaseObject {
    public SceneObject(string fileName) : base(fileName) {
        ObjectType = eObjectType.Scene;
    }

    public override void LoadObject() {
        string interim = string.Empty;
        LoadHelper.LoadObject(interim , m_path , ThreadPriority.Normal , LoadObjectCompleted , false , true);
    }

    protected override void LoadObjectCompleted(string interim, Object asset) {
        // A null asset casts to null, which InitObject then reports to the callback as a load that
        // produced nothing.
        m_pGameObject = (GameObject)asset;
        base.LoadObjectCompleted(interim, asset);
    }

    private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene , UnityEngine.SceneManagement.LoadSceneMode loadSceneMode) {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        LoadObjectCompleted(string.Empty , GameObject.Find(m_path));
    }
}
