using UnityEngine;
using System;
using System.Collections;
using Model.Machine;

/// <summary>
/// Collectible reward dialog, queued by WinTypeHandler when a celebration reaches 10 collected. It
/// shows the reward saved up for that celebration; Collect credits it, saves, and runs the
/// callback once (the queued step's continuation). WinTypeHandler clears the saved reward and
/// count right after Activate, so the amount is kept here.
/// </summary>
public class WinCelebrationDialogBox : MonoBehaviour
{
    /// <summary>
    /// One icon per collectible, indexed by (int)WinCelebration, the index celebrationCount uses.
    /// </summary>
    public GameObject[] CollectibleIcons;
    public UILabel RewardAmountLabel;
    public ParticleSystem BackCoinRain_Partical;
    public ParticleSystem FrontCoinRain_Partical;

    static GameObject WinCelebrationDialogBox_go;
    static WinCelebrationDialogBox instance;

    UITweener UITweenAlpha;
    Action callBack;
    long reward;
    bool isClicked = false;

    void Start()
    {
        // Activate reads these statics, so Start must have run before it is called.
        WinCelebrationDialogBox_go = gameObject;
        UITweenAlpha = transform.GetComponent<UITweener>();
        instance = this;
        WinCelebrationDialogBox_go.SetActive(false);
    }

    void OnEnable()
    {
        if (UITweenAlpha != null)
        {
            UITweenAlpha.PlayForward();
        }
    }

    public static void Activate(Action callBack, long reward)
    {
        Audiomanager.Audio.PlaySfx(SFX.Congrats);
        Audiomanager.Audio.PlaySfx(SFX.NewCollectBonus1);
        WinCelebrationDialogBox_go.SetActive(true);
        instance.callBack = callBack;
        instance.reward = reward;
        instance.isClicked = false;
        instance.ShowReward((int)SlotMachineBase.winCelebration);
    }

    void ShowReward(int celebration)
    {
        for (int index = 0; index < CollectibleIcons.Length; ++index)
        {
            CollectibleIcons[index].SetActive(index == celebration);
        }
        RewardAmountLabel.text = reward.ToString();
        BackCoinRain_Partical.enableEmission = true;
        FrontCoinRain_Partical.enableEmission = true;
    }

    /// <summary>
    /// Button: credits the reward once and saves.
    /// </summary>
    public void Collect()
    {
        if (isClicked)
        {
            return;
        }
        isClicked = true;
        EconomyManager.totalCoins += reward;
        EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 50);
        EconomyManager.SaveDataToFile(true);
        reward = 0;
        BackCoinRain_Partical.enableEmission = false;
        FrontCoinRain_Partical.enableEmission = false;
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
            Action pending = callBack;
            callBack = null;
            pending();
        }
    }

    void OnDestroy()
    {
        WinCelebrationDialogBox_go = null;
        instance = null;
    }
}
