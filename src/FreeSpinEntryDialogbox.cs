/*
 * Runs the free spin entry dialog. Activate plays sounds and shows the dialog, and enabling it
 * fires OnEnable to fade in, slide the text, and start coin rain after one second. After 1.5
 * seconds Activate also starts a dust text blink that switches every 0.7 seconds. Deactivate stops
 * the coins, fades out, and ends the blink loop. It then reverses the dust after one second and
 * hides the dialog after two. Start must run first, because both static methods use the object it
 * caches.
 */
using UnityEngine;
using System.Collections;

public class FreeSpinEntryDialogbox : MonoBehaviour
{

    public ParticleSystem BackCoinRain_Partical;
    public ParticleSystem FrontCoinRain_Partical;
    public TweenAlpha DialogBox_TweenAlpha;
	
	public TweenAlpha[] ShiningDustTextAlpha;
	public TweenPosition[] TextTweenPositions;
	
    private static GameObject FreeSpinEntryDialogbox_go;
    // Use this for initialization
    void Start()
    {
        FreeSpinEntryDialogbox_go = gameObject;
        FreeSpinEntryDialogbox_go.SetActive(false);
    }
	
	void OnEnable()
	{
		DialogBox_TweenAlpha.PlayForward();
		PlayTweenPositionAnim();
		
		Invoke("ActiveCoinParticle", 1.0f);
	}
    IEnumerator GoOnSleep()
    {
        yield return new WaitForSeconds(5.0f);
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
	
	
	void PlayTweenPositionAnim()
	{
		for(int index = 0; index < TextTweenPositions.Length; ++index)
		{
			TextTweenPositions[index].PlayForward();
		}
	}
	
	void ResetDustTextAlphaValue()
	{
		for(int index = 0; index < ShiningDustTextAlpha.Length; ++index)
		{
			ShiningDustTextAlpha[index].PlayReverse();
		}
	}
	
	void PlayReverseDustAlphaAnim()
	{
		for(int index = 0; index < ShiningDustTextAlpha.Length; ++index)
		{
			ShiningDustTextAlpha[index].PlayReverse();
		}
		// Together with PlayForwardDustAlphaAnim, this forms an endless loop of Invoke calls that
		// only CancelInvoke in ResetAlphaValue ends.
		Invoke("PlayForwardDustAlphaAnim", 0.7f);
	}
	
	void PlayForwardDustAlphaAnim()
	{
		for(int index = 0; index < ShiningDustTextAlpha.Length; ++index)
		{
			ShiningDustTextAlpha[index].PlayForward();
		}
		Invoke("PlayReverseDustAlphaAnim", 0.7f);
	}
    public static void Activate(System.Action callBack = null)
    {
		Audiomanager.Audio.PlaySfx(SFX.Congrats);
		Audiomanager.Audio.PlaySfx(SFX.RingLoop);
		FreeSpinEntryDialogbox_go.SetActive(true);
		FreeSpinEntryDialogbox	instance = FreeSpinEntryDialogbox_go.GetComponent<FreeSpinEntryDialogbox>();
		
		// Invoke is called on the instance, so the blink loop is scheduled on this component and
		// can be cancelled by it.
		instance.Invoke("PlayForwardDustAlphaAnim", 1.5f);
		// The callback runs at once, not after the dialog's animations finish.
		if(callBack != null)
		{
			callBack();
		}
    }

    public static void Deactivate(System.Action callBack = null)
    {
		FreeSpinEntryDialogbox instance = FreeSpinEntryDialogbox_go.GetComponent<FreeSpinEntryDialogbox>();
		instance.DeactiveCoinParticle();
		instance.ResetAlphaValue();
		
		// ResetAlphaValue has already cancelled the blink loop, so this reverse is the last change
		// made to the dust alpha.
		instance.Invoke("ResetDustTextAlphaValue", 1.0f);
		instance.Invoke("DelayForDeactive", 2.0f);
		
		if(callBack != null)
		{
			callBack();
		}
    }
	
	void DelayForDeactive()
	{
		ResetTextTweenPositions();
		for(int index = 0; index < ShiningDustTextAlpha.Length; ++index)
		{
			// Puts the dust textures back to white at alpha 119 of 255 before the object is
			// hidden.
			ShiningDustTextAlpha[index].gameObject.GetComponent<UITexture>().color = new Color32(255, 255, 255, 119);
		}
		
        FreeSpinEntryDialogbox_go.SetActive(false);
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
	
    void ResetAlphaValue()
    {
		DialogBox_TweenAlpha.PlayReverse();
		// Both halves of the loop must be cancelled, because either may be the one waiting to run.
		CancelInvoke("PlayForwardDustAlphaAnim");
		CancelInvoke("PlayReverseDustAlphaAnim");
    }
	
	void ResetTextTweenPositions()
	{
		for(int index = 0; index < TextTweenPositions.Length; ++index)
		{
			TextTweenPositions[index].ResetToBeginning();
		}
	}
	
	void OnDestroy()
	{
		FreeSpinEntryDialogbox_go = null;
	}
}
