// Plain stand-in for the Unity engine API, written from the client's calls.
// MonoBehaviour: the base of scripts. The frame loop (PlayerLoop) finds the messages Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by reflection on
// private, protected or public parameterless methods, and runs Invoke and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state, kept by PlayerLoop.
        internal bool m_awakeCalled;
        internal bool m_enableState;
        internal bool m_startCalled;
        internal bool m_startQueued;
        internal bool m_registered;
        internal MessageSet m_messages;
        internal Action m_update, m_lateUpdate;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (m_destroyed || m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            PlayerLoop.StopCoroutines(this, c => c == routine);
        }

        public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) => PlayerLoop.CancelInvokes(this, methodName ?? string.Empty);

        public bool IsInvoking(string methodName) => PlayerLoop.IsInvoking(this, methodName ?? string.Empty);
    }
}
