/*
 * Applies movement, jumping and hammer attacks to the player's Rigidbody2D and feeds its velocity
 * to the Animator. PlayerMovement calls Move from FixedUpdate. Move jumps only when grounded and
 * not attacking, sets walk speed from input, and damps horizontal velocity once input stops.
 * Attack runs a coroutine that blocks walking and jumping for 0.7 seconds and then raises
 * hammerHitEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TALVADOR;

public class PlayerController : MonoBehaviour
{
    public GameEvent hammerHitEvent;
    public PlayerGroundCheck playerGroundCheck;
    public Animator animator;
    public FloatVariable walkSpeed;
    public FloatVariable jumpStrength;
    public FloatVariable walkDamping;

    Rigidbody2D r;
    bool isWalking = false;
    bool isAttacking = false;
    float timeWithoutWalk;

    // Start is called before the first frame update
    void Start()
    {
        r = GetComponent<Rigidbody2D>();
    }

    public void Move(bool left, bool right, bool jump)
    {
        if (playerGroundCheck.IsColliding & jump && !isAttacking)
        {
            r.velocity = new Vector2(r.velocity.x, jumpStrength.Value);
            animator.SetBool("jumping", true);
        } else if(playerGroundCheck.IsColliding) {
            animator.SetBool("jumping", false);
        }

        if (left && !isAttacking)
        {
            timeWithoutWalk = 0;
            isWalking = true;
            // Speed is scaled by fixedDeltaTime*1000: a walkSpeed of 0.3 with a 0.02 s step gives
            // 6 units per second.
            r.velocity = new Vector2(-walkSpeed.Value * Time.fixedDeltaTime * 1000, r.velocity.y);
        }

        if (right && !isAttacking)
        {
            timeWithoutWalk = 0;
            isWalking = true;
            r.velocity = new Vector2(walkSpeed.Value * Time.fixedDeltaTime * 1000, r.velocity.y);
        }

        if (!left && !right)
        {
            isWalking = false;
        }

        if (!isWalking) {
            timeWithoutWalk += Time.fixedDeltaTime;
        }
        // halfForSecond falls from 1 to 0 over half a second without input: it is 0.8 at 0.1 s and
        // 0 from 0.5 s, which stops horizontal motion. While walking it stays 1, so only
        // walkDamping applies.
        float halfForSecond = Mathf.Max(0, (.5f - timeWithoutWalk)*2);
        r.velocity = new Vector3(r.velocity.x * walkDamping.Value * halfForSecond, r.velocity.y);
    }

    public void Attack()
    {
        StartCoroutine(DoAttack());
    }

    IEnumerator DoAttack() {
        if (!isAttacking && !animator.GetBool("jumping"))
        {
            isAttacking = true;
            animator.SetTrigger("hammerTime");
            yield return new WaitForSeconds(0.7f);

            hammerHitEvent.Raise();
            isAttacking = false;
        }
    }

    void FixedUpdate() {
        animator.SetFloat("xSpeedAbs", Mathf.Abs(r.velocity.x));
        animator.SetFloat("ySpeed", r.velocity.y);
    }
}
