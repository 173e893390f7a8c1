// Plain stand-in for the Unity engine API, written from the client's prefabs.
// EventTrigger: the persistent calls a prefab lists per pointer event (m_Delegates, each an eventID
// and its callback) run when the host presses and releases on the object (EventSystem.PointerDown /
// PointerUp). In the prefab text format:
//   m_Delegates = [{"eventID": "PointerDown", "callback": {"m_PersistentCalls": [{"m_Target": ".", "m_MethodName": "Event_OnPointerDown"}]}}]
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerDown = 2, PointerUp = 3 }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<PointerEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerDown;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();

        void Execute(EventTriggerType id, PointerEventData eventData)
        {
            foreach (var entry in m_Delegates)
            {
                if (entry.eventID == id) entry.callback.Invoke(eventData);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);

        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
    }
}
