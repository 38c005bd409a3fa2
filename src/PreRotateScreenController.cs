/*
 * Forces landscape-left, waits one second, then loads AutoDetectScene in the background and
 * activates it once loading reports 0.9.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreRotateScreenController:MonoBehaviour
{
    private AsyncOperation async;
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        StartCoroutine(loadCoroutine());
    }

    IEnumerator loadCoroutine()
    {
        yield return new WaitForSeconds(1);
        Debug.Log("Loading starts");

        async = SceneManager.LoadSceneAsync("AutoDetectScene");
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            Debug.Log("progress = " + async.progress);
            // With allowSceneActivation off, Unity holds progress at 0.9 until activation is
            // allowed, so the exact comparison matches that stall point.
            if (async.progress == 0.9f)
                async.allowSceneActivation = true;

            yield return null;
        }
    }
}
