// Stand-in for UnityEvent and UnityAction (UnityEngine.Events): listener lists that Invoke calls in the order they were added.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// One call set in the editor (kept as data, so Instantiate points its target at the copy): a method of the target
    /// object with no argument or one constant argument. A destroyed target is not called.
    /// </summary>
    [Serializable]
    internal sealed class PersistentCall
    {
        public Object m_Target;
        public MethodInfo m_Method;
        public object m_Argument;

        public void Invoke()
        {
            if (!m_Target) return;
            try { m_Method.Invoke(m_Target, m_Method.GetParameters().Length == 0 ? null : new[] { m_Argument }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    /// <summary>Holds the persistent calls (the prefab reader adds them) and the runtime listeners; Invoke runs the persistent ones first.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        internal void AddPersistentCall(Object target, MethodInfo method, object argument)
        {
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_Method = method, m_Argument = argument });
        }

        protected void InvokePersistentCalls()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke();
        }

        protected void AddCall(Delegate call)
        {
            if (call != null) m_Calls.Add(call);
        }

        /// <summary>Removes every listener added from script.</summary>
        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        /// <summary>A copy, so a listener may add or remove listeners while the event runs.</summary>
        protected Delegate[] GetCalls()
        {
            return m_Calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            InvokePersistentCalls();
            foreach (Delegate d in GetCalls()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistentCalls();
            foreach (Delegate d in GetCalls()) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistentCalls();
            foreach (Delegate d in GetCalls()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}
