using UnityEngine;
using UnityEngine.Events;
using TALVADOR;

/// <summary>
/// Raises the enter or exit GameEvent, and invokes the enter UnityEvent, only for colliders tagged
/// triggeredTag; any of them may be left unset.
/// </summary>
public class GameEvent2DTrigger : MonoBehaviour
{
    public GameEvent OnTriggerEnter2DGameEvent;
    public GameEvent OnTriggerExit2DGameEvent;
    public UnityEvent OnTriggerEnter2DUnityEvent;
    public string triggeredTag;

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag(triggeredTag) && OnTriggerEnter2DGameEvent != null) {
            OnTriggerEnter2DGameEvent.Raise();
        }
        if (other.CompareTag(triggeredTag) && OnTriggerEnter2DUnityEvent != null) {
            OnTriggerEnter2DUnityEvent.Invoke();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag(triggeredTag) && OnTriggerExit2DGameEvent != null)
        {
            OnTriggerExit2DGameEvent.Raise();
        }
    }
}
