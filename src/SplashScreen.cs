/*
 * Initializes GameAnalytics in Awake. EnableLoading shows the first child and, after five seconds,
 * loads the next scene in build order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashScreen : MonoBehaviour {

    void Awake()
    {
        GameAnalyticsSDK.GameAnalytics.Initialize();

    }
	void Start () {
       
    }

    public void EnableLoading()
    {
        transform.GetChild(0).gameObject.SetActive(true);

        StartCoroutine(LoadingWait());
    }

    IEnumerator LoadingWait()
    {
        yield return new WaitForSeconds(5f);

        Application.LoadLevel(Application.loadedLevel +1);
    }

}
