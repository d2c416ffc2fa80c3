// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase<TAction> where TAction : System.Delegate
    {
        protected readonly List<TAction> calls = new List<TAction>();

        public void AddListener(TAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
    }

    // Listeners added or removed during Invoke take effect from the next Invoke, as in Unity.
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}
