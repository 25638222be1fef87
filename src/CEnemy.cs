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
        Utility.StandOnFloor(this);
    }
}
