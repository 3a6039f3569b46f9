// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent/UnityEvent<T0>, holding runtime
// listeners and calling them in the order they were added (a snapshot, so changes made by a listener
// take effect on the next Invoke).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized, like Unity's (Instantiate does not copy them).
        [NonSerialized]
        private List<Delegate> _calls;

        protected void AddCall(Delegate call)
        {
            if (call == null)
                return;
            if (_calls == null)
                _calls = new List<Delegate>();
            _calls.Add(call);
        }

        protected Delegate[] GetCalls()
        {
            return _calls == null ? Array.Empty<Delegate>() : _calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            if (_calls != null)
                _calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
