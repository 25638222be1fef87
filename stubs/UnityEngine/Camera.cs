// Stand-in for UnityEngine.Camera (Unity is not on this machine): Camera.main (the first enabled camera
// on an active object tagged MainCamera, as Unity) and ScreenToWorldPoint for an orthographic camera
// (orthographicSize, Screen's aspect) or a perspective one (fieldOfView), through its transform.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var go in Host.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.m_Components)
                            if (c is Camera cam && cam.enabled && !cam.m_Destroyed)
                                return cam;
                return null;
            }
        }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * z;

        // Screen pixels (z: distance in front of the camera) to world space.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            var local = new Vector3((p.x / Screen.width * 2f - 1f) * h * aspect, (p.y / Screen.height * 2f - 1f) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        // Whether a world box (center, half extents in x/y) is in view; Host's renderer visibility.
        internal bool Sees(Vector3 center, Vector2 extents)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (center - transform.position);
            if (!orthographic && local.z <= nearClipPlane) return false;
            float h = HalfHeight(local.z);
            return Math.Abs(local.x) <= h * aspect + extents.x && Math.Abs(local.y) <= h + extents.y;
        }
    }
}
