using UnityEngine;
using System;
using System.Collections;
using Model.Machine;

/// <summary>
/// Side bar that slides in after a celebration to show the collectible it added (count out of 10),
/// then slides out by itself and runs the callback once (the queued step's continuation).
/// </summary>
public class SideBarCollectibles : MonoBehaviour
{
    /// <summary>
    /// One icon per collectible, indexed by (int)WinCelebration, the index celebrationCount uses.
    /// </summary>
    public GameObject[] CollectibleIcons;
    public UILabel CountLabel;

    /// <summary>
    /// How long the bar stays in before it slides out.
    /// </summary>
    public float ShowTime = 2.0f;

    static GameObject SideBarCollectibles_go;
    static SideBarCollectibles instance;

    UITweener SlideTween;
    Action callBack;

    void Start()
    {
        // Activate reads these statics, so Start must have run before it is called.
        SideBarCollectibles_go = gameObject;
        SlideTween = transform.GetComponent<UITweener>();
        instance = this;
        SideBarCollectibles_go.SetActive(false);
    }

    public static void Activate(Action callBack)
    {
        SideBarCollectibles_go.SetActive(true);
        instance.callBack = callBack;
        instance.ShowCollectible((int)SlotMachineBase.winCelebration);
        instance.StartCoroutine(instance.SlideInAndOut());
    }

    void ShowCollectible(int celebration)
    {
        Audiomanager.Audio.PlaySfx(SFX.NewCollectBonus1);
        for (int index = 0; index < CollectibleIcons.Length; ++index)
        {
            CollectibleIcons[index].SetActive(index == celebration);
        }
        // The count was already raised for this win, so a tenth collectible shows 10/10.
        CountLabel.text = "[00e6ff]" + EconomyManager.celebrationCount[celebration] + "[-]/10";
    }

    IEnumerator SlideInAndOut()
    {
        if (SlideTween != null)
        {
            SlideTween.PlayForward();
        }
        yield return new WaitForSeconds(ShowTime);
        if (SlideTween != null)
        {
            SlideTween.PlayReverse();
        }
        yield return new WaitForSeconds(0.7f);
        gameObject.SetActive(false);
        if (callBack != null)
        {
            Action pendingCallBack = callBack;
            callBack = null;
            pendingCallBack();
        }
    }

    void OnDestroy()
    {
        SideBarCollectibles_go = null;
        instance = null;
    }
}
