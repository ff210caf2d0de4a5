/*
 * Moves a shape between its starting pose and the pose of otherPosition when hit by the hammer. A
 * hit counts only while a Hammer-tagged collider is in its trigger, which the active tooltip
 * shows. OnHammerHit only swaps the target; FixedUpdate eases the position with SmoothDamp and
 * turns the rotation by at most 5 degrees per step. initialPosition and targetPosition are public
 * so TowerLevelManager can shift both when the shape wraps across the level.
 */
using UnityEngine;

public class HittableShape : MonoBehaviour
{
    public HittableShapeOtherPosition otherPosition;
    public GameObject tooltip;

    [HideInInspector]
    public Vector3 initialPosition;
    Quaternion initialRotation;
    [HideInInspector]
    public Vector3 targetPosition;
    Quaternion targetRotation;

    Vector3 currentVelocity = Vector3.zero;

    public void Start()
    {
        initialPosition = transform.position;
        initialRotation = transform.rotation;

        targetPosition = initialPosition;
        targetRotation = initialRotation;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Hammer")) {
            tooltip.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.CompareTag("Hammer")) {
            tooltip.SetActive(false);
        }
    }

    public void OnHammerHit()
    {
        if (tooltip.activeSelf) {

            // While the target is the start pose, a hit sends the shape to otherPosition; any
            // other target sends it back, so successive hits alternate.
            if (initialPosition == targetPosition && initialRotation == targetRotation)
            {
                if (!otherPosition) {
                    throw new System.Exception("The HittableShape has nowhere to go!!! Set the otherPosition");
                }

                targetPosition = otherPosition.transform.position;
                targetRotation = otherPosition.transform.rotation;
            }
            else
            {
                targetPosition = initialPosition;
                targetRotation = initialRotation;
            }
        }
    }

    void Update() {
        if (tooltip.activeSelf)
        {
            tooltip.transform.rotation = Quaternion.identity;
        }
    }

    void FixedUpdate()
    {
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref currentVelocity, .5f);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 5);
    }
}
