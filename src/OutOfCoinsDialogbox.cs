using UnityEngine;
using System;

/// <summary>
/// "Out of coins" / "almost out of coins" dialog. It shows the caller's message and offers the coin
/// shop; either button closes it and runs the callback once (a queued step's continuation).
/// </summary>
public class OutOfCoinsDialogbox : MonoBehaviour
{
    public UILabel MessageLabel;

    static GameObject OutOfCoinsDialogbox_go;
    static OutOfCoinsDialogbox instance;

    UITweener UITweenAlpha;
    Action callBack;
    bool isClicked = false;

    void Start()
    {
        // Activate reads these statics, so Start must have run before it is called.
        OutOfCoinsDialogbox_go = gameObject;
        UITweenAlpha = transform.GetComponent<UITweener>();
        instance = this;
        OutOfCoinsDialogbox_go.SetActive(false);
    }

    void OnEnable()
    {
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayForward();
        }
    }

    public static void Activate(string message, Action callBack = null)
    {
        Audiomanager.Audio.PlaySfx(SFX.WrongBonus_Corrected);
        // A spin pressed again right after closing must not be hidden by the previous close.
        instance.CancelInvoke("DelayForDeactive");
        OutOfCoinsDialogbox_go.SetActive(true);
        instance.MessageLabel.text = message;
        // A spin press while a queued warning is still open passes no callback; the queued one is
        // kept so the queue is still released when the player closes the dialog.
        instance.callBack = callBack ?? instance.callBack;
        instance.isClicked = false;
    }

    /// <summary>
    /// Button: closes the dialog and opens the coin shop.
    /// </summary>
    public void BuyCoins()
    {
        if (Close())
        {
            PurchaseDialogBox.ActiveDialogBox(true);
        }
    }

    /// <summary>
    /// Button: closes the dialog without buying.
    /// </summary>
    public void Deactive()
    {
        Close();
    }

    /// <summary>
    /// Fades the dialog out and runs the callback once; a second click does nothing.
    /// </summary>
    bool Close()
    {
        if (isClicked)
        {
            return false;
        }
        isClicked = true;
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayReverse();
        }
        // The 0.7 s delay lets the fade finish before the object is hidden.
        Invoke("DelayForDeactive", 0.7f);
        if (callBack != null)
        {
            Action pendingCallBack = callBack;
            callBack = null;
            pendingCallBack();
        }
        return true;
    }

    void DelayForDeactive()
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        OutOfCoinsDialogbox_go = null;
        instance = null;
    }
}
