/*
 * Plays a sprite-sheet animation from an m_row by m_column grid of cells in m_targetTex. It either
 * copies each cell into its own texture (pixel mode) or scales and offsets the material's
 * main-texture UVs (uvOffset mode). Start builds the cells and a play order. Update keeps the
 * material transparent through a delay counted in frames or seconds, then makes it opaque and
 * advances one cell every m_spaceFrame updates. After m_loopNum loops it hides and stops. Enabling
 * the component again restarts playback.
 */
using UnityEngine;

public class ReadArrayTexture : MonoBehaviour {
	public enum ReadOrder{
		L2R,
		R2L,
		U2D,
		D2U
	}
	public enum Mode{
		pixel,
		uvOffset,
	}

	public Mode m_mode = Mode.pixel;
	public ReadOrder m_readOrder = ReadOrder.L2R;
	private int m_curLoopNum = 0;
	
	public int m_loopNum = 1;
	public int m_startIndex = 0;
	public int m_delayTime = 0;
	public bool m_useFrame = true;
	public float m_delaySecond = 0;
	private float m_curRunTime = 0;
	private int m_curRunFrame = 0;
	public int m_row = 0;
	public int m_column = 0;
	public int m_spaceFrame = 0;
	private int m_frame = 1;
	private bool m_onceTime = true;
	private float m_alpha = 1.0f;
	public Texture2D m_targetTex;
	private int[] m_pixesIndex;
	private Texture2D[] m_tempTexture;
	private Material m_material;
	private int m_index = 0;
	private int m_count = 0;
	private bool m_fristTime = true;

