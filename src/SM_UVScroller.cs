/*
 * Each frame adds speedX and speedY times deltaTime to running totals. It sets those totals as the
 * main-texture offset of one material slot, so the texture scrolls speed units per second.
 * OnDestroy destroys every instanced material taken from Renderer.materials.
 */
using UnityEngine;

public class SM_UVScroller : MonoBehaviour {
	
	public float speedY = 0.5f;
	
	public int targetMaterialSlot;
	
	public float speedX = 0;


	private float timeWentX = 0;
	private float timeWentY = 0;
	private Material m_material;
	private Material[] m_materials;


	// Use this for initialization
	void Awake () {
		m_materials = GetComponent<Renderer>().materials;
		// targetMaterialSlot must index an existing slot on this renderer.
		m_material = m_materials[targetMaterialSlot];
	
	}

	void OnDestroy () {
		foreach (Material material in m_materials)
			Destroy(material);
	}
	
	// Update is called once per frame
	void Update () {

		float scrollYtarget = Time.deltaTime;
		float scrollXtarget = Time.deltaTime;

		timeWentY += scrollYtarget * speedY;
		timeWentX += scrollXtarget *speedX;


		m_material.SetTextureOffset("_MainTex", new Vector2( timeWentX, timeWentY ) );
	
	}
}
