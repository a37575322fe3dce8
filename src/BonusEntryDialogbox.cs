using UnityEngine;
using System;

/// <summary>
/// "Bonus won" intro shown before a mini game, with coin rain and sliding texts. ControllerAbstract
/// queues Activate, then Deactivate 3 s later, then the mini game; both run their callback at
/// once, so the queue's own delays time the dialog.
/// </summary>
public class BonusEntryDialogbox : MonoBehaviour
{
    public ParticleSystem BackCoinRain_Partical;
    public ParticleSystem FrontCoinRain_Partical;
    public TweenAlpha DialogBox_TweenAlpha;
    public TweenPosition[] TextTweenPositions;

    /// <summary>
    /// Only one instance is expected; Activate and Deactivate use this static reference.
    /// </summary>
    static GameObject BonusEntryDialogbox_go;

    void Start()
    {
        BonusEntryDialogbox_go = gameObject;
        BonusEntryDialogbox_go.SetActive(false);
    }

    void OnEnable()
    {
        DialogBox_TweenAlpha.PlayForward();
        for (int index = 0; index < TextTweenPositions.Length; ++index)
        {
            TextTweenPositions[index].PlayForward();
        }
        // Coin rain starts 1 s after the dialog begins fading in.
        Invoke("ActiveCoinParticle", 1.0f);
    }

    public static void Activate(Action callBack = null)
    {
        Audiomanager.Audio.PlaySfx(SFX.Congrats);
        Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin2);
        BonusEntryDialogbox instance = BonusEntryDialogbox_go.GetComponent<BonusEntryDialogbox>();
        // A hide still pending from the previous showing must not close this one.
        instance.CancelInvoke("DelayForDeactive");
        BonusEntryDialogbox_go.SetActive(true);
        if (callBack != null)
        {
            callBack();
        }
    }

    public static void Deactivate(Action callBack = null)
    {
        BonusEntryDialogbox instance = BonusEntryDialogbox_go.GetComponent<BonusEntryDialogbox>();
        instance.CancelInvoke("ActiveCoinParticle");
        instance.DeactiveCoinParticle();
        instance.DialogBox_TweenAlpha.PlayReverse();
        // Hiding waits 2 s, so the fade-out can finish first.
        instance.Invoke("DelayForDeactive", 2.0f);
        if (callBack != null)
        {
            callBack();
        }
    }

    void DelayForDeactive()
    {
        for (int index = 0; index < TextTweenPositions.Length; ++index)
        {
            TextTweenPositions[index].ResetToBeginning();
        }
        BonusEntryDialogbox_go.SetActive(false);
    }

    void ActiveCoinParticle()
    {
        BackCoinRain_Partical.enableEmission = true;
        FrontCoinRain_Partical.enableEmission = true;
    }

    void DeactiveCoinParticle()
    {
        BackCoinRain_Partical.enableEmission = false;
        FrontCoinRain_Partical.enableEmission = false;
    }

    void OnDestroy()
    {
        BonusEntryDialogbox_go = null;
    }
}
