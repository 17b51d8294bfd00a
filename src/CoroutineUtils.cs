using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour, on an object kept across scenes.
/// </summary>
public class CoroutineUtils : MonoBehaviour
{
    private static CoroutineUtils _instance;

    public static CoroutineUtils Instance
    {
        get
        {
            if (_instance == null)
            {
                var gameObject = new GameObject("CoroutineUtils");
                DontDestroyOnLoad(gameObject);
                _instance = gameObject.AddComponent<CoroutineUtils>();
            }
            return _instance;
        }
    }
}
