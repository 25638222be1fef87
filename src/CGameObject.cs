/*
 * Base for scene objects loaded from a resource path. SetPath and SetTranform must be called
 * before LoadObject, which requests the asset asynchronously; the completion callback instantiates
 * it and then passes control to the base class even when the asset was not found.
 */
using UnityEngine;

public class CGameObject : BaseObject
{
    public CGameObject(string sPath) :base (sPath)
    {
    }

    public virtual void SetTranform(Vector3 vPos,Quaternion qRotation )
    {
        // Only stored here; the position and rotation are held in base-class fields.
        BornPosition = vPos;
        BornRotation = qRotation;
    }

    public virtual void SetPath(string sPath)
    {
        m_path = sPath;
    }
    
    public override void LoadObject()
    {
        base.LoadObject();
        LoadHelper.LoadObject(m_path, m_path, ThreadPriority.Normal, LoadObjectCompleted, false, true);
    }

    protected override void LoadObjectCompleted(string interim, Object asset)
    {
        // A missing asset is logged but the base completion still runs, leaving m_pGameObject
        // unset.
        if (asset == null)
        {
            Debug.LogError("Not found " + interim);
        }
        else
        {
            m_pGameObject = Object.Instantiate(asset) as GameObject;
        }
        base.LoadObjectCompleted(interim, asset);
    }

    public override void DestroyObject(eObjectDestroyType type)
    {
        base.DestroyObject(type);
    }
}
