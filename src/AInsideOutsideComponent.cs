/*
 * Base for components that TowerLevelManager switches between inside and outside looks.
 */
using UnityEngine;

public abstract class AInsideOutsideComponent : MonoBehaviour
{
    public abstract void SetInside();
    public abstract void SetOutside();
}
