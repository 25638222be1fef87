/*
 * Egg-break effect. Once loaded it stays hidden under the egg; Play shows it and throws each
 * rigidbody piece outward. Loading must finish before Play, since the piece list is filled on
 * load.
 */
using UnityEngine;

public class CEggBroken:CGameObject
{
    const string PATH = "resources/prefab/fx_eggbroken.x";

    public CEggBroken() : base(string.Empty)
    {
        m_path = PATH;
		// Sets global 2D gravity for the whole scene, not just for these pieces.
		Physics2D.gravity= new Vector3(0f,-39.24f,0);
    }

    private float m_fSize;
    private Transform m_TransMid;
    private Transform m_TransFooter;
    private Rigidbody2D[] rigids;
    public void Create(float size)
    {
        m_fSize = size;
        LoadObject();

    }

    protected override void LoadObjectCompleted(string interim, Object asset)
    {
        base.LoadObjectCompleted(interim, asset);
        rigids=transform.GetComponentsInChildren<Rigidbody2D>();
        SetActive(false);
        // Passing false keeps the prefab's local offsets relative to the egg.
        transform.SetParent(Singleton<CGamePlayController>.Instance.egg.transform, false);
        

    }

    public void Play()
    {
        SetActive(true);

        foreach (Rigidbody2D rigid in rigids)
        {
            rigid.simulated=true;
            // The direction leans by local x: a piece at x 0 goes straight up, while one at x 0.5
            // starts along (1.5, 1), which normalises to about (0.83, 0.55).
            Vector3 v = new Vector3(rigid.transform.localPosition.x*3f, 1f, 0f);
            v.Normalize();
            rigid.AddForce(v*UnityEngine.Random.Range(600f,700f));
        }
    }

}
