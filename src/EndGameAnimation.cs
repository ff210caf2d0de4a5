/*
 * Tracks whether the player is inside this trigger. When OnAction is called in that state, it
 * hides the prompt and fires the EndGame trigger on the Animator of the same object.
 */
using UnityEngine;

public class EndGameAnimation : MonoBehaviour
{
    public GameObject tooltip;
    public bool hasPlayer;

    public void OnTriggerEnter2D(Collider2D other) {
        if (other.GetComponent<PlayerController>()) {
            hasPlayer = true;
            tooltip.SetActive(true);
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<PlayerController>())
        {
            tooltip.SetActive(false);
            hasPlayer = false;
        }
    }

    public void OnAction() {
        if (hasPlayer) {
            tooltip.SetActive(false);
            GetComponent<Animator>().SetTrigger("EndGame");
        }
    }
}
