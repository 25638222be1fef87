// Stand-in for UnityEngine.Object (Unity is not on this machine): names, Unity's null rule (a destroyed
// object == null), Instantiate (deep copy of a GameObject tree), Destroy at the end of the frame,
// FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;
        /// <summary>
        /// Ids count up from 1 in creation order and are always positive. Unity promises no such
        /// order, so code that sorts by id, as Physics2D's message order does, can order things
        /// differently there.
        /// </summary>
        int m_InstanceID = s_nextId++;
        string m_Name = "";
        internal bool m_Destroyed;          // gone: compares equal to null
        internal bool m_DestroyPending;     // Destroy called, goes at the end of the frame

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public int GetInstanceID() => m_InstanceID;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
        public override int GetHashCode() => m_InstanceID;

        internal static bool Alive(Object o) => (object)o != null && !o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an && bn) return true;
            if (bn) return a.m_Destroyed;
            if (an) return b.m_Destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Clone(original, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        // Without a parent the copy takes the original's world pose; under one, its local values.
        static Object Clone(Object original, Transform parent)
        {
            if (!Alive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // An asset (Material, ScriptableObject...): a shallow copy with its own identity.
                var copy = (Object)original.MemberwiseClone();
                copy.m_InstanceID = s_nextId++;
                copy.name = original.name + "(Clone)";
                copy.OnCloned(original);
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            Transform t = root.transform, st = source.transform;
            t.SetParent(parent, false);
            if (parent == null)
            {
                t.position = st.position;
                t.rotation = st.rotation;
            }
            var pairs = new List<KeyValuePair<object, object>>(map);
            foreach (var pair in pairs)
                if (pair.Key is Component sc)
                    CopyFields(sc, (Component)pair.Value, map);
            root.ActivateTree();
            return original is GameObject ? root : (Object)map[original];
        }

        // The new objects and components, unawakened; map: originals -> copies.
        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.m_Components[0].GetType() == typeof(RectTransform));
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component sc = source.m_Components[i];
                if (sc.m_Destroyed) continue;
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.m_GameObject = go;
                go.m_Components.Add(c);
                Host.Register(c);
                map[sc] = c;
            }
            foreach (Transform child in source.transform.m_Children)
                if (!child.gameObject.m_Destroyed)
                    CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        // Copies a component's fields as a Unity prefab copy would: references into the copied tree go to
        // the copies, other Objects (assets) are shared, lists/arrays and [Serializable] classes are
        // copied, delegates (run-time listeners) are not. Fields of the engine's own bases are skipped.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Every instance field is copied, including private ones without [SerializeField] and
            // property backing fields, unless marked [NonSerialized] or holding a delegate. Unity
            // copies only serialized fields and leaves the rest at their initial values. A
            // Dictionary or other framework object is therefore shared with the original here
            // instead of starting fresh.
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
            to.CopyFrom(from, o => (object)o != null && map.TryGetValue(o, out var n) ? (Object)n : o);
        }

        static bool IsEngineBase(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) ||
            t == typeof(Transform) || t == typeof(RectTransform);

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            if (map.TryGetValue(v, out var done))
                return done;
            if (v is Object || v is Delegate)
                return v is Object ? v : null;
            if (v is Events.UnityEventBase ev)
                return map[v] = ev.Copy();
            Type t = v.GetType();
            if (v is Array a)
            {
                if (a.Rank > 1)
                    return map[v] = a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                    na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v)
                    nl.Add(CopyValue(e, map));
                return nl;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly ||
                t.Assembly.GetName().Name.StartsWith("System"))
                return v;                   // not a class Unity would copy (or a framework one): shared
            var n = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false))
                        f.SetValue(n, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : CopyValue(f.GetValue(v), map));
            return n;
        }

        // Hook for non-GameObject assets copied by Instantiate (shallow copy made).
        internal virtual void OnCloned(Object original) { }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj) || obj.m_DestroyPending)
                return;
            if (t > 0f)
                Host.s_DelayedDestroys.Add((obj, Time.s_time + t));
            else
            {
                obj.m_DestroyPending = true;
                Host.s_PendingDestroys.Add(obj);
            }
        }

        // Runs the end of the object's life: OnDisable/OnDestroy and unlinking for scene objects.
        internal virtual void DestroyNow() { m_Destroyed = true; }

        // ---- Find ----
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        // Active scene objects only, as Unity.
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.m_Components)
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed && (!(c is Behaviour b) || b.enabled))
                        list.Add(c);
            }
            return list.ToArray();
        }
    }
}
