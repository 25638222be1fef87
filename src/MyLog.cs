/*
 * Log methods discard their message. DebugVector3 formats a vector as "(x,y,z)" and passes it to
 * Log.
 */
using UnityEngine;

public class MyLog {
    public static void Log(object msg)
    {
    }

    public static void LogWarning(object msg)
    {
    }

    public static void LogError(object msg)
    {
    }

    public static void DebugVector3(Vector3 v )
    {
        MyLog.Log("(" + v.x + "," + v.y + "," + v.z + ")");
    }
}
