/*
 * Calls LevelSelection.startDialog at start, then loads MainMenu three seconds later from a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class SplashScene : MonoBehaviour {
	// Use this for initialization
	void Start () {
        LevelSelection.startDialog();
        StartCoroutine(lateStart());
    }

    IEnumerator lateStart()
    {
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel("MainMenu");
    }
}
