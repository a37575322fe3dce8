/*
 * Singleton two-button modal: ShowPopUp fills the title, message, button labels and optional
 * callbacks, and OnButtonClick routes each press by the button object's name. While shown in scene
 * index 2 it sets Time.timeScale to 0, and disabling it restores 1 and drops both callbacks. It
 * also listens for server time-outs, and on id 5 it disconnects, shows the loading screen,
 * switches the login type to guest and closes popups.
 */
using UnityEngine;
using System;

public class GeneralPopUp : MonoBehaviour
{

    public UILabel message;
    public UILabel title;

    public UILabel okLbl;
    public UILabel cancelLbl;

    public static GeneralPopUp instance;

    System.Action okCallBack;
    System.Action cancelCallBack;



    private bool isFBRetryOpen = false;

    private bool connecting;

    // Use this for initialization
    void Awake()
    {
        // Registers itself before hiding, so the static ShowPopUp can still reach the inactive
        // object and reactivate it.
        instance = this;
        instance.gameObject.SetActive(false);
        Game.SlotGame.Server.ServerEvents.CONNECTION_BREAK += ServerEvents_CONNECTION_BREAK;
        Game.SlotGame.Server.ServerEvents.TIMED_OUT += HandleTIMED_OUT;


       
    }
    void OnEnable()
    {

        if (Application.loadedLevel == 2)
        {
            // Freezes scaled time while the popup is up; OnDisable sets it back to 1.
            Time.timeScale = 0.0f;
        }
    }
    private void OnSomeError()
    {
        isFBRetryOpen = false;
        Game.SlotGame.Server.API.Disconnect(true);
        MachineLoading.Activate(true);
        Logger.UnityLog("HandleTIMED_OUT");
        Game.SlotGame.Server.PlayerLocalData.LoginTypeProp = Game.SlotGame.Server.LoginType.GUEST;
        instance.SetActive(false);
        AndroidUtility.instance.CloseAllPopUps();
    }
    void HandleTIMED_OUT(int id)
    {
        if (id == 5)
        {
            OnSomeError();
        }
    }
    void OnDestroy()
    {
        instance = null;
        Game.SlotGame.Server.ServerEvents.CONNECTION_BREAK -= ServerEvents_CONNECTION_BREAK;
        Game.SlotGame.Server.ServerEvents.TIMED_OUT -= HandleTIMED_OUT;
    }
    void ServerEvents_CONNECTION_BREAK()
    {
    }

    public static void ShowPopUp(string title, string msg, string okLbl, string cancelLbl, System.Action okCallBack = null, System.Action cancelCallBack = null)
    {
        // Ignored while isFBRetryOpen is set, which leaves the current content and callbacks as
        // they are.
        if (!instance.isFBRetryOpen)
        {
            instance.gameObject.SetActive(true);

            instance.message.text = msg;
            instance.title.text = title;
            instance.okLbl.text = okLbl;
            instance.cancelLbl.text = cancelLbl;
            instance.okCallBack = okCallBack;
            instance.cancelCallBack = cancelCallBack;
        }
    }
    void OnDisable()
    {
        // Any way of hiding the popup discards pending callbacks, so a later ShowPopUp without
        // callbacks cannot fire old ones.
        okCallBack = null;
        cancelCallBack = null;
        connecting = false;
        Time.timeScale = 1.0f;
    }

    public void SetActive(bool value)
    {
        Logger.UnityLog("Active False");
        gameObject.SetActive(value);
    }

    public void OnButtonClick(GameObject button)
    {
        switch (button.name)
        {
            case "CancelButton":
                if (cancelCallBack != null)
                {
                    // The callback is cleared before it runs, so a callback that calls ShowPopUp
                    // keeps the new one, and a repeated click cannot run the old one twice; when a
                    // callback exists, the popup stays open unless that callback hides it.
                    System.Action callBack = cancelCallBack;
                    cancelCallBack = null;
                    callBack();
                }
                else if (isFBRetryOpen == false)
                    instance.gameObject.SetActive(false);




                break;
            case "OkButton":
                if (okCallBack != null)
                {
                    System.Action callBack = okCallBack;
                    okCallBack = null;
                    callBack();
                }
                else if (isFBRetryOpen == false)
                    instance.gameObject.SetActive(false);




                break;
        }
    }
}
