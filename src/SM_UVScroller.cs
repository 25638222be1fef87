using UnityEngine;

public class SM_UVScroller : MonoBehaviour {
	
	public float speedY = 0.5f;
	
	public int targetMaterialSlot;
	
	public float speedX = 0;


	private float timeWentX = 0;
	private float timeWentY = 0;
	private Material m_material;


	// Use this for initialization
	void Awake () {
		m_material = GetComponent<Renderer>().materials[targetMaterialSlot];
	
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
