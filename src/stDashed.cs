using UnityEngine;

/// <summary>
/// One dashed marker of MapWayPoint_line: it stands on Point1 and looks at Point2.
/// </summary>
public struct stDashed
{
    public Vector3 Point1;
    public Vector3 Point2;
}
