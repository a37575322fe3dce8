/*
 * Shows and hides the ultimate-win celebration with its particle effects. ActiveUltraWin plays two
 * sounds, shows the root and stores a close callback. Enabling this component shows the shared
 * backdrop and starts camera shake after 0.3 s. DeactiveUltraWin stops particle emission, hides
 * the backdrop and starts a reset that calls the callback, re-primes the shake, re-enables
 * emission and hides the root.
 */
using System;
using System.Collections;
using UnityEngine;

public class UltimateWin : MonoBehaviour
{
	public GameObject RootUltraWinAnim;

	private ParticleSystem[] particleSystems;

	private CameraShake CameraShakeRef;

	private static GameObject UltraWin_go;

	private GameObject EffectTransparent_Bg;

	private static Action callBack;

	private void Awake()
	{
		EffectTransparent_Bg = GameObject.Find("TransparentBgView");
		UltraWin_go = RootUltraWinAnim;
		// Collected once in Awake, so particle systems added to the root later are not toggled.
		particleSystems = RootUltraWinAnim.GetComponentsInChildren<ParticleSystem>();
		CameraShakeRef = base.gameObject.GetComponent<CameraShake>();
		UltraWin_go.SetActive(value: false);
	}

	private void OnEnable()
	{
		Invoke("CameraShake", 0.3f);
		EffectTransparent_Bg.SetActive(value: true);
	}

	/// <summary>
	/// Leaves the background music playing, and DeactiveUltraWin does not restart it.
	/// </summary>
	public static void ActiveUltraWin(Action onClosed = null)
	{
		Audiomanager.Audio.PlaySfx(SFX.UltimateWin);
		Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
		UltraWin_go.SetActive(value: true);
		callBack = onClosed;
	}

	public void DeactiveUltraWin()
	{
		// Stops new particles while existing ones play out. ResetCameraValues turns emission back
		// on for the next showing.
		foreach (ParticleSystem particleSystem in particleSystems)
		{
			particleSystem.enableEmission = false;
		}
		EffectTransparent_Bg.SetActive(value: false);
		StartCoroutine(ResetUltraWinEffect());
	}

	private void CameraShake()
	{
		CameraShakeRef.enabled = true;
	}

	private IEnumerator ResetUltraWinEffect()
	{
		yield return new WaitForSeconds(1f);
		callBack?.Invoke();
		yield return new WaitForSeconds(0.7f);
		ResetCameraValues();
		RootUltraWinAnim.SetActive(value: false);
	}

	private void ResetCameraValues()
	{
		// Primes a longer shake for the next showing: 3 / 0.8 = 3.75 s.
		CameraShakeRef.shake = 3f;
		CameraShakeRef.shakeAmount = 0.15f;
		CameraShakeRef.decreaseFactor = 0.8f;
		CameraShakeRef.enabled = false;
		foreach (ParticleSystem particleSystem in particleSystems)
		{
			particleSystem.enableEmission = true;
		}
	}

	private void OnDestroy()
	{
		UltraWin_go = null;
	}
}
