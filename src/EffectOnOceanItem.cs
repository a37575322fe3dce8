/*
 * Animates one ocean item. When it is clicked it shows its amount and disables its collider; at
 * the end of the round, if unpicked, it reveals a remaining amount and fades out. Subscriptions to
 * the shared click and reset events exist only while the item is enabled.
 */
using UnityEngine;

/// <summary>
/// Per-item view for the ocean round. picked marks this item as chosen, so the end reveal skips it.
/// </summary>
public class EffectOnOceanItem : MonoBehaviour {

	public TweenAlpha TweenAplhaOnValue;
	private TweenAlpha TweenAplhaOnItem;
	public TweenPosition TweenPositionOnValue;
	public UILabel AmountOnItemLabel;
	private bool picked;
	
	void Awake() {
		TweenAplhaOnItem = GetComponent<TweenAlpha>();	
	}
	
	void OnEnable() {
		EventManager.OnItemClick += PlayAnimation;
		EventManager.ResetValuesEvent += ResetValues;
	}
	
	void OnDisable() {
		EventManager.OnItemClick -= PlayAnimation;
		EventManager.ResetValuesEvent -= ResetValues;
	}
	
	void PlayAnimation(object clickedItem, object levelNo, object winningAmount) {
		// Items are matched by GameObject name, so names must be unique.
		long winAmount = System.Convert.ToInt64(winningAmount);
		GameObject clickedObject = (GameObject) clickedItem;	
		if (clickedObject.name == gameObject.name) {
			// A zero amount marks the pick that ends the round, so it reads Collect.
			if(winAmount != 0) {
				AmountOnItemLabel.text = winAmount.ToString();
			}
			else {
				AmountOnItemLabel.text = "Collect";
			}
			TweenAplhaOnValue.PlayForward();
			TweenPositionOnValue.PlayForward();
			// Disabling the child collider stops the item being clicked again until ResetValues
			// turns it back on.
			GetComponentInChildren<BoxCollider>().enabled = false;
			picked = true;
		}
	}
	
	void ResetValues() {
		TweenAplhaOnValue.PlayReverse();
		TweenPositionOnValue.PlayReverse();
		TweenAplhaOnItem.PlayReverse();
		// Restores the green used for picked amounts, since RemainingValue switches the label to
		// another color.
		AmountOnItemLabel.color = new Color32(36, 255, 0, 255);
		GetComponentInChildren<BoxCollider>().enabled = true;
		picked = false;
	}
	
	public void RemainingValue(long remainingAmount) {
		if(!picked) {
			AmountOnItemLabel.color = new Color32(0, 255, 210, 255);
			AmountOnItemLabel.text = remainingAmount.ToString();
			TweenAplhaOnValue.PlayForward();
			TweenPositionOnValue.PlayForward();
			// The item image fades two seconds after its amount appears.
			Invoke("AlphaForItem", 2.0f);
		}
	}
	
	void AlphaForItem() {
		TweenAplhaOnItem.PlayForward();
	}
}
