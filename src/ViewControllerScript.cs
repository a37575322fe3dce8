/*
 * Builds the in-game UI from server data, putting UI prefabs under the UI camera object and effect
 * prefabs under the effects camera object, and then announces that loading is done. It also hides
 * and restores this view and the bottom panel around mini games.
 */
using UnityEngine;
using Network;
using Network.Data;

public class ViewControllerScript : MonoBehaviour
{
    /// <summary>
    /// Both camera objects are hidden from the inspector, so they must be assigned in code before
    /// InstantiateUiObjects runs.
    /// </summary>
    [HideInInspector] public GameObject UICameraObj;
    [HideInInspector] public GameObject EffectsCameraObj;

    public void InstantiateUiObjects(Network.Data.InGameUIServerData data ) 
    {
        for (int i = 0; i < data.UIObjectsArray.Length; i++)
        {
            NGUITools.AddChild(UICameraObj, data.UIObjectsArray[i]);
        }

        for (int i = 0; i < data.EffectObjectsArray.Length; i++)
        {
            GameObject go = Instantiate(data.EffectObjectsArray[i], new Vector3(0, 0, 0),
                Quaternion.identity) as GameObject;
            go.transform.parent = EffectsCameraObj.transform;
            // Each effect is parented first and then moved to the parent's local origin.
            go.transform.localPosition = new Vector3(0, 0, 0);
        }

        // Raised only after every UI and effect object has been added.
        EventManager.UIInGameLoaded();
    }

    public void MiniGameStarted()
    {
        // BroadcastMessage reaches every component under the UI camera object.
        UICameraObj.BroadcastMessage("BonusGameExited");
        gameObject.SetActive(false);
        BottomPanelScript.DeactiveBottomPanel();
    }

    public void MininGameStopped( float lTotalCoins , float lTotalDiamonds ,int lWinninedCoins)
    {
        BottomPanelScript.ActiveBottomPanel();
        gameObject.SetActive(true);
    }

    public void ChangeSpinButtonText()
    {
        UICameraObj.BroadcastMessage("BonusGameExited");
    }


}
