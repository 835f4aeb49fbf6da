// Stand-in for Unity's MonoBehaviour: script base; messages, coroutines and Invoke are run by EngineLoop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal List<Coroutine> routines = new List<Coroutine>();
        private EngineLoop.Messages m_Messages;

        internal EngineLoop.Messages Messages => m_Messages ??= EngineLoop.MessagesOf(GetType());

        /// <summary>
        /// Not part of Unity's API: it clears the lifecycle flags, the destroyed mark and the
        /// coroutine list, and CloneTree calls it on each copied script so the copy does not carry
        /// over the original's engine state.
        /// </summary>
        internal void ResetEngineState()
        {
            destroyed = awoken = live = started = false;
            routines = new List<Coroutine>();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if ((object)go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartRoutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) c.stopped = true;
            routines.Clear();
        }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => CancelInvoke(null);

        public void CancelInvoke(string methodName)
        {
            foreach (EngineLoop.Invocation i in EngineLoop.invokes)
                if (ReferenceEquals(i.owner, this) && (methodName == null || i.name == methodName)) i.cancelled = true;
        }

        public bool IsInvoking() => IsInvoking(null);

        public bool IsInvoking(string methodName) =>
            EngineLoop.invokes.Exists(i => ReferenceEquals(i.owner, this) && !i.cancelled && !destroyed && (methodName == null || i.name == methodName));
    }
}
