/*
 * Hides the sprite of a marker object that only supplies a target pose.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class HittableShapeOtherPosition : MonoBehaviour
{
    void Awake()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }
}
