// Stand-in for UnityEngine.GameObject (Unity is not on this machine): components (a Transform first),
// activeSelf/activeInHierarchy with Awake/OnEnable/OnDisable as objects go live or not, Find (active
// scene objects, by name or path), GetComponent, GetComponent(s)InChildren, AddComponent, SendMessage.
// A prefab asset (GameObject.CreateAsset, used by Resources) is never live: no messages, not found.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect, bool asset = false)
        {
            this.name = name;
            m_IsAsset = asset;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Host.s_Objects.Add(this);
        }

        // For Resources: an object of a prefab asset, under parent (an asset object) if given. Objects
        // below an asset root are assets too: build the tree (SetParent) before adding components.
        internal static GameObject CreateAsset(string name, Transform parent = null)
        {
            var go = new GameObject(name, false, true);
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)m_Components[0];
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy =>
            !m_Destroyed && m_ActiveSelf && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);

        // In a scene (not an asset, not destroyed) and active: receives messages.
        internal bool IsLive => activeInHierarchy && !transform.root.gameObject.m_IsAsset;
        internal bool IsAsset => transform.root.gameObject.m_IsAsset;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
                return;
            bool wasLive = IsLive;
            m_ActiveSelf = value;
            LiveChanged(wasLive);
        }

        // After a change that may have taken this subtree live or not live (SetActive, SetParent).
        internal void LiveChanged(bool wasLive)
        {
            bool live = IsLive;
            if (live && !wasLive) ActivateTree();
            else if (!live && wasLive) DeactivateTree();
        }

        // Awake/OnEnable for every live object of the subtree (parents first).
        internal void ActivateTree()
        {
            if (!IsLive)
                return;
            foreach (var c in m_Components.ToArray())
            {
                c.GoLive();
                if (!IsLive) return;        // a handler turned the object off again
            }
            foreach (var child in transform.m_Children.ToArray())
                if (child.transform.m_Parent == transform)
                    child.gameObject.ActivateTree();
        }

        // OnDisable for the subtree that was live (its objects with activeSelf), coroutines stop.
        internal void DeactivateTree(bool root = true)
        {
            if (!root && !m_ActiveSelf)
                return;
            foreach (var c in m_Components.ToArray())
            {
                c.GoNotLive();
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
            foreach (var child in transform.m_Children.ToArray())
                child.gameObject.DeactivateTree(false);
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
                return;
            if (IsLive)
                DeactivateTree();
            foreach (var child in transform.m_Children.ToArray())
                child.gameObject.DestroyNow();
            foreach (var c in m_Components.ToArray())
                c.Dispose();
            m_Destroyed = true;
            transform.m_Parent?.m_Children.Remove(transform);
            Host.s_Objects.Remove(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (m_Destroyed)
                return null;
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) ? MakeRect() : transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Host.Register(c);
            if (IsLive)
                c.GoLive();
            return c;
        }

        // AddComponent<RectTransform> replaces the Transform, keeping its place and values.
        RectTransform MakeRect()
        {
            if (transform is RectTransform rt)
                return rt;
            Transform old = transform;
            var r = new RectTransform { m_GameObject = this };
            r.CopyLocal(old);
            r.m_Parent = old.m_Parent;
            r.m_Parent?.m_Children.Insert(r.m_Parent.m_Children.IndexOf(old), r);
            r.m_Parent?.m_Children.Remove(old);
            foreach (var c in old.m_Children)
            {
                c.m_Parent = r;
                r.m_Children.Add(c);
            }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            m_Components[0] = r;
            return r;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = Collect<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => Collect<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(includeInactive);

        // The components of that type on this object and below it (parents first).
        T[] Collect<T>(bool includeInactive)
        {
            var list = new List<object>();
            AddInChildren(typeof(T), includeInactive, list);
            var result = new T[list.Count];
            for (int i = 0; i < list.Count; i++) result[i] = (T)list[i];
            return result;
        }

        void AddInChildren(Type type, bool includeInactive, List<object> list)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (var child in transform.m_Children)
                child.gameObject.AddInChildren(type, includeInactive, list);
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var c in m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && Host.Send(mb, methodName, value, true))
                        received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- find ----
        // An active scene object by name, or by path ("a/b"; "/a/b" from a root), as Unity.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            foreach (var go in Host.SceneObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (name.StartsWith("/") && go.transform.m_Parent != null) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
    }
}
