/*
 * Animates one fan when picks are made. The picked fan shows its value, or Collect for 0, and
 * other fans can be shown with their own value and dimmed. Each fan listens to the shared click
 * and reset events only while enabled.
 */
using UnityEngine;

public class FadeOutNguiTextImg : MonoBehaviour {
		
	private UITweener ClickedImgTweener;
	public UILabel MultiplierText;
	private long multiplierValue;
	private bool ClickedFlag;
	
	void Awake() {
		ClickedImgTweener = transform.GetComponent<TweenAlpha>();
	}
	
	void OnEnable() {
		EventManager.OnItemClick += PlayAnim_FadeOut;
		EventManager.ResetValuesEvent += ResetValues;
	}
	
	void PlayAnim_FadeOut(object clickedItem, object levelNo, object multiplier) {
		multiplierValue = System.Convert.ToInt64(multiplier);
		GameObject clickedObject = (GameObject) clickedItem;
		if (clickedObject.name == gameObject.name) {
			ShowSelectedImg();
		}
	}
	
	void ShowSelectedImg() {
		MultiplierText.color = new Color32(255, 248, 4, 0);
		ClickedFlag = true;
		// The collider is disabled on both the picked and unpicked paths, so no fan can be clicked
		// again until ResetValues re-enables it.
		transform.GetComponent<BoxCollider>().enabled = false;
		if(multiplierValue != 0) {
			MultiplierText.text = multiplierValue.ToString();
		}
		else {
			MultiplierText.text = "Collect";
		}
		TweenAlpha.Begin (MultiplierText.gameObject, 0.5f, 1.0f);
		
	}
	
	public void ShowUnSelectedImg(long BonusValue) {
		if(!ClickedFlag) {
			transform.GetComponent<BoxCollider>().enabled = false;
			if(BonusValue != 0) {
				MultiplierText.text = BonusValue.ToString();
			}
			else {
				MultiplierText.text = "Collect";
			}
			
			// Unpicked labels fade over 1 second to 0.3 alpha, slower than the 0.5 seconds used
			// for the picked fan.
			TweenAlpha.Begin (MultiplierText.gameObject, 1.0f, 0.3f);
			ClickedImgTweener.PlayForward();
		}
	}
	
	void ResetValues() {
		transform.GetComponent<BoxCollider>().enabled = true;
		ClickedImgTweener.PlayReverse();
		MultiplierText.color = new Color(1f, 1f, 1f);
		TweenAlpha.Begin (MultiplierText.gameObject, 0.5f, 0.0f);
		ClickedFlag = false;
		// The stored value is cleared so a stale value is not carried into the next pick.
		multiplierValue = 0;
	}
	
	void OnDisable() {
		EventManager.OnItemClick -= PlayAnim_FadeOut;
		EventManager.ResetValuesEvent -= ResetValues;
	}
}
