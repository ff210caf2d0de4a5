/*
 * Animator state behaviour that loads the GameOver scene when its state is exited.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGameBehaviour : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SceneManager.LoadScene("GameOver");

    }
}
