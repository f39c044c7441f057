// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase { }

    // Listeners added at run time are not serialized: a copied event starts with none, as in Unity.
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> calls;
        List<UnityAction> Calls => calls ??= new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call != null) Calls.Add(call);
        }

        public void RemoveListener(UnityAction call) => Calls.RemoveAll(c => c.Equals(call));
        public void RemoveAllListeners() => Calls.Clear();

        /// <summary>
        /// Runs only run-time listeners; Unity also runs persistent ones set in the Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (var c in Calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> calls;
        List<UnityAction<T0>> Calls => calls ??= new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            if (call != null) Calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call) => Calls.RemoveAll(c => c.Equals(call));
        public void RemoveAllListeners() => Calls.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (var c in Calls.ToArray()) c(arg0);
        }
    }
}
