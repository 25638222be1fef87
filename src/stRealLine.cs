using UnityEngine;

/// <summary>
/// One pair of strip vertices of MapWayPoint_line's mesh: the segment index i, the two points on
/// either side of the way and their uvs.
/// </summary>
public struct stRealLine
{
    public int i;
    public Vector3 Point1;
    public Vector3 Point2;
    public Vector2 uv1;
    public Vector2 uv2;
}
