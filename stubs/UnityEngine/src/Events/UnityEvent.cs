// Plain stand-in for the Unity engine API, written from the client's calls.
// UnityEvent: a list of listeners that Invoke calls in order. Listeners added at run time are
// not serialized, so a clone made by Instantiate starts with none, as in the engine.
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
        [NonSerialized] internal List<Delegate> m_listeners = new List<Delegate>();

        internal void Add(Delegate d)
        {
            if (d != null) m_listeners.Add(d);
        }

        internal void Remove(Delegate d) => m_listeners.Remove(d);

        public void RemoveAllListeners() => m_listeners.Clear();

        internal Delegate[] Snapshot() => m_listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (UnityAction d in Snapshot()) d();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> d in Snapshot()) d(arg0);
        }
    }
}
