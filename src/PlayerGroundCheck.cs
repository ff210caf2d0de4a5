/*
 * Reports the player as grounded while its trigger overlaps at least one object that has a
 * SpriteShapeRenderer. Each such object is stored once and removed on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.U2D;

public class PlayerGroundCheck : MonoBehaviour
{
    List<GameObject> currentCollisions = new List<GameObject>();

    public bool IsColliding {
        get { return currentCollisions.Count > 0; }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.GetComponent<SpriteShapeRenderer>() != null && !currentCollisions.Contains(other.gameObject)) {
            currentCollisions.Add(other.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D other) {
            // Remove does nothing for objects that were never added.
            currentCollisions.Remove(other.gameObject);
    }
}
