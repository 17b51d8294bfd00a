/*
 * Forwards Unity's lifecycle callbacks (Awake, Start, Update, pause, focus and destroy) to the
 * shared Global instance. It also loads scenes by build index and unloads unused assets
 * asynchronously with a completion callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalController : MonoBehaviour
{
    private Global _global;

    void Awake()
    {
        // Taken once in Awake, so every later callback reaches the same object.
        _global = Global.Instance;
        _global.Awake();
    }

    void Start()
    {
        _global.Start();
    }

    void Update()
    {
        _global.Update();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        _global.OnApplicationPause(pauseStatus);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        _global.OnApplicationFocus(focusStatus);
    }

    void OnDestroy()
    {
        _global.OnDestroy();
    }

    public void LoadNewScene(SceneName scene)
    {
        // The SceneName value is used as the scene's build index.
        SceneManager.LoadScene((int)scene);
    }

    public void UnloadUnusedAssets(Action callback)
    {
        StartCoroutine(UnloadUnusedAssetsAsync(callback));
    }

    private IEnumerator UnloadUnusedAssetsAsync(Action callback)
    {
        // The callback waits until the unload finishes; a null callback is allowed.
        yield return Resources.UnloadUnusedAssets();
        if (callback != null)
        {
            callback();
        }
    }
}
