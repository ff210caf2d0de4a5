/*
 * Loads a scene behind a fade. It blocks input, raises the fade-in event and waits fadeInDuration
 * in unscaled time, then unblocks input and loads the named scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TALVADOR;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public BooleanVariable isInputBlocked;
    public GameEvent fadeInEvent;
    public FloatVariable fadeInDuration;

    public void GoToLevel(string levelName) {
        StartCoroutine(GoToLevelRoutine(levelName));
    }

    public IEnumerator GoToLevelRoutine(string levelName)
    {
        
        isInputBlocked.SetValue(true);
        fadeInEvent.Raise();

        yield return new WaitForSecondsRealtime(fadeInDuration.Value);
        isInputBlocked.SetValue(false);
        SceneManager.LoadScene(levelName);

    }
}
