// Plain stand-in for the Unity engine API, written from the client's calls.
// UnityEvent: a list of listeners that Invoke calls in order. Listeners added at run time are
// not serialized, so a clone made by Instantiate starts with none, as in the engine.
// Persistent calls are the listeners a prefab holds (m_PersistentCalls, each a target object and a
// method name); Invoke calls them first, with the event's argument when the method takes one. In
// the prefab text format: onClick = {"m_PersistentCalls": [{"m_Target": ".", "m_MethodName": "Event_OnClick"}]}
// A GameObject target calls the method on the first of its components that has it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_listeners = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        [Serializable]
        internal class PersistentCall
        {
            public Object m_Target;
            public string m_MethodName;
            public Object m_Argument; // the object argument the prefab passes ("m_Argument": "./Pane"); a GameObject gives the parameter's component
            public int m_IntArgument; // passed instead when m_Mode is 3 (an int argument), as the engine's listener modes number it
            public bool m_BoolArgument; // passed instead when m_Mode is 6 (a bool argument)
            public int m_Mode;
        }

        internal void InvokePersistent(params object[] args)
        {
            var eventArgs = args;
            foreach (var call in m_PersistentCalls.ToArray())
            {
                args = call.m_Mode == 3 ? new object[] { call.m_IntArgument } : call.m_Mode == 6 ? new object[] { call.m_BoolArgument } : call.m_Argument != null ? new object[] { call.m_Argument } : eventArgs;
                var targets = call.m_Target is GameObject go ? go.GetComponents<Component>().Cast<object>() : new object[] { call.m_Target };
                foreach (var target in targets.Where(t => t != null))
                {
                    var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == call.m_MethodName && m.GetParameters().Length <= args.Length);
                    if (method == null) continue;
                    var ps = method.GetParameters();
                    method.Invoke(target, args.Take(ps.Length).Select((a, i) => a is GameObject g && typeof(Component).IsAssignableFrom(ps[i].ParameterType) ? g.GetComponent(ps[i].ParameterType) : a).ToArray());
                    break;
                }
            }
        }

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
            InvokePersistent();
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
            InvokePersistent(arg0);
            foreach (UnityAction<T0> d in Snapshot()) d(arg0);
        }
    }
}
