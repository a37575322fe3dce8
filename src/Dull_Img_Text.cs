/*
 * Shows a multiplier label on a pyramid item when it is picked, and dims items that were not
 * picked when they are revealed. Each instance listens to the shared click and reset events only
 * while enabled.
 */
using UnityEngine;

public class Dull_Img_Text : MonoBehaviour {

	public UITweener BrigthPyramidTween;
	private UITweener DullImgTween;
	public UILabel MultiplierText;
	private long multiplierValue;
	private bool ClickedFlag;
	
	void Awake() {
		DullImgTween = transform.GetComponent<TweenAlpha>();
	}
	
	void OnEnable() {
		EventManager.OnItemClick += PlayAnim_FadeOut;
		EventManager.ResetValuesEvent += ResetValues;
	}
	
	void PlayAnim_FadeOut(object clickedItem, object levelNo, object multiplier) {
		// The value is stored before the name check, so every instance records the last clicked
		// multiplier.
		multiplierValue = System.Convert.ToInt64(multiplier);
		GameObject clickedObject = (GameObject) clickedItem;
		if (clickedObject.name == gameObject.name) {
			ShowSelectedImg();
		}
	}
	
	void ShowSelectedImg() {
		ClickedFlag = true;
		// The label starts fully transparent, and TweenAlpha.Begin fades it to full opacity over
		// 0.5 seconds.
		MultiplierText.color = new Color32(255, 72, 0, 0);
		MultiplierText.text = multiplierValue.ToString() + "x";
		TweenAlpha.Begin (MultiplierText.gameObject, 0.5f, 1.0f);
	}
	
	public void ShowUnselectedImg(int BonusValue) {
		// Only items not picked this round are dimmed; their label fades to 0.3 alpha and shows
		// the given bonus with an x suffix.
		if(!ClickedFlag) {
			BrigthPyramidTween.PlayForward();
			MultiplierText.color = new Color32(82, 0, 0, 0);
			MultiplierText.text = BonusValue.ToString() + "x";
			DullImgTween.PlayForward();
			TweenAlpha.Begin (MultiplierText.gameObject, 0.5f, 0.3f);
		}
	}
	
	void ResetValues() {
		DullImgTween.PlayReverse();
		BrigthPyramidTween.PlayReverse();
		MultiplierText.color = new Color(1f, 1f, 1f);
		TweenAlpha.Begin (MultiplierText.gameObject, 0.5f, 0.0f);
		ClickedFlag = false;
	}
	
	void OnDisable() {
		EventManager.OnItemClick -= PlayAnim_FadeOut;
		EventManager.ResetValuesEvent -= ResetValues;
	}
}
