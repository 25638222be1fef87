/*
 * Enter sets up a hop straight up by 0.4, with a Bezier control point 0.4 above its end. Update is
 * empty, so the egg does not move while in this state.
 */
using UnityEngine;


/// <summary>
/// 跳跃状态
/// </summary>
public class CEggJumpDefaultState : CEggState
{
    Vector3 m_controlPoint;

    Vector3 m_startPoint;

    Vector3 m_endPoint;

    float m_fStep;

    float m_fLasttime;

    bool m_bDie;

    public CEggJumpDefaultState(CEgg owner)
        : base(owner)
    {
    }

    public override void Dispose()
    {
    }

    public override void Enter(params object[] args)
    {
        m_startPoint = m_Owner.Position;
        m_endPoint = m_Owner.Position + Vector3.up * 0.4f;
        SetMid();
        m_fLasttime = Time.time;
        m_fStep = 0;
    }

    public override void Update()
    {
    }

    public override void Exit()
    {
    }

    /// <summary>
    /// Quadratic Bezier: (1-t)^2 start + 2(1-t)t control + t^2 end. At t = 0 this gives start and
    /// at t = 1 it gives end.
    /// </summary>
    Vector3 CalculateBezierPoint(float t, Vector3 startPosition, Vector3 endPosition, Vector3 controlPoint)
    {
        float u = 1f - t;
        float tt = u * u;

        Vector3 p = tt * startPosition;
        p += 2f * u * t * controlPoint;
        p += t * t * endPosition;

        return p;
    }

    void SetMid()
    {
        float h = m_endPoint.y + 0.4f;

        m_controlPoint = (m_startPoint + m_endPoint) / 2.0f;
        m_controlPoint.y = h;
    }
}
