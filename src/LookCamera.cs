/*
 * Turns the object each frame to face the object named Main Camera, searching for it on enable and
 * again every frame until it is found.
 */
using UnityEngine;

public class LookCamera : MonoBehaviour
{
	private Transform m_transSelf;
	private Transform m_transCam;
	
	public bool m_parallel = true;
	private Vector3 m_camPos;
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!m_transCam)
			Init();

		if (!m_transCam)
			return;

        m_camPos = m_transCam.position;
		// Keeping the target at the object's own height limits turning to the vertical axis.
		if (m_parallel)
			m_camPos.y = m_transSelf.position.y;

		m_transSelf.LookAt(m_camPos);
	}
	
	void Init()
	{
		GameObject cam = GameObject.Find("Main Camera");
		if (cam == null)
			return;
		m_transSelf = transform;
		m_transCam = cam.transform;
	}
	
	void OnEnable()
	{
		Init();
	}
}
