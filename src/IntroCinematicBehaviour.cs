/*
 * When its animator state exits, finds a LevelManager and starts its faded transition to
 * RoadToLevel1.
 */
using UnityEngine;
using TALVADOR;

public class IntroCinematicBehaviour : StateMachineBehaviour
{
    public GameEvent fadeOutEvent;

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        FindObjectOfType<LevelManager>().GoToLevel("RoadToLevel1");
    }
}
