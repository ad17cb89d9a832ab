// Plain stand-in for UnityEngine.Events (UnityAction, UnityEvent): runtime listeners only.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listener list shared by the UnityEvent kinds; Invoke calls a snapshot, so listeners may
    /// add or remove listeners while it runs.
    /// </summary>
    public abstract class UnityEventBase
    {
        private readonly List<System.Delegate> _listeners = new List<System.Delegate>();

        protected void Add(System.Delegate call)
        {
            if (call != null)
            {
                _listeners.Add(call);
            }
        }

        protected System.Delegate[] Calls()
        {
            return _listeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void Invoke()
        {
            foreach (var call in Calls())
            {
                ((UnityAction)call)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in Calls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
