// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and Coroutine (Unity is not on this
// machine). A component goes live (Awake once, then OnEnable while enabled) when its object is active in
// a scene; messages are found by name (Host.Send). Coroutines run in Host's frame after Update: yield
// null, WaitForSeconds (scaled time), nested IEnumerator or Coroutine, and IAsyncYield (WWW); they stop
// with their object (destroyed or deactivated).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken, m_OnEnableSent;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        internal virtual bool IsEnabled => true;

        // Its object became live (or it was added to a live object; or enabled while live).
        internal void GoLive()
        {
            if (m_Destroyed)
                return;
            if (!m_Awoken)
            {
                m_Awoken = true;
                OnEngineAwake();
                Host.Call(this, "Awake");
                if (m_Destroyed || !m_GameObject.IsLive)
                    return;
            }
            if (IsEnabled && !m_OnEnableSent)
            {
                m_OnEnableSent = true;
                OnEngineEnable();
                Host.Call(this, "OnEnable");
            }
        }

        internal void GoNotLive()
        {
            if (!m_OnEnableSent)
                return;
            m_OnEnableSent = false;
            Host.Call(this, "OnDisable");
            OnEngineDisable();
        }

        // The end: OnDisable, then OnDestroy if it ever woke.
        internal void Dispose()
        {
            if (m_Destroyed)
                return;
            GoNotLive();
            if (m_Awoken)
            {
                Host.Call(this, "OnDestroy");
                OnEngineDestroy();
            }
            m_Destroyed = true;
            (this as MonoBehaviour)?.StopAllCoroutines();
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
                return;
            Dispose();
            m_GameObject.m_Components.Remove(this);
        }

        // Hooks for the engine's own components (the leaf types): the life events above without
        // reflection, and OnEngineFrame once a frame (after LateUpdate) while live and enabled.
        internal virtual void OnEngineAwake() { }
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        internal virtual void OnEngineDestroy() { }
        internal virtual void OnEngineFrame() { }

        // Instantiate: called on the copy after its fields were copied from source (remap: an Object of
        // the copied tree to its copy, others unchanged). Override to copy state fields cannot carry.
        internal virtual void CopyFrom(Component source, Func<Object, Object> remap) { }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (m_GameObject == null || !m_GameObject.IsLive)
                    return;
                if (value) GoLive();
                else GoNotLive();
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
        internal override bool IsEnabled => m_Enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal System.Reflection.MethodInfo[] m_Frame;     // Host: FixedUpdate, Update, LateUpdate

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new ArgumentNullException(nameof(routine));
            if (m_Destroyed || !m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Host.s_Coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Host.s_Coroutines)
                if (c.m_Owner == this)
                    c.m_Done = true;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        double m_ResumeAt;
        int m_YieldFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        // Whether what it waits for is over; never in the frame it yielded.
        internal bool Ready()
        {
            if (Time.s_frameCount <= m_YieldFrame)
                return false;
            switch (m_Wait)
            {
                case WaitForSeconds _: return Time.s_time >= m_ResumeAt - 1e-6;
                case Coroutine c: return c.m_Done;
                case IAsyncYield a: return a.IsDone || Host.AwaitReal(a);
                default: return true;       // null or anything else: next frame
            }
        }

        // Runs the routine to its next yield (nested enumerators run inside it).
        internal void Advance()
        {
            while (m_Stack.Count > 0 && !m_Done)
            {
                IEnumerator e = m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    m_Done = true;
                    return;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    continue;
                }
                object cur = e.Current;
                if (cur is IEnumerator inner && !(cur is IAsyncYield))
                {
                    m_Stack.Push(inner);
                    continue;
                }
                if (cur is Coroutine co && co.m_Done)
                    continue;
                m_Wait = cur;
                m_YieldFrame = Time.s_frameCount;
                if (cur is WaitForSeconds w)
                    m_ResumeAt = Time.s_time + w.m_Seconds;
                return;
            }
            m_Done = true;
        }
    }
}
