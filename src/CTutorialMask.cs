/*
 * Full-screen tutorial mask centred on the camera, with pooled circle highlights cloned from a
 * hidden template child.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTutorialMask : CGameObject
{
    const string PATH = "resources/prefab/Tutorial_Mask.x";

    GameObject m_Circle;
    List<GameObject> m_CircleActive;
    public CTutorialMask() : base(string.Empty)
    {
        m_path = PATH;
        m_CircleActive = new List<GameObject>();
    }

	protected override void LoadObjectCompleted(string interim, Object asset)
	{
		base.LoadObjectCompleted(interim, asset);
		m_Circle = transform.Find("Circle").gameObject;
		// The template stays inactive, so each clone is switched on explicitly.
		m_Circle.SetActive(false);
		SetActive(false);
	}

	public void SetFocus(params Vector3[] position)
	{
		Vector3 camPos = Singleton<CGamePlayController>.Instance.camera.transform.position;
		camPos.z = 0;
		transform.position = camPos;
		SetActive(true);
		
		// Only the shortfall is cloned: with 3 pooled circles and 1 position none are made, while
		// with 1 pooled circle and 3 positions two are made. A negative count skips the loop.
		int iCircleCreate = position.Length - m_CircleActive.Count;

		for(int i = 0; i < iCircleCreate; i++)
		{
			GameObject newCircle = Object.Instantiate(m_Circle,this.transform);
			newCircle.SetActive(true);
			m_CircleActive.Add(newCircle);
		}

		// Circles beyond the given positions are hidden, not destroyed, so they can be reused.
		for (int i = 0; i < m_CircleActive.Count;i++ )
		{

			if (i >= position.Length)
			{
				m_CircleActive[i].SetActive(false);
			}
			else
			{
				m_CircleActive[i].transform.position = position[i];
				m_CircleActive[i].SetActive(true);
			}
		}
	}

    /// <summary>
    /// Keeps the pool so the next SetFocus can reuse it.
    /// </summary>
    public void HideAll()
    {
        SetActive(false);

        for (int i = 0; i < m_CircleActive.Count; i++)
        {
            m_CircleActive[i].SetActive(false);
        }

    }
}
