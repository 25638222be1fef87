/*
 * Moves the egg along a quadratic Bezier arc from its position to the point the egg's GetTarget
 * gives, timed by the egg's duration minus a delay. On arrival it wins, lands through Down and
 * OnFinishedJump, or dies when there was no target.
 */
using UnityEngine;

/// <summary>
/// 跳跃状态
/// </summary>
public class CEggJumpState : CEggState
{
    Vector3 m_controlPoint;

    Vector3 m_startPoint;

    Vector3 m_endPoint;

    float m_fStep;

    float m_fLasttime;

    bool m_bDie;

    float m_delay;

    float m_fTotalTime;

    float m_fElapsedTime;

    public CEggJumpState(CEgg owner)
        : base(owner)
    {
    }

    public override void Dispose()
    {
    }

    public override void Enter(params object[] args)
    {
        // args[0] must be a boxed float; CEgg.Jump always passes one.
        m_delay = (float)args[0];
        m_startPoint = m_Owner.Position;
        // GetTarget sets m_bDie here, before SetMid reads it.
        m_endPoint = m_Owner.GetTarget(out m_bDie);
        SetMid();
        m_fLasttime = Time.time;
        m_fStep = 0;
        m_fTotalTime = 0;
    }

    public override void Update()
    {
        m_fElapsedTime = Time.time - m_fLasttime;
        // For example, a duration of 0.339 with a 0.1 delay gives a 0.239 s arc.
        float duration = m_Owner.duration - m_delay;
        m_fStep = m_fElapsedTime / duration;

        if (m_fStep < 1.0f)
        {
            m_Owner.Position = CalculateBezierPoint(m_fStep, m_startPoint, m_endPoint, m_controlPoint);
        }
        else
        {
            m_Owner.Position = m_endPoint;
            if (m_Owner.bJumpToGoal)
            {
                m_Owner.Win();
                return;
            }
            if (!m_bDie)
            {
                m_Owner.Down();
                m_Owner.OnFinishedJump();
            }
            else
            {
                m_Owner.Die();
            }
        }
    }

    public override void Exit()
    {
    }

    Vector3 CalculateBezierPoint(float t, Vector3 startPosition, Vector3 endPosition, Vector3 controlPoint)
    {
        float u = 1f - t;
        float tt = u * u;

        Vector3 p = tt * startPosition;
        p += 2f * u * t * controlPoint;
        p += t * t * endPosition;

        return p;
    }

    /// <summary>
    /// Later checks override earlier ones, so the last rule that matches sets the peak. Example:
    /// start (0, 1), end (2, 0.5), no death gives 2.5, then 2 because the end is lower, then 3
    /// because the gap exceeds 1.25. The control point is (1, 3), and at t = 0.5 the curve is at y
    /// 1.875.
    /// </summary>
    void SetMid()
    {
        float h = m_endPoint.y + 2f;

        if (m_endPoint.y < m_startPoint.y)
        {
            h = m_startPoint.y + 1f;
        }

        if (m_endPoint.x - m_startPoint.x > 1.25f)
        {
            h = m_startPoint.y + 2f;
        }

        if (m_bDie)
        {
            h = m_startPoint.y + 1f;
        }

        if (m_endPoint.x - m_startPoint.x < 0.1f)
        {
            h = m_startPoint.y + 2f;
        }

        if (m_endPoint.x - m_startPoint.x > 3f)
        {
            h = m_startPoint.y + 5f;
        }

        if (m_bDie && m_Owner.m_bHasMouseDown)
        {
            h = m_startPoint.y + 3f;
        }

        m_controlPoint = (m_startPoint + m_endPoint) / 2.0f;
        m_controlPoint.y = h;
    }
}
