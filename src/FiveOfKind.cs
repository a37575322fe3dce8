/*
 * Shows the five-of-a-kind win effect. A scene instance stores its animation root in a static
 * field, so the static ActiveWinAnim can be called without a reference. DeactiveWin later restores
 * the music, hides the shared background and runs the close callback. An instance's Awake must run
 * before ActiveWinAnim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FiveOfKind : MonoBehaviour
{
    public GameObject AnimRoot;
    private static GameObject FiveOfKind_go;
    private GameObject EffectTransparent_Bg;

    private static System.Action callBack;
    void Awake()
    {
        EffectTransparent_Bg = GameObject.Find("TransparentBgView");
        FiveOfKind_go = AnimRoot;
        FiveOfKind_go.SetActive(false);
    }

    void OnEnable()
    {
        EffectTransparent_Bg.SetActive(true);
    }

    public static void ActiveWinAnim(System.Action onClosed = null)
    {
        Audiomanager.Audio._musicAudioSource.Stop();
        Audiomanager.Audio.PlaySfx(SFX.FiveOfKind);
        Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
        FiveOfKind_go.SetActive(true);
        // The callback is held statically, so each call replaces any earlier one; ResetWinEffect
        // invokes it.
        callBack = onClosed;
    }
    public void DeactiveWin()
    {
        Audiomanager.Audio._musicAudioSource.Play();
        EffectTransparent_Bg.SetActive(false);
        StartCoroutine(ResetWinEffect());
    }

    IEnumerator ResetWinEffect()
    {
        // The callback runs 1 second after closing, and the root hides 0.7 seconds later, 1.7
        // seconds in all.
        yield return new WaitForSeconds(1f);
        if (callBack != null) callBack();
        yield return new WaitForSeconds(0.7f);
        FiveOfKind_go.SetActive(false);
    }

    void OnDestroy()
    {
        FiveOfKind_go = null;
    }
}
