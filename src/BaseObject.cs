/*
 * Base for objects loaded from an asset. A subclass's LoadObject starts the load, and on
 * completion it sets m_pGameObject and calls LoadObjectCompleted. That applies the stored birth
 * position, rotation, name and layer, replaces shaders, registers named objects with CWorld and
 * fires the callback. Settings written before the load finishes wait in fields and are applied
 * then, while the setters also push them to the live transform once it exists. DestroyObject ends
 * the lifecycle and clears the references.
 */
using UnityEngine;
using Globals;

public abstract class BaseObject {
    protected GameObject m_pGameObject;
    protected Texture2D m_pTexture2D;

    protected bool m_bCreateObjCompleted = false;

    protected Vector3 m_BornPosition = Vector3.zero;
    protected Quaternion m_BornRotation = Quaternion.identity;

    protected Transform m_pTranform = null;
    protected int m_nLayer = 0;

    protected object[] m_args = null;
    protected string m_path;
    protected string m_sName;

    protected LoadedCallback m_pCallback;
    protected bool m_bMemoryFactory = false;

    protected eObjectType m_ObjectType = eObjectType.None;

    protected bool m_bShow = true;

    protected bool m_bDeleted = false;

    protected bool m_formMemory = false;

    public BaseObject(string path) {
        m_path = path;
        m_sName = string.Empty;
    }

    public GameObject GameObject => m_pGameObject;

    public Transform transform => m_pTranform;

    public Texture2D Texture2D => m_pTexture2D;

    public string Path => m_path;

    public bool FormMemory => m_formMemory;

    /// <summary>
    /// Setting this before the load only records the value, and InitObject copies it to the
    /// transform later.
    /// </summary>
    public Vector3 BornPosition {
        get { return m_BornPosition; }
        set {
            m_BornPosition = value;
            if (m_pTranform != null) {
                this.m_pTranform.position = value;
            }
        }
    }

    public Quaternion BornRotation {
        set {
            m_BornRotation = value;
            if (m_pTranform != null) {
                this.m_pTranform.rotation = value;
            }
        }
    }

    /// <summary>
    /// Unlike BornPosition, this reads and writes the transform directly, so it needs a completed
    /// load; ChangePos depends on it.
    /// </summary>
    public Vector3 Position {
        get { return this.m_pTranform.position; }
        set { this.m_pTranform.position = value; }
    }

    public int Layer {
        get { return this.m_nLayer; }
        set { this.m_nLayer = value; }
    }

    public string Name {
        get { return this.m_sName; }
        set {
            this.m_sName = value;
            if (this.m_pGameObject != null) {
                this.m_pGameObject.name = this.m_sName;
            }
        }
    }

    public object[] Args {
        set { this.m_args = value; }
    }

    public bool IsMemoryFactory {
        set { m_bMemoryFactory = value; }
    }

    public eObjectType ObjectType {
        set { m_ObjectType = value; }
    }

    public bool IsLoadCompleted => this.m_bCreateObjCompleted;

    public LoadedCallback CallBack {
        set { m_pCallback = value; }
    }

    /// <summary>
    /// False before the load, and also while the object or any of its parents is inactive.
    /// </summary>
    public bool m_bActive => m_pGameObject == null ? false : this.m_pGameObject.activeInHierarchy;

    void Release() {
        m_pGameObject = null;
        m_args = null;
        m_path = string.Empty;
        m_sName = string.Empty;
        m_pTexture2D = null;
    }

    /// <summary>
    /// InitObject must run first so that the transform and name exist before shader replacement and
    /// world registration. An object hidden by SetActive(false) before loading finished is
    /// deactivated here. A load that produced no object stops after InitObject.
    /// </summary>
    protected virtual void LoadObjectCompleted(string interim, Object asset) {
        InitObject();
        if (m_pGameObject == null) {
            return;
        }

        DynamicShader.ReplaceUnSupportShader(m_pGameObject);

        if (!string.IsNullOrEmpty(m_sName)) {
            Singleton<CWorld>.Instance.EnterWorld(m_sName, this);
        }

        if (!m_bShow) {
            GameObject.SetActive(false);
        }
    }

    private void InitObject() {
        // A load that produced nothing still notifies the callback, with a null object, and skips
        // the remaining setup.
        if (m_pGameObject == null) {
            if (m_pCallback != null)
                m_pCallback(null, false);
            return;
        }

        m_pTranform = m_pGameObject.transform;
        m_pTranform.position = m_BornPosition;
        m_pTranform.rotation = m_BornRotation;
        m_pTranform.localScale = Vector3.one;

        if (m_sName != string.Empty) {
            m_pGameObject.name = m_sName;
        }

        if (m_nLayer != 0) //0 号是默认层
        {
            Utility.SetObjectAlllayer(m_pGameObject, m_nLayer);
        }

        // The callback receives the object and the array last set through Args, which may be null.
        if (m_pCallback != null) {
            m_pCallback.Invoke(m_pGameObject, m_args);
        }
    }

    public virtual void LoadObject() {

    }

    /// <summary>
    /// Memory leaves the GameObject alive, Normal destroys it, and UnloadAll also removes the
    /// cached asset for the path. In every case the object is marked deleted and its references,
    /// path and name are cleared, so Path reads empty afterward.
    /// </summary>
    public virtual void DestroyObject(eObjectDestroyType type) {
        switch (type) {
            case eObjectDestroyType.Memory:
                break;
            case eObjectDestroyType.Normal:
                GameObject.Destroy(m_pGameObject);
                break;
            case eObjectDestroyType.UnloadAll:
                GameObject.Destroy(m_pGameObject);
                LoadHelper.RemoveObject(m_path, true);
                break;
        }

        m_bDeleted = true;
        Release();
    }

    public virtual void SetActive(bool b) {
        if (m_pGameObject != null) {
            m_pGameObject.SetActive(b);
        }
        // Remembered so that a hide requested before the load completes is applied in
        // LoadObjectCompleted.
        m_bShow = b;
    }


    public virtual void ChangePos(Vector3 delta) {
        Position += delta;
    }

    public virtual void Refresh() {

    }
}
