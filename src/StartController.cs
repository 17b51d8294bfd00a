/*
 * Loads the Loading scene as soon as Start runs, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartController : MonoBehaviour
{
    private void Awake()
    {
    }

    void Start()
    {
        SceneManager.LoadScene("Loading");
    }

    private void OnDestroy()
    {
    }
}
