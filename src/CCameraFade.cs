/*
 * Screen fade carried by an object in the scene. ForceDestroy removes every fade still present,
 * so a loading screen never opens under a half-finished fade.
 */
using UnityEngine;

public class CCameraFade : MonoBehaviour
{
    public static void ForceDestroy()
    {
        foreach (CCameraFade fade in Object.FindObjectsOfType<CCameraFade>())
        {
            Object.Destroy(fade.gameObject);
        }
    }
}
