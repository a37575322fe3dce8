/*
 * Plays the four-of-a-kind win effect. ActiveWinAnim stops the music, plays two sound effects and
 * shows the root held statically since Awake. DeactiveWin resumes the music, hides the
 * "TransparentBgView" background and starts a timed reset that calls the stored callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

 public class FourOfKind : MonoBehaviour
 {
    public GameObject AnimRoot;
    private static GameObject FourOfKind_go;
    private GameObject EffectTransparent_Bg;

    private static System.Action callBack;
    void Awake()
    {
        EffectTransparent_Bg = GameObject.Find("TransparentBgView");
        FourOfKind_go = AnimRoot;
        FourOfKind_go.SetActive(false);
    }

    void OnEnable()
    {
        EffectTransparent_Bg.SetActive(true);
    }

    public static void ActiveWinAnim(System.Action onClosed = null)
    {
        Audiomanager.Audio._musicAudioSource.Stop();
        Audiomanager.Audio.PlaySfx(SFX.FourOfKind);
        Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
        FourOfKind_go.SetActive(true);
        // A call made without onClosed clears any earlier callback, so nothing runs at reset.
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
        // The callback fires one second in, while the root is still visible; the root hides 0.7
        // seconds after that.
        yield return new WaitForSeconds(1f);
        if (callBack != null) callBack();
        yield return new WaitForSeconds(0.7f);
        FourOfKind_go.SetActive(false);
    }

    void OnDestroy()
    {
        // Once cleared, the static root stays null until another instance's Awake sets it again.
        FourOfKind_go = null;
    }
 
    
 }
