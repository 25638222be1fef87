// Stand-in for UnityEngine.Transform and RectTransform (Unity is not on this machine): local
// position/rotation/scale, world values through the parents, the child list (sibling order), Find by
// path (inactive children too), LookAt and Rotate. RectTransform keeps Unity's anchor fields; with no
// layout pass, anchoredPosition is localPosition less the anchor's offset in the parent's rect.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        // Scales multiply down the chain (rotated non-uniform scale is not skewed, unlike Unity).
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = (m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition;
            v = Quaternion.Inverse(m_LocalRotation) * v;
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        // ---- hierarchy ----
        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(m_Children).GetEnumerator();

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent)
                return;
            for (Transform t = p; t != null; t = t.m_Parent)
                if (t == this)
                {
                    Debug.LogError("Cannot set the parent of " + name + " to itself or a child");
                    return;
                }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasLive = gameObject.IsLive;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            gameObject.LiveChanged(wasLive);
        }

        // "a/b/c" below this transform, inactive objects included, as Unity.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.FindChild(part);
                if (t == null) return null;
            }
            return t;
        }

        internal Transform FindChild(string childName)
        {
            foreach (var c in m_Children)
                if (!c.gameObject.m_Destroyed && c.name == childName)
                    return c;
            return null;
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here; Unity reorders it among the scene's root
            // objects.
            if (m_Parent == null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        // ---- rotation helpers ----
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f)
                rotation = Quaternion.LookRotation(d, worldUp);
        }

        // Rotations about the object's own axes (Unity's Space.Self).
        public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }
        public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }

        // Instantiate's copy of the local values (not the hierarchy).
        internal virtual void CopyLocal(Transform from)
        {
            m_LocalPosition = from.m_LocalPosition;
            m_LocalRotation = from.m_LocalRotation;
            m_LocalScale = from.m_LocalScale;
        }

        internal override void DestroyNow()
        {
            Debug.LogError("Destroying the transform component is not allowed: destroy the GameObject instead.");
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// anchorMin, anchorMax and pivot have no public property in this stub, unlike Unity's
        /// RectTransform; they change only through internal code such as SetNativeSize and
        /// CopyLocal.
        /// </summary>
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        // Size of the rect: the anchors' share of the parent's rect plus sizeDelta. A rect without a
        // RectTransform parent (a canvas) covers the screen, as Unity's overlay canvas does.
        Vector2 Size
        {
            get
            {
                var p = m_Parent as RectTransform;
                if (p == null) return new Vector2(Screen.width, Screen.height);
                Vector2 ps = p.Size;
                return new Vector2(ps.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
                    ps.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
            }
        }

        public Rect rect
        {
            get { Vector2 s = Size; return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); }
        }

        // Where the anchors' reference point lies in the parent's local space.
        Vector2 AnchorOffset
        {
            get
            {
                var p = m_Parent as RectTransform;
                if (p == null) return Vector2.zero;
                Rect pr = p.rect;
                float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
                float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
                return new Vector2(pr.x + ax * pr.width, pr.y + ay * pr.height);
            }
        }

        public Vector2 anchoredPosition
        {
            get { Vector2 o = AnchorOffset; return new Vector2(m_LocalPosition.x - o.x, m_LocalPosition.y - o.y); }
            set { Vector2 o = AnchorOffset; m_LocalPosition = new Vector3(value.x + o.x, value.y + o.y, m_LocalPosition.z); }
        }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            if (from is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax;
                m_SizeDelta = r.m_SizeDelta; m_Pivot = r.m_Pivot;
            }
        }
    }
}
