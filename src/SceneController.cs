/*
 * Per-scene controller. Init looks up the scene's map row by ID, builds a SceneObject for that
 * row's path and starts loading it, with LoadSceneCompleted as the callback. Dispose destroys the
 * scene object with a full unload.
 */
using UnityEngine;
using CSV;
using SceneFrameWork;

public class SceneController : BaseSceneController {
    protected CSVMap m_Mapdata;
    protected SceneObject m_pSceneObj;

    public SceneController() {

    }

    public override void Init(uint sceneID) {
        base.Init(sceneID);
        // Reuse runs before the new SceneObject is built. The base version only drops the previous
        // reference and does not destroy it.
        Reuse();

        m_Mapdata = CSVData<CSVMap>.dataMap[sceneID];

        m_pSceneObj = new SceneObject(URLConstants.GetScenePath(m_Mapdata.sPath));
        m_pSceneObj.CallBack = LoadSceneCompleted;
        m_pSceneObj.LoadObject();
    }

    public override void Dispose() {
        base.Dispose();
        if (m_pSceneObj != null) {
            m_pSceneObj.DestroyObject(eObjectDestroyType.UnloadAll);
            m_pSceneObj = null;
        }
    }

    public GameObject GetSceneObj() {
        if (m_pSceneObj == null)
        {
            return null;
        }
        return m_pSceneObj.GameObject;
    }

    protected virtual void Reuse() {
        m_pSceneObj = null;
    }

    protected virtual void LoadSceneCompleted(GameObject o , params object[] args) {
        DynamicShader.ReplaceUnSupportShader(o);
        DynamicShader.ReplaceUnSupportShaderSkybox();
    }

    protected virtual void Update() {

    }
}
