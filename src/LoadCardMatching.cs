/*
 * Keeps its GameObject in a static field so static calls can show or hide it; Awake stores and
 * hides it, and OnDestroy clears the reference.
 */
using UnityEngine;

public class LoadCardMatching : MonoBehaviour {

    private static GameObject loadCardMatching;

    private System.Action callBack;

    void Awake()
    {
        loadCardMatching = gameObject;
        loadCardMatching.SetActive(false);
    }

    public static void ActivateCardMatching()
    {
        loadCardMatching.SetActive(true);
    }


    public static void DeactivateCardMatching()
    {
        loadCardMatching.SetActive(false);
    }


    public void DeactiveCardMatchGame()
    {
        DeactivateCardMatching();
    }

    void OnDestroy()
    {
        loadCardMatching = null;
    }

}
