/*
 * Its presence makes TowerLevelManager wrap the object horizontally when it leaves the level
 * trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class MirroredElement : MonoBehaviour
{
    private TowerLevelManager levelManager;
    private GameObject leftCopy;
    private GameObject rightCopy;

    private int levelWidth;
    private int spriteShapeHashCode;
}
