using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One-time house gift, queued by ControllerAbstract once the player passes level 3. Collecting
/// credits the gift coins, saves, and runs the callback once (the queued step's continuation).
/// </summary>
public class HouseGiftDialog : MonoBehaviour
{
    /// <summary>
    /// Coins given by the house; the same amount as the game's other free gifts (the Facebook gift
    /// and the rewarded-video reward).
    /// </summary>
    public long GiftCoins = 500000;

    public UILabel GiftAmountLabel;
    public ParticleSystem BackCoinRain_Partical;
    public ParticleSystem FrontCoinRain_Partical;

    static GameObject HouseGiftDialog_go;
    static HouseGiftDialog instance;

    UITweener UITweenAlpha;
    Action callBack;
    bool isClicked = false;

    void Start()
    {
        // Activate reads these statics, so Start must have run before it is called.
        HouseGiftDialog_go = gameObject;
        UITweenAlpha = transform.GetComponent<UITweener>();
        instance = this;
        HouseGiftDialog_go.SetActive(false);
    }

    void OnEnable()
    {
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayForward();
        }
    }

    public static void Activate(Action callBack)
    {
        Audiomanager.Audio.PlaySfx(SFX.Congrats);
        HouseGiftDialog_go.SetActive(true);
        instance.callBack = callBack;
        instance.isClicked = false;
        instance.GiftAmountLabel.text = instance.GiftCoins.ToString();
        // Coin rain starts one second after the fade-in begins, as in the level-up dialog.
        instance.Invoke("ActiveCoinParticle", 1.0f);
    }

    /// <summary>
    /// Button: credits the gift once, marks it as given and saves.
    /// </summary>
    public void Collect()
    {
        if (isClicked)
        {
            return;
        }
        isClicked = true;
        EconomyManager.totalCoins += GiftCoins;
        // The same flag ControllerAbstract checks; the gift is only ever given once.
        PlayerPrefs.SetInt("HouseGift", 1);
        EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 50);
        EconomyManager.SaveDataToFile(true);
        DeactiveCoinParticle();
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayReverse();
        }
        StartCoroutine(DelayDeactive());
    }

    /// <summary>
    /// Waits for the fade-out, hides the dialog, then runs the callback once.
    /// </summary>
    IEnumerator DelayDeactive()
    {
        yield return new WaitForSeconds(1.0f);
        gameObject.SetActive(false);
        if (callBack != null)
        {
            Action pendingCallBack = callBack;
            callBack = null;
            pendingCallBack();
        }
    }

    void ActiveCoinParticle()
    {
        BackCoinRain_Partical.enableEmission = true;
        FrontCoinRain_Partical.enableEmission = true;
    }

    void DeactiveCoinParticle()
    {
        CancelInvoke("ActiveCoinParticle");
        BackCoinRain_Partical.enableEmission = false;
        FrontCoinRain_Partical.enableEmission = false;
    }

    void OnDestroy()
    {
        HouseGiftDialog_go = null;
        instance = null;
    }
}
