/*
 * A goal on a column (CColumn.SetGoal): a character standing at its floor's height, circled by
 * the rotating CEffectGoalCircle in its level's colour. Landing on it wins at that level.
 */
using UnityEngine;

public class CGoal : CCharacter
{
    private CEffectGoalCircle m_Circle;

    public CGoal(CSV.CSVCharacter data, int column) : base(data, column)
    {
    }

    protected override void LoadObjectCompleted(string interim, Object asset)
    {
        base.LoadObjectCompleted(interim, asset);
        Utility.StandOnFloor(this);

        // The circle follows the goal: it is parented at the goal's origin once it is loaded.
        m_Circle = new CEffectGoalCircle(eType);
        m_Circle.CallBack = (go, args) =>
        {
            if (go != null && transform != null)
            {
                go.transform.SetParent(transform, false);
            }
        };
        m_Circle.LoadObject();
    }

    public override void DestroyObject(eObjectDestroyType type)
    {
        if (m_Circle != null && m_Circle.GameObject != null)
        {
            m_Circle.DestroyObject(type);
        }
        m_Circle = null;
        base.DestroyObject(type);
    }
}
