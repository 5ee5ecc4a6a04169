/*
 * Starts loading the next scene in build order asynchronously as soon as this object starts, and
 * waits for the load to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour {

	IEnumerator Start() {
        AsyncOperation operation = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
        yield return operation;
    }
}
