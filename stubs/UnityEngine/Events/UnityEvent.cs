// Stand-in for the Unity engine's UnityEvent and UnityAction: persistent (inspector) listeners, then runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> persistent = new(), calls = new();

        public void RemoveAllListeners() => calls.Clear();
        internal Delegate[] Listeners() => persistent.Concat(calls).ToArray();

        // A copy for Instantiate: the inspector listeners stay, runtime ones do not.
        internal UnityEventBase CloneKeepingPersistent()
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.persistent = new List<Delegate>(persistent);
            e.calls = new();
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        /// <summary>
        /// Unity has no runtime method by this name on UnityEvent; there, persistent listeners come
        /// from the inspector or the editor-only UnityEventTools.
        /// </summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void Invoke() { foreach (UnityAction a in Listeners()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void AddPersistentListener(UnityAction<T0> call) => persistent.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Listeners()) a(arg0); }
    }
}
