/*
 * Shows a big-win animation and hides it again. The static ActiveWinAnim stops the music, plays
 * two win sounds, shows the animation root and stores a close callback. DeactiveWin resumes the
 * music, runs the callback after one second, and resets the camera shake and hides the root 0.7
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System;

public class MegaWin : MonoBehaviour {

	public GameObject AnimRoot;
	private CameraShake CameraShakeRef;
	/// <summary>
	/// Static so that ActiveWinAnim can reach the root without an instance; Awake must have run
	/// first, otherwise it is null.
	/// </summary>
	private static GameObject MegaWin_go;
	private GameObject EffectTransparent_Bg;
	private static Action callBack;

	// Use this for initialization
	void Awake () {
        
        EffectTransparent_Bg=GameObject.Find("TransparentBgView");
        MegaWin_go=AnimRoot;
		CameraShakeRef=gameObject.GetComponent<CameraShake>();
        MegaWin_go.SetActive(false);
	}

	void OnEnable(){
		Invoke("CameraShake",0.3f);
		EffectTransparent_Bg.SetActive(true);
	}
	
	public static void ActiveWinAnim (Action onClosed= null) {
		Audiomanager.Audio._musicAudioSource.Stop();
		Audiomanager.Audio.PlaySfx(SFX.MegaWin);
		Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
		MegaWin_go.SetActive(true);
		callBack = onClosed;
	}

	public void DeactiveWin(){
		Audiomanager.Audio._musicAudioSource.Play();
		EffectTransparent_Bg.SetActive(false);
		StartCoroutine(ResetWinEffect());
	}

	void CameraShake(){
		CameraShakeRef.enabled=true;
	}

	IEnumerator ResetWinEffect(){
		yield return new WaitForSeconds(1f);
		if(callBack!=null){
			callBack.Invoke();
		}
		yield return new WaitForSeconds(0.7f);
		ResetCameraValues();
		MegaWin_go.SetActive(false);
	}

	void ResetCameraValues(){
		// Restores these shake settings so that the next win starts from the same values.
		CameraShakeRef.shake=2f;
		CameraShakeRef.shakeAmount=0.15f;
		CameraShakeRef.decreaseFactor=0.8f;
		CameraShakeRef.enabled=false;
	}

	void OnDestroy(){
		MegaWin_go=null;
	}

}
