// Stand-in for the Unity player loop (Unity is not on this machine): the host program's side of the
// engine. The player and the tests drive it: Step runs one frame of FrameTime simulated seconds.
//
// Frame: input (Touch/Click/BeginDrag queued frames; a click's up and a drag start are delivered here),
// Start for new behaviours, FixedUpdate + Physics2D step (skipped while Time.timeScale is 0), Update,
// coroutines, LateUpdate, TweenStep, the engine components' OnEngineFrame and renderer visibility
// (OnBecameVisible/OnBecameInvisible), then the objects Destroy()ed this frame go.
//
// Hooks for the engine's files and the player (internal unless marked public):
// - Host.SceneObjects() (public): every live scene object, prefab assets excluded. Host.s_Objects: all
//   GameObjects (assets too); Host.s_Components: every component but Transforms, in creation order.
// - GameObject.CreateAsset(name, parent): an object of a prefab asset (never live: no Awake/Update, not
//   found by Find; Instantiate makes the live copy). Objects SetParent under an asset are assets too.
// - Host.DestroySceneObjects(): destroys at once every scene root (what SceneManager.LoadScene does before
//   SceneBuilder).
// - Host.PointerOverUI: the UI object under the pointer while a Click is in progress, else null
//   (EventSystem.IsPointerOverGameObject reads it).
// - IAsyncYield (Core.cs): WWW implements it; a coroutine yielding it resumes once IsDone (while one
//   waits, a frame takes up to FrameTime of real time, so a request has time to finish).
// - Component (Component.cs): OnEngineAwake/Enable/Disable/Destroy/Frame hooks and CopyFrom (Instantiate's
//   copy); Object.OnCloned for non-GameObject objects Instantiate copies. Instantiate copies fields as
//   Unity: Objects of the copied tree remapped, other Objects shared, List/arrays/[Serializable] game
//   classes copied, UnityEventBase through its Copy(), delegates and [NonSerialized] fields not copied,
//   other references (Dictionary...) shared. Fields of private state are copied too (not only serialized).
// - Renderer visibility: whether a Renderer is in the main camera's view (bounds: transform position, half
//   the lossy scale), checked at the end of each frame.
// - Host.Send/SendAll/Call: message dispatch by name (private or public methods of any MonoBehaviour).
// - Camera.main needs the tag "MainCamera" (as Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        public static string DataPath;
        public static string PersistentDataPath;
        public static Action<string> SceneBuilder;
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform Platform = RuntimePlatform.IPhonePlayer;    // Application.platform
        public static SystemLanguage Language = SystemLanguage.English;           // Application.systemLanguage
        public static event Action TweenStep;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_PendingDestroys = new List<Object>();
        internal static readonly List<(Object, double)> s_DelayedDestroys = new List<(Object, double)>();
        static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly Dictionary<Component, bool> s_Visible = new Dictionary<Component, bool>();
        static readonly Stopwatch s_FrameWatch = new Stopwatch();
        static double s_FixedAccum;
        internal static GameObject PointerOverUI;

        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.IsAsset)
                    yield return go;
        }

        // The player quits: OnApplicationQuit to every live behaviour, as Unity sends it.
        public static void Quit()
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && !mb.m_GameObject.IsAsset)
                    Call(mb, "OnApplicationQuit");
        }

        // A new component (AddComponent, Instantiate).
        internal static void Register(Component c)
        {
            s_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                s_StartQueue.Add(mb);
                s_Behaviours.Add(mb);
                mb.m_Frame = FrameMethods(mb.GetType());
            }
        }

        // ---- input ----
        public static void Touch(Vector2 screenPos)
        {
            Input.s_Queue.Enqueue(new Input.PointerFrame { Phase = TouchPhase.Began, Position = screenPos });
            Input.s_Queue.Enqueue(new Input.PointerFrame { Phase = TouchPhase.Ended, Position = screenPos });
        }

        public static void Click(GameObject target)
        {
            var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Input.s_Queue.Enqueue(new Input.PointerFrame { Phase = TouchPhase.Began, Position = center, UI = target });
            Input.s_Queue.Enqueue(new Input.PointerFrame { Phase = TouchPhase.Ended, Position = center, UI = target });
        }

        public static void BeginDrag(GameObject target)
        {
            Input.s_Queue.Enqueue(new Input.PointerFrame { Drag = true, UI = target });
        }

        static void DeliverPointer()
        {
            Input.PointerFrame? f = Input.NextFrame();
            PointerOverUI = f.HasValue && !f.Value.Drag ? f.Value.UI : null;
            if (!f.HasValue || f.Value.UI == null || !f.Value.UI.activeInHierarchy)
                return;
            GameObject target = f.Value.UI;
            if (f.Value.Drag)
                foreach (var h in Handlers<IBeginDragHandler>(target))
                    Guard(() => h.OnBeginDrag(new PointerEventData(EventSystem.current)));
            else if (f.Value.Phase == TouchPhase.Ended)
                foreach (var h in Handlers<IPointerClickHandler>(target))
                    Guard(() => h.OnPointerClick(new PointerEventData(EventSystem.current)));
        }

        // The handlers on the first object from target up its parents that has any (Unity's ExecuteHierarchy).
        static List<T> Handlers<T>(GameObject target) where T : class
        {
            var list = new List<T>();
            for (Transform t = target.transform; t != null && list.Count == 0; t = t.m_Parent)
                foreach (var c in t.gameObject.m_Components.ToArray())
                    if (c is T h && !c.m_Destroyed && (!(c is Behaviour b) || b.enabled))
                        list.Add(h);
            return list;
        }

        // ---- frames ----
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
                Step();
        }

        public static void Step()
        {
            s_FrameWatch.Restart();
            Time.s_frameCount++;
            float dt = FrameTime * Time.s_timeScale;
            Time.s_deltaTime = dt;
            Time.s_unscaledDeltaTime = FrameTime;
            Time.s_time += dt;
            Time.s_unscaledTime += FrameTime;

            DeliverPointer();
            RunStarts();
            if (Time.s_timeScale > 0f)
            {
                s_FixedAccum += dt;
                while (s_FixedAccum >= Time.fixedDeltaTime - 1e-6)
                {
                    s_FixedAccum -= Time.fixedDeltaTime;
                    Time.s_fixedTime += Time.fixedDeltaTime;
                    Time.s_deltaTime = Time.fixedDeltaTime;
                    Phase(0);
                    Guard(() => Physics2D.Simulate(Time.fixedDeltaTime));
                    Time.s_deltaTime = dt;
                    RunStarts();
                }
            }
            Phase(1);
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (!Object.Alive(c.m_Owner) || !c.m_Owner.gameObject.IsLive) c.m_Done = true;
                else if (c.Ready()) c.Advance();
            }
            RunStarts();
            Phase(2);
            Guard(() => TweenStep?.Invoke());
            EngineFrame();
            EndOfFrame();
        }

        static readonly string[] s_FrameMessages = { "FixedUpdate", "Update", "LateUpdate" };
        static readonly Dictionary<Type, MethodInfo[]> s_FrameMethods = new Dictionary<Type, MethodInfo[]>();

        // A class's FixedUpdate, Update and LateUpdate (null where it has none).
        static MethodInfo[] FrameMethods(Type type)
        {
            if (s_FrameMethods.TryGetValue(type, out var found))
                return found;
            found = new MethodInfo[s_FrameMessages.Length];
            for (int i = 0; i < found.Length; i++)
                foreach (var m in Methods(type, s_FrameMessages[i]))
                    if (m.Param == null)
                    {
                        found[i] = m.Method;
                        break;
                    }
            return s_FrameMethods[type] = found;
        }

        // FixedUpdate (0), Update (1) or LateUpdate (2) of every started, enabled, live behaviour.
        static void Phase(int message)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                MethodInfo m = mb.m_Frame[message];
                if (m == null || !mb.m_Started || mb.m_Destroyed || !mb.m_Enabled || !mb.m_GameObject.IsLive)
                    continue;
                try { m.Invoke(mb, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }

        // Start, once, for each behaviour that is awake, enabled and live (and for those those Starts make).
        static void RunStarts()
        {
            for (int round = 0; round < 16 && s_StartQueue.Count > 0; round++)
            {
                var batch = s_StartQueue;
                s_StartQueue = new List<MonoBehaviour>();
                bool any = false;
                foreach (var mb in batch)
                {
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    if (!mb.m_Awoken || !mb.m_Enabled || !mb.m_GameObject.IsLive)
                    {
                        s_StartQueue.Add(mb);
                        continue;
                    }
                    mb.m_Started = true;
                    any = true;
                    Call(mb, "Start");
                }
                if (!any) break;
            }
        }

        static void EngineFrame()
        {
            Camera cam = Camera.main;
            foreach (var c in s_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                bool live = c.m_GameObject.IsLive;
                if (live && c.IsEnabled)
                {
                    try { c.OnEngineFrame(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                if (!(c is Renderer)) continue;
                Vector3 s = c.transform.lossyScale;
                bool visible = live && c.IsEnabled && cam != null &&
                               cam.Sees(c.transform.position, new Vector2(Math.Abs(s.x) / 2f, Math.Abs(s.y) / 2f));
                s_Visible.TryGetValue(c, out bool was);
                if (visible == was) continue;
                s_Visible[c] = visible;
                if (live)
                    SendAll(c.m_GameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null, false);
            }
        }

        static void EndOfFrame()
        {
            for (int i = s_DelayedDestroys.Count - 1; i >= 0; i--)
                if (Time.s_time >= s_DelayedDestroys[i].Item2 - 1e-6)
                {
                    Object.Destroy(s_DelayedDestroys[i].Item1);
                    s_DelayedDestroys.RemoveAt(i);
                }
            while (s_PendingDestroys.Count > 0)
            {
                var batch = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (var o in batch)
                    Guard(o.DestroyNow);
            }
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Behaviours.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            if (s_Visible.Count > 0)
                foreach (var c in new List<Component>(s_Visible.Keys))
                    if (c.m_Destroyed) s_Visible.Remove(c);
        }

        // Destroys now every scene root (scene change).
        internal static void DestroySceneObjects()
        {
            foreach (var go in SceneObjects())
                if (go.transform.m_Parent == null)
                    Guard(go.DestroyNow);
        }

        // Destroys every scene object (prefab assets stay loaded), zeroes time, time scale 1, clears input
        // and physics state, seeds Random again.
        public static void Reset()
        {
            DestroySceneObjects();
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Behaviours.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.Clear();
            s_StartQueue.Clear();
            s_PendingDestroys.Clear();
            s_DelayedDestroys.Clear();
            s_Visible.Clear();
            s_FixedAccum = 0;
            PointerOverUI = null;
            Time.s_time = Time.s_unscaledTime = Time.s_fixedTime = 0;
            Time.s_deltaTime = Time.s_unscaledDeltaTime = 0f;
            Time.s_frameCount = 0;
            Time.s_timeScale = 1f;
            Time.fixedDeltaTime = FrameTime;
            Input.Reset();
            Physics2D.Reset();
            Random.s_rng = new System.Random(0);
        }

        // ---- messages ----
        // A message method: the parameter's type, or null when it takes none.
        struct Message
        {
            public MethodInfo Method;
            public Type Param;
        }

        static readonly Dictionary<(Type, string), Message[]> s_Methods = new Dictionary<(Type, string), Message[]>();

        // The methods of that name a behaviour's class declares (most derived first), private ones too,
        // taking no parameter or one.
        static Message[] Methods(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var found))
                return found;
            var list = new List<Message>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length < 2)
                        list.Add(new Message { Method = m, Param = ps.Length == 1 ? ps[0].ParameterType : null });
                }
            return s_Methods[(type, name)] = list.ToArray();
        }

        // A message without argument (Awake, Update...); MonoBehaviours only.
        internal static void Call(Component c, string name)
        {
            if (c is MonoBehaviour mb)
                Send(mb, name, null, false);
        }

        // Calls the behaviour's method of that name taking no parameter or (hasArg) one that accepts arg;
        // false if it has none. An exception is logged; an IEnumerator result runs as a coroutine.
        internal static bool Send(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            foreach (var m in Methods(mb.GetType(), name))
            {
                object[] args = null;
                if (m.Param != null)
                {
                    if (!hasArg || (arg == null ? m.Param.IsValueType : !m.Param.IsInstanceOfType(arg))) continue;
                    args = new[] { arg };
                }
                try
                {
                    if (m.Method.Invoke(mb, args) is IEnumerator routine && !mb.m_Destroyed && mb.m_GameObject.IsLive)
                        mb.StartCoroutine(routine);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
                return true;
            }
            return false;
        }

        internal static bool SendAll(GameObject go, string name, object arg, bool hasArg = true)
        {
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                    any |= Send(mb, name, arg, hasArg);
            return any;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Lets a pending request (IAsyncYield) finish within this frame's share of real time.
        internal static bool AwaitReal(IAsyncYield a)
        {
            while (!a.IsDone && s_FrameWatch.Elapsed.TotalSeconds < FrameTime)
                System.Threading.Thread.Sleep(1);
            return a.IsDone;
        }
    }
}
