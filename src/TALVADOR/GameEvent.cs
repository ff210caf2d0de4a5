/*
 * ScriptableObject event that calls OnEventRaised on each registered GameEventListener. Each
 * listener is stored at most once. Raise walks the list backwards so that a listener unregistering
 * during its response does not make the loop skip another.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALVADOR {
    [CreateAssetMenu()]
    public class GameEvent : ScriptableObject
    {
        readonly List<GameEventListener> eventListeners =
            new List<GameEventListener>();

        public void Raise() {

            for (int i = eventListeners.Count - 1; i >= 0; i--)
                eventListeners[i].OnEventRaised();
        }

        public void RegisterListener(GameEventListener listener) {
            if (!eventListeners.Contains(listener))
                eventListeners.Add(listener);
        }

        public void UnregisterListener(GameEventListener listener)
        {
            if (eventListeners.Contains(listener))
                eventListeners.Remove(listener);
        }
    }
}
