/*
 * Shows a progress bar while scene 1 loads in the background and holds activation until loading is
 * ready. Start runs DataManager.Load, LoadComplete must be called to begin the load, and LoadScene
 * later releases activation.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScreen : MonoBehaviour
{
    public Image Fill;
    

    AsyncOperation ao;

    void Start()
    {
        Debug.unityLogger.logEnabled = false;
        Debug.Log("SHOULD START!");
        DataManager.Load();
    }

    IEnumerator AsynchronousLoad (int scene)
    {
        Debug.Log("INUM START!");
        yield return null;
 
        ao = SceneManager.LoadSceneAsync(scene);
        // While activation is held, progress rises no higher than 0.9 until LoadScene sets this
        // true, so 0.9 is rescaled to a full bar.
        ao.allowSceneActivation = false;
 
        while (!ao.isDone) 
        {
            // [0, 0.9] > [0, 1]
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            Fill.rectTransform.localScale = new Vector3(progress, 1, 1);
            // Loading completed
            if (ao.progress == 0.9f)
            {
                Invoke("LoadScene", 0.5f);
                break;
            }
 
            yield return null;
        }
    }

    public void LoadScene()
    {
        ao.allowSceneActivation = true;
    }

    public void LoadComplete()
    {
        StartCoroutine(AsynchronousLoad(1));
    }

}
