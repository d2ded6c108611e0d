// Stand-in for UnityEngine.Events (Unity's engine, which does not run here): listener lists that
// Instantiate copies with their targets pointed at the copies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        List<Delegate> calls = new List<Delegate>();

        protected void Add(Delegate call) => calls.Add(call);
        protected void Remove(Delegate call) => calls.Remove(call);
        protected Delegate[] Calls => calls.ToArray();
        public void RemoveAllListeners() => calls.Clear();

        /// <summary>
        /// Unlike Unity, where listeners added with AddListener are not serialized and so never
        /// reach an instantiated copy, this copy keeps every call and points those whose target was
        /// copied at that copy.
        /// </summary>
        internal UnityEventBase Copy(Dictionary<object, object> copies)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(call => call.Target != null && copies.TryGetValue(call.Target, out var target)
                ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in Calls) call();
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        public void AddListener(UnityAction<T> call) => Add(call);
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction<T> call) => Remove(call);
        public void Invoke(T arg)
        {
            foreach (Delegate call in Calls)
            {
                if (call is UnityAction<T> action) action(arg);
                else ((UnityAction)call)();
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in Calls) call(arg0, arg1);
        }
    }
}
