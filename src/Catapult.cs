/*
 * Lets the player ride a catapult into another scene. Trigger callbacks track the player in range
 * and show a prompt. Throw starts a coroutine that parents the player to containedParent and turns
 * off its gravity and movement input. It then plays the throw animation, raises the fade event
 * after three seconds and loads targetSceneName after another 1.5 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TALVADOR;

public class Catapult : MonoBehaviour
{
    public string targetSceneName;
    public Animator animator;
    public Transform containedParent;
    public GameEvent fadeOutEvent;
    public GameObject tooltip;
    

    private Transform playerInRange;
    private bool throwing;

    public void Awake() {
        tooltip.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponent<PlayerController>())
        {
            playerInRange = other.transform;
            if (!throwing)
            {
                tooltip.SetActive(true);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<PlayerController>())
        {
            playerInRange = null;
            tooltip.SetActive(false);
        }
    }

    public void Throw() {
        // The player reference is passed by value when this is called, so leaving the trigger
        // afterwards does not stop a throw already started. With no player in range, or a throw
        // already running, the coroutine only waits until the end of the frame.
        StartCoroutine(DoThrow(playerInRange));
    }

    IEnumerator DoThrow(Transform playerInRange)
    {
        if (!throwing && playerInRange)
        {
            throwing = true;
            tooltip.SetActive(false);
            playerInRange.parent = containedParent;
            playerInRange.localPosition = Vector3.zero;
            playerInRange.GetComponent<Rigidbody2D>().gravityScale = 0;
            playerInRange.GetComponent<PlayerMovement>().enabled = false;
            animator.SetTrigger("Throw");
            yield return new WaitForSeconds(3);
            fadeOutEvent.Raise();
            yield return new WaitForSeconds(1.5f);
            SceneManager.LoadScene(targetSceneName);
            throwing = false;
        }

        yield return new WaitForEndOfFrame();

    }
}
