using UnityEngine;

/// <summary>
/// Per-item view for the ocean round. Flag marks this item as picked, so the end reveal skips it.
/// </summary>
public class EffectOnOceanItem : MonoBehaviour {

	public TweenAlpha TweenAplhaOnValue;
	private TweenAlpha TweenAplhaOnItem;
	public TweenPosition TweenPositionOnValue;
	public UILabel AmountOnItemLabel;
	private bool Flag;
	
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
		GameObject newGameObj = (GameObject) clickedItem;	
		if (newGameObj.name == gameObject.name) {
			if(winAmount != 0) {
				AmountOnItemLabel.text = winAmount.ToString();
			}
			else {
				AmountOnItemLabel.text = "Collect";
			}
			TweenAplhaOnValue.PlayForward();
			TweenPositionOnValue.PlayForward();
			GetComponentInChildren<BoxCollider>().enabled = false;
			Flag = true;
		}
	}
	
	void ResetValues() {
		TweenAplhaOnValue.PlayReverse();
		TweenPositionOnValue.PlayReverse();
		TweenAplhaOnItem.PlayReverse();
		// Restores the normal label colour, because RemainingValue tints unpicked items
		// differently.
		AmountOnItemLabel.color = new Color32(36, 255, 0, 255);
		GetComponentInChildren<BoxCollider>().enabled = true;
		Flag = false;
	}
	
	public void RemainingValue(long remainingAmount) {
		if(!Flag) {
			AmountOnItemLabel.color = new Color32(0, 255, 210, 255);
			AmountOnItemLabel.text = remainingAmount.ToString();
			TweenAplhaOnValue.PlayForward();
			TweenPositionOnValue.PlayForward();
			// The item image fades two seconds after its value appears.
			Invoke("AlphaForItem", 2.0f);
		}
	}
	
	void AlphaForItem() {
		TweenAplhaOnItem.PlayForward();
	}
}
