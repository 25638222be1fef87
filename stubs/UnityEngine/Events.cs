// Stand-in for UnityEngine.Events (Unity is not on this machine): UnityAction delegates and UnityEvent
// lists of listeners, invoked in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Calls = new List<Delegate>();

        // Instantiate's copy: as in Unity, listeners added at run time are not copied.
        internal UnityEventBase Copy()
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.m_Calls = new List<Delegate>();
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke()
        {
            foreach (var d in m_Calls.ToArray())
                ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (var d in m_Calls.ToArray())
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
