/*
 * Shows a prompt while the player stands in the door trigger. Action works only while that prompt
 * is visible: it shakes the door, blocks input and raises the fade-in event. After waiting
 * fadeInDuration it raises the door's own Event and the fade-out event, then unblocks input a
 * quarter second later.
 */
using TALVADOR;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorComponent : MonoBehaviour
{
    public GameEvent Event;
    public GameObject tooltip;
    public Animator animator;
    public BooleanVariable isInputBlocked;
    public GameEvent fadeInEvent;
    public FloatVariable fadeInDuration;
    public GameEvent fadeOutEvent;
    public FloatVariable fadeOutDuration;

    // Start is called before the first frame update
    public void Start()
    {
        tooltip.SetActive(false);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<PlayerController>() != null)
        {
            tooltip.SetActive(true);
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<PlayerController>() != null)
        {
            tooltip.SetActive(false);
        }

    }

    public void Action()
    {
        if(tooltip.activeSelf) {
            StartCoroutine(PassThroughDoor(this));
        }
    }

    public IEnumerator PassThroughDoor(DoorComponent door)
    {
        door.Shake();
        isInputBlocked.SetValue(true);
        fadeInEvent.Raise();
        
        // Realtime waits let the transition finish even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(fadeInDuration.Value);

        Event.Raise();
        fadeOutEvent.Raise();

        yield return new WaitForSecondsRealtime(0.25f);

        isInputBlocked.SetValue(false);
    }

    public void Shake() {
        animator.SetTrigger("Shake");
    }
}
