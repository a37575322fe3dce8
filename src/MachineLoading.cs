using UnityEngine;

/// <summary>
/// Full-screen blocking overlay with a turning spinner, shown while the game waits: a scene load,
/// a server reply, a store purchase. Activate(true) shows it and Activate(false) hides it; a
/// finished scene load also hides it, since the wait it covered is over.
/// </summary>
public class MachineLoading : MonoBehaviour
{
    /// <summary>
    /// The spinner image, turned while the overlay shows.
    /// </summary>
    public Transform Spinner;

    static MachineLoading instance;

    void Awake()
    {
        // Set in Awake so callers in any Start can already use it.
        instance = this;
        gameObject.SetActive(false);
    }

    public static void Activate(bool value)
    {
        instance.gameObject.SetActive(value);
    }

    void Update()
    {
        // Same turn rate as the server-wait LoadingIcon.
        Spinner.Rotate(new Vector3(0, 0, 1000 * Time.deltaTime), Space.Self);
    }

    void OnLevelWasLoaded(int level)
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
