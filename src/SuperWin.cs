/*
 * Shows and hides the super-win celebration. The static ActiveWinAnim stops the music, plays the
 * ultimate-win and bonus sounds, shows the animation root and stores a close callback. Enabling
 * this component shows the shared backdrop and turns camera shake on after 0.3 s. DeactiveWin
 * restarts the music, hides the backdrop and starts the timed reset.
 */
using System;
using System.Collections;
using UnityEngine;

public class SuperWin : MonoBehaviour
{
	public GameObject AnimRoot;

	private CameraShake CameraShakeRef;

	private static GameObject SuperWin_go;

	private GameObject EffectTransparent_Bg;

	/// <summary>
	/// Static with a single slot, so showing again before closing replaces the earlier callback.
	/// </summary>
	private static Action callBack;

	private void Awake()
	{
		EffectTransparent_Bg = GameObject.Find("TransparentBgView");
		SuperWin_go = AnimRoot;
		CameraShakeRef = base.gameObject.GetComponent<CameraShake>();
		SuperWin_go.SetActive(value: false);
	}

	private void OnEnable()
	{
		Invoke("CameraShake", 0.3f);
		EffectTransparent_Bg.SetActive(value: true);
	}

	public static void ActiveWinAnim(Action onClosed = null)
	{
		Audiomanager.Audio._musicAudioSource.Stop();
		Audiomanager.Audio.PlaySfx(SFX.UltimateWin);
		Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
		SuperWin_go.SetActive(value: true);
		callBack = onClosed;
	}

	public void DeactiveWin()
	{
		Audiomanager.Audio._musicAudioSource.Play();
		EffectTransparent_Bg.SetActive(value: false);
		StartCoroutine(ResetWinEffect());
	}

	private void CameraShake()
	{
		CameraShakeRef.enabled = true;
	}

	private IEnumerator ResetWinEffect()
	{
		// The callback runs 1 s after closing, and the root hides 0.7 s later, 1.7 s in total.
		yield return new WaitForSeconds(1f);
		callBack?.Invoke();
		yield return new WaitForSeconds(0.7f);
		ResetCameraValues();
		SuperWin_go.SetActive(value: false);
	}

	private void ResetCameraValues()
	{
		// Primes the next shake: 2 / 0.8 gives about 2.5 s of motion once the component is enabled
		// again.
		CameraShakeRef.shake = 2f;
		CameraShakeRef.shakeAmount = 0.15f;
		CameraShakeRef.decreaseFactor = 0.8f;
		CameraShakeRef.enabled = false;
	}

	private void OnDestroy()
	{
		SuperWin_go = null;
	}
}
