/*
 * Dims every other listening sprite to half alpha when one image is hit, and restores full alpha
 * on the reset event.
 */
using UnityEngine;

public class FadeOutOtherImgs : MonoBehaviour
{
	private void Awake()
	{
		EventManager.ResetValuesEvent += FadeInImg;
	}

	// Use this for initialization
	void OnEnable ()
	{
		EventManager.FadeOutOtherImgEvent += FadeOutImg;
	}

	void FadeOutImg(object hitObject)
	{
		// The cast makes this a plain reference comparison, so the hit object keeps its colour.
		if((object)this.gameObject != hitObject)
		{
			this.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
		}
	}

	void FadeInImg()
	{
		this.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
	}

	void OnDisable()
	{
		EventManager.FadeOutOtherImgEvent -= FadeOutImg;
	}

	private void OnDestroy()
	{
		EventManager.ResetValuesEvent -= FadeInImg;
	}
}
