/*
 * Singleton one-button message popup: ShowPopUp activates it with a title, message, button label
 * and optional OK callback, and OnButtonClick acts on the name of the pressed button. Awake
 * registers and hides it, and disabling it clears the callbacks.
 */
using UnityEngine;
using System;

public class GeneralPopUpSingle : MonoBehaviour {

    public UILabel message;
    public UILabel title;

    public UILabel okLbl;

	public static GeneralPopUpSingle instance;

    System.Action okCallBack;
    System.Action cancelCallBack;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        instance.gameObject.SetActive(false);
    }
    void OnDestroy()
    {
        instance = null;

    }


    public static void ShowPopUp(string title, string msg, string okLbl, System.Action okCallBack = null)
    {


        instance.gameObject.SetActive(true);

        instance.message.text = msg;
        instance.title.text = title;
        instance.okLbl.text = okLbl;
        instance.okCallBack = okCallBack;
    }
    void OnDisable()
    {
        okCallBack = null;
        cancelCallBack = null;
    }

    public void OnButtonClick(GameObject button)
    {
        switch (button.name)
        {
            case "CancelButton":
                // Nothing in this class gives cancelCallBack a non-null value, so a Cancel press
                // hides the popup.
                if (cancelCallBack != null)
                {
                    cancelCallBack();
                    cancelCallBack = null;
                }
                else
                    instance.gameObject.SetActive(false);



                break;
            case "OkButton":
                if (okCallBack != null)
                {
                    // Cleared before the call, so a callback that opens the popup again keeps its
                    // new OK action.
                    System.Action callBack = okCallBack;
                    okCallBack = null;
                    callBack();
                }
                else
                    instance.gameObject.SetActive(false);



                break;
        }
    }

}
