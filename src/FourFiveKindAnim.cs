/*
 * Plays the four or five of a kind banner with coin particles and sound, then calls a callback
 * once it closes. ActiveKindOfAnimation stores the callback and shows the object, then
 * PlayKindOfAnim slides the banner in. Two seconds later ReverseKindOfAnimation slides it out and
 * stops the coins. The DeactiveFourOfKind coroutine fades the overlay, calls the callback, and
 * hides the object a second later.
 */
using UnityEngine;
using System.Collections;
using Game.SlotGame;
using Model.Machine;
using System;

public class FourFiveKindAnim : MonoBehaviour
{

    public TweenPosition KindOfAnimation;
    UITexture KindOfAnimTexture;
    public Texture FiveOfKind;
    public Texture FourOfKind;
    public GameObject FrontCoins;
    public GameObject BackCoins;
    private static GameObject KindOfAnim_go;
	public TweenAlpha TransparentAlpha;
	static FourFiveKindAnim instance;
    static Action callBack;
    // Use this for initialization
    void Start()
    {
        KindOfAnim_go = gameObject;
		KindOfAnimTexture = KindOfAnimation.transform.GetChild(0).GetComponent<UITexture>();
		// instance and KindOfAnim_go are set in Start, so ActiveKindOfAnimation fails if
		// called before it.
		instance = KindOfAnim_go.GetComponent<FourFiveKindAnim>();
		gameObject.SetActive(false);
    }

    void PlayKindOfAnim()
    {
        // The texture and sounds are picked from the celebration stored on SlotMachineBase. Any
        // other value leaves the last texture in place and plays no sound, but the banner still
        // animates.
        if (SlotMachineBase.winCelebration == WinCelebration.FourOfaKind)
        {
            KindOfAnimTexture.mainTexture = FourOfKind;
			Audiomanager.Audio.PlaySfx(SFX.FourOfKind);
			Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
        }
        else if (SlotMachineBase.winCelebration == WinCelebration.FiveOfaKind)
        {
            KindOfAnimTexture.mainTexture = FiveOfKind;
			Audiomanager.Audio.PlaySfx(SFX.FiveOfKind);
			Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
        }
        ActiveCoins();
        KindOfAnimation.PlayForward();
		TransparentAlpha.PlayForward();
        Invoke("ReverseKindOfAnimation", 2f);
    }

    void ReverseKindOfAnimation()
    {
        // The start point is changed before reversing, so the banner leaves toward the positive
        // side instead of going back the way it came.
        KindOfAnimation.from = new Vector3(2389, 0, 0);
        KindOfAnimation.PlayReverse();
        ResetCoins();
        StartCoroutine(DeactiveFourOfKind());
    }

    public static void ActiveKindOfAnimation(Action onClosed)
    {
        callBack = onClosed;
        KindOfAnim_go.SetActive(true);
		instance.PlayKindOfAnim();
    }

    void ActiveCoins()
    {
        FrontCoins.SetActive(true);
        BackCoins.SetActive(true);
    }

    void ResetCoins()
    {
        // Emission is only paused, so particles already in flight finish.
        FrontCoins.GetComponent<ParticleSystem>().enableEmission = false;
        BackCoins.GetComponent<ParticleSystem>().enableEmission = false;
    }
    IEnumerator DeactiveFourOfKind()
    {
        yield return new WaitForSeconds(1f);
		TransparentAlpha.PlayReverse();
		if(callBack != null)
		{
			// Clearing the callback after calling it means one activation fires it only once.
			callBack();
			callBack = null;
		}
        // This restores the start point for the next forward play, so the banner again enters from
        // the negative side.
        KindOfAnimation.from = new Vector3(-2389f, 0, 0);
        yield return new WaitForSeconds(1f);

        gameObject.SetActive(false);
        // Emission is turned back on after the object is hidden, so the coins are ready for the
        // next show.
        FrontCoins.GetComponent<ParticleSystem>().enableEmission = true;
        BackCoins.GetComponent<ParticleSystem>().enableEmission = true;
    }
	void OnDestroy()
	{
		KindOfAnim_go = null;
		instance = null;
	}
}
