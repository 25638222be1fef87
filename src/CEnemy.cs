/*
 * An enemy on a column (CColumn.SetEnemy): a character like a funi, standing at its floor's
 * height. The egg dies when it lands on one.
 */
using UnityEngine;

public class CEnemy : CCharacter
{
    public CEnemy(CSV.CSVCharacter data, int column) : base(data, column)
    {
    }

    protected override void LoadObjectCompleted(string interim, Object asset)
    {
        base.LoadObjectCompleted(interim, asset);

        // Floors 1-3 stand at heights 0-2, as CFuni does.
        Vector3 p = Position;
        p.y = (m_iFloor >= 1 && m_iFloor <= 3) ? m_iFloor - 1 : 0;
        Position = p;
    }
}
