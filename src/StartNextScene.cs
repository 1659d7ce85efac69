/*
 * Logs a GameAnalytics start-progression event for the splash screen, waits a set number of
 * seconds, then loads the scene at the configured build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class StartNextScene : MonoBehaviour
{
    public int mNextScene = 1;
    public float mPlaySceneInSeconds = 6f;


    void Start()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Splash Screen");
        StartCoroutine(PlayScene());
    }

    IEnumerator PlayScene()
    {
        // WaitForSeconds uses scaled time, so a Time.timeScale of zero stalls this wait.
        yield return new WaitForSeconds(mPlaySceneInSeconds);

        SceneManager.LoadScene(mNextScene);
    }
}
