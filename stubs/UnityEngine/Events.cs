// Stand-in for the Unity engine's events (UnityEngine.Events): UnityAction and UnityEvent with
// runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() { listeners.Clear(); }

        public int GetListenerCount() { return listeners.Count; }

        protected void InvokeAll(params object[] args)
        {
            foreach (Delegate d in listeners.ToArray())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(arg0, arg1); }
    }
}
