/*
 * Swaps between two background objects for the length of a free-spin round. It subscribes to the
 * free-spin start and end events in Start and unsubscribes in OnDestroy.
 */
using Game.SlotGame.Server;
using UnityEngine;
using static Constants;

public class ReelModeChanger : MonoBehaviour
{
    public GameObject oldBG, newBG;
   
    void Start()
    {
        EventManager.FreeSpinStartEvent += FreeSpinStart;
        EventManager.FreeSpinEndEvent += FreeSpinComplete;
    }

    void FreeSpinStart()
    {
        if (newBG != null)
        {
            oldBG.SetActive(false);
            newBG.SetActive(true);
        }
    }

    void FreeSpinComplete()
    {
        Resetui();
    }

    void OnEnable()
    {
        Resetui();
    }

    void Resetui()
    {
        // Only newBG is null-checked, so oldBG must be assigned whenever newBG is.
        if (newBG != null)
        {
            oldBG.SetActive(true);
            newBG.SetActive(false);
        }
    }

    void OnDestroy()
    {
        Resetui();
        EventManager.FreeSpinStartEvent -= FreeSpinStart;
        EventManager.FreeSpinEndEvent -= FreeSpinComplete;
    }
}
