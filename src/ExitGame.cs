/*
 * Quits the running application whenever Exit is called.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public void Exit() {
        Application.Quit();
    }
}
