/*
 * Hides this object while a mini game runs and shows it again when the mini game ends, by
 * listening to two static events on EventManager.
 */
using UnityEngine;

public class DisableMainGameCameras : MonoBehaviour
{
    void Awake()
    {
        EventManager.MiniGameStartedEvent += DisableCameras;
        EventManager.MiniGameEndedEvent += EnableCameras;
    }

    void OnDestroy()
    {
        // Unsubscribing stops the static events from calling into a destroyed object.
        EventManager.MiniGameStartedEvent -= DisableCameras;
        EventManager.MiniGameEndedEvent -= EnableCameras;
    }

    void DisableCameras()
    {
        gameObject.SetActive(false);
    }

    void EnableCameras()
    {
        gameObject.SetActive(true);
    }
}
