/*
 * Ground strip sized by the length given to Create, which stores that length before loading.
 */
using UnityEngine;

public class CGround:CGameObject
{
    const string PATH = "resources/prefab/environment/ground.x";

    public CGround():base(string.Empty)
    {
        m_path = PATH;
    }

    private float m_fSize;
    private Transform m_TransMid;
    private Transform m_TransFooter;
    public void Create(float size)
    {
        m_fSize = size;
        LoadObject();

    }

    protected override void LoadObjectCompleted(string interim, Object asset)
    {
        base.LoadObjectCompleted(interim, asset);
        m_TransMid = transform.Find("Midle");
        m_TransFooter = transform.Find("Footer");

        // A size of 3 gives the middle an x scale of 300 and puts the footer 3 units right.
        m_TransMid.localScale = new Vector3(m_fSize * 100, 1, 1);
        m_TransFooter.localPosition = Vector3.right * m_fSize;
    }
}
