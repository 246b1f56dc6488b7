// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): runtime listener lists only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized, so Instantiate does not copy them (as in Unity).
        [NonSerialized] List<Delegate> m_Calls;

        List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

        protected void AddCall(Delegate call) { Calls.Add(call); }

        protected void RemoveCall(Delegate call) { Calls.RemoveAll(c => c.Equals(call)); }

        /// <summary>A copy, so listeners added or removed while invoking take effect next time.</summary>
        protected Delegate[] PrepareInvoke() { return Calls.ToArray(); }

        public void RemoveAllListeners() { Calls.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke() { foreach (UnityAction c in PrepareInvoke()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in PrepareInvoke()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> c in PrepareInvoke()) c(arg0, arg1); }
    }
}
