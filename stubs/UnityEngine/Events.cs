// Stand-in for UnityEngine.Events (Unity is not on this machine): UnityEvent holds its listeners
// and calls them in the order added. Instantiate copies listeners whose target lies in the cloned
// hierarchy pointed at the clone (as Unity does for persistent calls set in a scene).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        [SerializeField]
        List<TAction> listeners = new List<TAction>();

        public void AddListener(TAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(TAction call)
        {
            listeners.Remove(call);
        }

        protected TAction[] Calls => listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (UnityAction call in Calls)
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls)
            {
                call(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase<UnityAction<T0, T1, T2>>
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (UnityAction<T0, T1, T2> call in Calls)
            {
                call(arg0, arg1, arg2);
            }
        }
    }
}
