/*
 * Animates eight child letters of this object in a repeating wave. Each letter has Up and Down
 * parts, and m_LetterMatrix gives a state from 0 to 2 per step and letter that selects offsets
 * from the up and down tables. Every durationPerStep seconds the letters snap to the current
 * step's offsets and start lerping to the next step's, cycling through eight steps. Letter holds
 * the per-letter lerp state that Update advances each frame.
 */
using UnityEngine;

public class CLoadingEffect : MonoBehaviour
{
	public float durationPerStep = 1;
	private int m_Index;
	private Letter[] m_Letters;
	private Transform m_Tranform;


	// 1 0 0 0 1 0 0 0
	// 2 1 0 0 2 1 0 0
	// 2 2 1 0 2 2 1 0
	// 1 2 2 1 1 2 2 1
	// 0 1 2 2 0 1 2 2
	// 0 0 1 2 0 0 1 2
	// 0 0 0 1 0 0 0 1
	// 0 0 0 0 0 0 0 0
	private Vector3[] m_positonUp = new Vector3[]
    {
        Vector3.zero,
        new Vector3(0f, 19f, 0f),
        new Vector3(0f, 38f, 0f),
    };
	private Vector3[] m_positonDown = new Vector3[]
    {
        Vector3.zero,
        new Vector3(0f, -8f, 0f),
        new Vector3(0f, -16f, 0f),
    };
	/// <summary>
	/// Rows are steps and columns are letters; e.g. at step 3 letter 1 has state 2, so its Up part
	/// heads to y 38 and its Down part to y -16.
	/// </summary>
	private int[,] m_LetterMatrix = new int[,]
    {
        { 1, 0, 0, 0, 1, 0, 0, 0},
        { 2, 1, 0, 0, 2, 1, 0, 0},
        { 2, 2, 1, 0, 2, 2, 1, 0},
        { 1, 2, 2, 1, 1, 2, 2, 1},
        { 0, 1, 2, 2, 0, 1, 2, 2},
        { 0, 0, 1, 2, 0, 0, 1, 2},
        { 0, 0, 0, 1, 0, 0, 0, 1},
        { 0, 0, 0, 0, 0, 0, 0, 0},
    };

	private float m_fLastTime;

	private void Start()
	{
		m_Tranform = gameObject.transform;
		m_Letters = new Letter[8];
		for (int i = 0; i < 8; ++i)
		{
			m_Letters[i] = new Letter(m_Tranform.GetChild(i), durationPerStep);
		}
		SetPos();
		m_fLastTime = Time.time;
		// After snapping to step 0, the first lerp heads toward step 1.
		m_Index = 1;
		Lerp();
	}

	private void Update()
	{
		for (int i = 0; i < m_Letters.Length; ++i)
		{
			m_Letters[i].Update();
		}

		for (int i = 0; i < m_Letters.Length; ++i)
		{
			m_Letters[i].Update();
		}

		if (Time.time - m_fLastTime >= durationPerStep)
		{
			m_fLastTime = Time.time;
			SetPos();
			// SetPos runs before the increment, snapping to the step just reached; the index then
			// wraps from 7 back to 0.
			m_Index = m_Index < 7 ? m_Index + 1 : 0;
			Lerp();
		}
	}

	private void SetPos()
	{
		for (int i = 0; i < m_Letters.Length; ++i)
		{
			int state = m_LetterMatrix[m_Index, i];
			m_Letters[i].SetPos(m_positonUp[state], m_positonDown[state]);
		}
	}

	private void Lerp()
	{
		for (int i = 0; i < m_Letters.Length; ++i)
		{
			int state = m_LetterMatrix[m_Index, i];
			m_Letters[i].LerpTo(m_positonUp[state], m_positonDown[state]);
		}
	}
}



public class Letter
{
	private Transform m_Up;
	private Transform m_Down;

	private Vector3 m_targetUp;
	private Vector3 m_targetDown;

	private Vector3 m_BegintUp;
	private Vector3 m_BeginDown;

	private float m_Duration;

	private float m_StartTime;
	private bool m_bLerp;

	public Letter(Transform letter, float duration)
	{
		m_Up = letter.Find("Up");
		m_Down = letter.Find("Down");
		m_Duration = duration;
	}

	public void SetPos(Vector3 vUp, Vector3 vDown)
	{
		m_Up.localPosition = vUp;
		m_Down.localPosition = vDown;
		// Stops any running lerp so Update won't overwrite the snapped positions.
		m_bLerp = false;
	}

	public void LerpTo(Vector3 vUp, Vector3 vDown)
	{
		m_targetUp = vUp;
		m_targetDown = vDown;

		m_BegintUp = m_Up.localPosition;
		m_BeginDown = m_Down.localPosition;
		m_StartTime = Time.time;
		m_bLerp = true;
	}

	public void Update()
	{
		if (!m_bLerp)
		{
			return;
		}

		// fValue passes 1 after the duration, but Vector3.Lerp clamps it, so both parts rest at
		// their targets until the next LerpTo.
		float fValue = (Time.time - m_StartTime) / m_Duration;
		m_Up.localPosition = Vector3.Lerp(m_BegintUp, m_targetUp, fValue);
		m_Down.localPosition = Vector3.Lerp(m_BeginDown, m_targetDown, fValue);
	}
}
