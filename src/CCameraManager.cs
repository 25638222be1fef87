/*
 * Moves the camera right in fixed steps while play is on. Each step tweens x by
 * Constants.DISTANCE_FUNI over nearly the egg's duration, and the next step starts from where the
 * last one ended. SetPos must run before Play, Update or ResetPos, because SetPos is what caches
 * myTransform. If the camera drifts more than the track distance from the egg, the current step
 * restarts from the present x.
 */
using UnityEngine;

public class CCameraManager : MonoBehaviour {

    private Transform myTransform;
    public float orthographicSize = 5.0f;
    public float aspect = 1.7777777777777777f;

    private float m_fStartPosCamera = 6.7f;
    private float m_fTrackPosCamera = 6.5f;

	private bool m_bPlay;

	private float m_fLastTime;
	private float m_fDuration;
	private float m_fTargetX;
	private float m_fStartX;


    void Awake()
    {
		m_fDuration = Singleton<CGamePlayController>.Instance.egg.duration-0.011f;
		// On 3:2 screens both offsets shrink by 0.8, so the start offset of 6.7 becomes 5.9.
		if (Utility.IsAsPect3_2()) {
			Debug.Log ("IsAsPect3_2");
            m_fStartPosCamera -= 0.8f;
            m_fTrackPosCamera -= 0.8f;
		}
    }

	public void Play()
	{
		m_bPlay = true;
		Reset();
	}

    public void ResetPos()
    {
		// Leaves the camera in place once the map end is within 7 units ahead of it.
		if (Singleton<CMapManager>.Instance.GetEndPos().x - this.transform.position.x<=7) {
			return;
		}
        
		Vector3 v = myTransform.position;
        v.x = Singleton<CGamePlayController>.Instance.egg.Position.x + m_fStartPosCamera;
        myTransform.position = v;
    }

	public void Stop()
	{
		m_bPlay = false;
	}

	public void SetPos(Vector3 pos)
	{
		if (Utility.IsAsPect3_2()) {
			pos.x -= 0.8f;
		}
		myTransform = transform;
		myTransform.position = pos;

	}

	public void Update()
	{
		if (!m_bPlay) {
			return;
		}

		if (Mathf.Abs (myTransform.position.x - Singleton<CGamePlayController>.Instance.egg.Position.x) > m_fTrackPosCamera) {

			Vector3 pos = myTransform.position;

			myTransform.position = pos;

			Reset ();
			return;
		}

		if (Time.time - m_fLastTime < m_fDuration)
		{

			float deltaX=Mathf.Lerp( m_fStartX,m_fTargetX,(Time.time - m_fLastTime)/m_fDuration);
			myTransform.position	=new Vector3(deltaX,myTransform.position.y,myTransform.position.z);
		}
		else
		{
			myTransform.position=new Vector3(m_fTargetX,myTransform.position.y,myTransform.position.z);
			Reset ();
		}

	}

	private void Reset(){
		m_fLastTime = Time.time;
		m_fTargetX = myTransform.position.x + Constants.DISTANCE_FUNI;
		m_fStartX = myTransform.position.x;

	}

	/// <summary>
	/// Covers two steps in the same duration, so the camera moves twice as fast until the next
	/// Reset.
	/// </summary>
	public void Jump(){
		m_fLastTime = Time.time;
		m_fTargetX = myTransform.position.x + Constants.DISTANCE_FUNI*2;
		m_fStartX = myTransform.position.x;

	}
}
