/*
 * Registers with Event while enabled and unregisters when disabled, invoking Response each time
 * that event is raised. Event must be set before the component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;
using TALVADOR;

namespace TALVADOR {
    public class GameEventListener : MonoBehaviour
    {
        [Tooltip("Event to register with.")]
        public GameEvent Event;

        [Tooltip("Response to invoke when Event is raised.")]
        public UnityEvent Response;

        void OnEnable()
        {
            Event.RegisterListener(this);
        }

        void OnDisable()
        {
            Event.UnregisterListener(this);
        }

        public void OnEventRaised()
        {
            Response.Invoke();
        }
    }
}
