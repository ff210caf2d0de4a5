/*
 * Shakes a door, hides the player sprite after 0.25 s and reloads the active scene 1.25 s later.
 * In the Cinematics scene, pressing E, Space or Escape skips to RoadToLevel1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerTeleport : MonoBehaviour
{

    public IEnumerator AnimateRestartLevel(DoorComponent door)
    {
        door.Shake();
        yield return new WaitForSeconds(.25f);
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(1.25f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    private void Update()
    {
        if(SceneManager.GetActiveScene().name == "Cinematics")
        {
            if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape))
                SceneManager.LoadScene("RoadToLevel1");
        }
    }
}
