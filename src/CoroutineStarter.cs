using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for static and plain classes. One instance lives for the whole session; when no
/// scene placed one, the first use creates it.
/// </summary>
public class CoroutineStarter : MonoBehaviour
{
    private static CoroutineStarter instance;

    public static CoroutineStarter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("CoroutineStarter").AddComponent<CoroutineStarter>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // A scene that places another starter while one is kept from an earlier scene keeps the
        // first, so coroutines already running on it go on.
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void RunStaticCoroutine(IEnumerator routine)
    {
        Instance.StartCoroutine(routine);
    }
}