	/*uv*/
	private Vector2[] m_pixeBlocks;
	private Vector2 m_scale;
	/*uv*/
	private bool m_stop = false;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// A grid of one cell or fewer, or a missing texture, disables the component.
		if (m_row*m_column <= 1) {
			enabled = false;
			return;
		}
		if(m_targetTex == null){
			enabled = false;
			return;
		}
		m_spaceFrame = m_spaceFrame < 1 ? 1 : m_spaceFrame;
		m_count = m_row*m_column;
		m_material = GetComponent<Renderer>().material;
		m_pixesIndex = new int[m_count];
		if(m_mode == Mode.pixel){
			m_tempTexture = new Texture2D[m_count];
		}else {
			m_pixeBlocks = new Vector2[m_count];
			m_scale.x = 1.0f/m_column;
			m_scale.y = 1.0f/m_row;
		}
		m_loopNum = m_loopNum < 1 ? 1 : m_loopNum;
		// A start index past the grid is clamped to the last cell; for example, 4 cells with start
		// 7 gives 3.
		m_startIndex = m_startIndex >= m_count ? (m_count-1) : m_startIndex;
		m_index = m_startIndex;
		if(m_useFrame){
			m_delayTime = m_delayTime < 0 ? 0 : m_delayTime; 
		}else{
			m_delaySecond = m_delaySecond < 0 ? 0 : m_delaySecond;
		}
		m_frame = m_spaceFrame;
		InitStruct();
		m_alpha = 0.0f;
		GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, m_alpha));
	}
	
	// Update is called once per frame
	void Update () {
		if(m_stop)return;
		if(m_useFrame){
			UseFrame();
		}else{
			UseTime();
		}
	}

	void InitStruct(){
		Color[] pixels;
		int texWidth = m_targetTex.width;
		int texHeight = m_targetTex.height;
		int subWidth = texWidth/m_column;
		int subHeight = texHeight/m_row;
		for(int i=0; i<m_row; ++i){
			for(int j=0;j<m_column; ++j){
				if(m_mode == Mode.pixel){
					m_tempTexture[i*m_column+j] = new Texture2D(subWidth,subHeight, TextureFormat.RGBA32, false);
					// Row i counts from the top, but GetPixels counts from the bottom, hence
					// m_row-i-1. With 2 rows, row 0 is read from y = subHeight.
					pixels = m_targetTex.GetPixels(subWidth*j, subHeight*(m_row-i-1),subWidth,subHeight);
					m_tempTexture[i*m_column+j].SetPixels(0,0,subWidth,subHeight,pixels);
					m_tempTexture[i*m_column+j].Apply();
				}else{
					m_pixeBlocks[i*m_column+j] = new Vector2(m_scale.x*j, m_scale.y*(m_row-i-1));
				}
				switch(m_readOrder){
				case ReadOrder.L2R:
					m_pixesIndex[i*m_column+j] = i*m_column+j;
					break;
				case ReadOrder.R2L:
					// Reverses the order: position k maps to cell count-1-k.
					m_pixesIndex[i*m_column+j] = (m_row-i-1)*m_column+(m_column-j-1);
					break;
				case ReadOrder.U2D:
					// Walks the grid column by column, top to bottom. For 2 rows and 3 columns,
					// positions 0 to 5 map to cells 0,3,1,4,2,5.
					m_pixesIndex[i*m_column+j] = ((j+i*m_column)%m_row)*m_column +(j+i*m_column)/m_row;
					break;
				case ReadOrder.D2U:
					// Reverse of the U2D walk: for 2 rows and 3 columns this gives 5,2,4,1,3,0.
					m_pixesIndex[i*m_column+j] = ((m_column*(m_row-i)-j-1)%m_row)*m_column+(m_column*(m_row-i)-j-1)/m_row;
					break;
				default:
					break;
				}
			}
		}
	}

	void NextTexture(){
		if(m_mode == Mode.pixel){
			m_material.mainTexture = m_tempTexture[m_pixesIndex[m_index]];
		}else {
			if(m_fristTime){
				m_material.SetTextureScale("_MainTex", m_scale);
			}
			// The offset is the cell's bottom-left corner in UV space; the scale shrinks the
			// texture to one cell.
			m_material.SetTextureOffset("_MainTex", m_pixeBlocks[m_pixesIndex[m_index]]);
		}
		m_index++;
		// After the final loop wraps, the next call shows the start cell, then hides it and stops.
		// For example, with 4 cells, start 0 and one loop, cells 0 to 3 play, then playback ends.
		if(m_index == m_startIndex + 1 && m_curLoopNum >= m_loopNum){
			m_alpha = 0.0f;
			GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, m_alpha));
			m_stop = true;
		}
		if(m_index >= m_count){
			m_index = m_startIndex;
			m_curLoopNum++; 
		}
	}

	void UseFrame(){
		if(m_curRunFrame < m_delayTime){
			if(m_alpha != 0.0f){
				m_alpha = 0.0f;
				GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, m_alpha));
			}
			m_curRunFrame++;
			return;
		}else{
			if(m_alpha != 1.0f){
				m_alpha = 1.0f;
				GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, m_alpha));
			}
		}
		// The first visible update shows a cell at once, without waiting m_spaceFrame. In uvOffset
		// mode it also puts the whole sheet on the material.
		if(m_onceTime){
			if(m_mode == Mode.uvOffset){
				m_material.mainTexture = m_targetTex;
			}
			NextTexture();
			m_onceTime = false;
			return;
		}
		// m_frame counts updates since the last cell. With m_spaceFrame 3, a new cell appears
		// every third Update.
		if(m_frame < m_spaceFrame){
			m_frame++;
			return;
		}else{
			NextTexture();
			m_frame = 1;
		}
	}

	void UseTime(){
		if(m_curRunTime < m_delaySecond){
			if(m_alpha != 0.0f){
				m_alpha = 0.0f;
				GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, m_alpha));
			}
			m_curRunTime += Time.deltaTime; 
			return;
		}else{
			if(m_alpha != 1.0f){
				m_alpha = 1.0f;
				GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, m_alpha));
			}
		}
		if(m_onceTime){
			if(m_mode == Mode.uvOffset){
				m_material.mainTexture = m_targetTex;
			}
			NextTexture();
			m_onceTime = false;
			return;
		}
		// Even in time mode, cells advance by update count, not by elapsed seconds.
		if(m_frame < m_spaceFrame){
			m_frame++;
			return;
		}else{
			NextTexture();
			m_frame = 1;
		}
	}

	/// <summary>
	/// Resets all playback counters, so re-enabling replays from the start index, delay included.
	/// </summary>
	void OnEnable(){
		m_onceTime = true;
		m_curRunFrame = 0;
		m_curRunTime = 0;
		m_curLoopNum = 0;
		m_index = m_startIndex;
		m_frame = m_spaceFrame;
		m_stop = false;
	}

	/// <summary>
	/// Destroys the per-cell textures and the material instance taken from Renderer.material.
	/// </summary>
	void OnDestroy(){
		if(m_tempTexture != null){
			foreach(Texture2D tex in m_tempTexture)
				Destroy(tex);
		}
		Destroy(m_material);
	}
}
