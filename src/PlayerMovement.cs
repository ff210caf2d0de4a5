/*
 * Reads player input each frame unless isInputBlocked is set, and hands it to PlayerController.
 * Attack and action presses act at once. A jump press is latched in Update and consumed by the
 * next FixedUpdate call to Move.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TALVADOR;

public class PlayerMovement : MonoBehaviour
{
    public GameEvent actionEvent;
    public BooleanVariable isInputBlocked;

    PlayerController controller;
    Rigidbody2D r;
    float horizontalMove;
    bool jump;


    void Start()
    {
        controller = GetComponent<PlayerController>();
        r = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (!isInputBlocked.Value)
        {
            horizontalMove = Input.GetAxisRaw("Horizontal");
            
            if (Input.GetButtonDown("Jump"))
            {
                jump = true;

            }

            if (Input.GetButtonDown("HammerHit"))
            {
                controller.Attack();
            }

            if (Input.GetButtonDown("Action"))
            {
                actionEvent.Raise();
            }
        }
        // Flips the sprite only when moving faster than 1 unit per second against the sign of the
        // x scale, so small drift does not flip it.
        if (Mathf.Abs(r.velocity.x) > 1f && transform.localScale.x * r.velocity.x < 0)
        {
            transform.localScale = new Vector3(
                -transform.localScale.x,
                transform.localScale.y,
                transform.localScale.z);
        }
    }

    void FixedUpdate()
    {
        if (!isInputBlocked.Value)
        {
            controller.Move(
                horizontalMove < 0,
                horizontalMove > 0,
                jump);

            jump = false;

            
        }
    }
}
