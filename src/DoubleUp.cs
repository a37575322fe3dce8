/*
 * Shows and hides the double up object through static methods, using a reference cached when the
 * object wakes and cleared when it is destroyed.
 */
using UnityEngine;
using Game.SlotGame;
using Model.Machine;

public class DoubleUp : MonoBehaviour
{

    private static GameObject doubleUp_go;
    void Awake()
    {
        doubleUp_go = gameObject;
        doubleUp_go.SetActive(false);
    }

    public static void Activate()
    {
        // During free spins, Activate does nothing.
        if (GameController.ControllerInstance.GameStates != GameStatesTypes.FreeSpin)
        {
            doubleUp_go.SetActive(true);
        }
    }

    public static void Deactivate()
    {
        doubleUp_go.SetActive(false);
    }

    void OnDestroy()
    {
        doubleUp_go = null;
    }

}
