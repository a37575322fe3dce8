/*
 * Jitters the reel camera while shake counts down, then snaps it back to the local position
 * recorded at Start. If no object is named "ReelCamera", it moves this object instead.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	private Transform camTransformSymbols;

	public float shake;

	public float shakeAmount = 0.7f;

	public float decreaseFactor = 1f;

	private Vector3 originalPosOfReel_Bg;

	private Vector3 originalPosOfSymbols;

	private void Start()
	{
		GameObject reelCamera = GameObject.Find("ReelCamera");
		if (reelCamera != null)
		{
			camTransformSymbols = reelCamera.transform;
		}
		if (camTransformSymbols == null)
		{
			camTransformSymbols = GetComponent(typeof(Transform)) as Transform;
		}
		originalPosOfSymbols = camTransformSymbols.localPosition;
	}

	private void OnEnable()
	{
	}

	private void Update()
	{
		if (shake > 0f)
		{
			// The offset is a random point in a sphere of radius shakeAmount, for example up to
			// 0.15 units with the win screens' settings.
			camTransformSymbols.localPosition = originalPosOfSymbols + Random.insideUnitSphere * shakeAmount;
			shake -= Time.deltaTime * decreaseFactor;
		}
		else
		{
			shake = 0f;
			camTransformSymbols.localPosition = originalPosOfSymbols;
		}
	}
}
