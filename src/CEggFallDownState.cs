/*
 * Slides the egg in a straight line to a point 0.5 to the right at y = 0 over a quarter of the
 * jump duration, then calls Die.
 */
using UnityEngine;

public class CEggFallDownState : CEggState
{
    Vector3 m_startPoint;
    Vector3 m_endPoint;
    float m_fStep;
    float m_fLasttime;
    float m_fElapsedTime;
    public CEggFallDownState(CEgg owner)
        : base(owner)
    {
    }

    public override void Dispose()
    {
    }

    public override void Enter(params object[] args)
    {
        m_startPoint = m_Owner.Position;
        m_endPoint = m_startPoint + Vector3.right * 0.5f;
        m_endPoint.y = 0;
        m_fLasttime = Time.time;
        m_fStep = 0;
    }

    public override void Update()
    {
        m_fElapsedTime = Time.time - m_fLasttime;

        float duration = m_Owner.duration;
        // With duration about 0.339 the slide takes about 0.085 s; once step reaches 1, the else
        // branch snaps to the end point.
        m_fStep = m_fElapsedTime / (duration / 4);
        if (m_fStep < 1.0f)
        {
            m_Owner.Position = Vector3.Lerp(m_startPoint, m_endPoint, m_fStep);
        }
        else
        {
            m_Owner.Position = m_endPoint;
            m_Owner.Die();
        }
    }

    public override void Exit()
    {
    }
}
