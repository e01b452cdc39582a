// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): the script lifecycle
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) { owner = go; }

        internal GameObject Owner { get { return owner; } }

        /// <summary>Like the engine, a destroyed component has no object to give.</summary>
        public GameObject gameObject
        {
            get
            {
                if (destroyed)
                {
                    throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
                }
                return owner;
            }
        }

        /// <summary>
        /// Unlike gameObject, this gives the transform even after the component is destroyed, where
        /// Unity throws MissingReferenceException.
        /// </summary>
        public Transform transform { get { return owner.transform; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }

        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour b && Owner.Live && b.awoken)
                {
                    if (value)
                    {
                        b.CallEnable();
                    }
                    else
                    {
                        b.CallDisable();
                    }
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && Owner.Live; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal void Activated()
        {
            if (destroyed || !Owner.Live)
            {
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Player.Call(this, "Awake");
            }
            if (enabled && Owner.Live && !destroyed)
            {
                CallEnable();
            }
        }

        internal void Deactivated()
        {
            CallDisable();
            StopAllCoroutines();
        }

        internal void CallEnable()
        {
            if (!enableCalled)
            {
                enableCalled = true;
                Player.Call(this, "OnEnable");
            }
        }

        internal void CallDisable()
        {
            if (enableCalled)
            {
                enableCalled = false;
                Player.Call(this, "OnDisable");
            }
        }

        internal void Destroyed()
        {
            StopAllCoroutines();
            if (awoken)
            {
                Player.Call(this, "OnDestroy");
            }
            destroyed = true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!Owner.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                c.done = true;
            }
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        float resumeAt;
        int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done)
            {
                return false;
            }
            switch (waitFor)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= resumeAt - 0.0001f;
                case Coroutine other:
                    return !endOfFrame && Time.frameCount > yieldFrame && other.done;
                case CustomYieldInstruction custom:
                    return !endOfFrame && Time.frameCount > yieldFrame && !custom.keepWaiting;
                default:
                    return !endOfFrame && Time.frameCount > yieldFrame;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w)
                {
                    resumeAt = Time.time + w.seconds;
                }
                return;
            }
        }

        void Finish()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
