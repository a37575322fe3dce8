/*
 * Animates one rose pick. When an item click names this object, it plays the rose sprite
 * animation, disables the collider and tweens the reward label up to full alpha.
 * RemainingRewardsAnim shows an unpicked reward lower and at partial alpha. ResetValues reverses
 * the tweens and re-enables the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoseEffect : MonoBehaviour {
		
	public GameObject RoseObj;
	private UISpriteAnimation RoseAnim;
	private TweenPosition RewardTweenPositionAnim;
	private TweenAlpha RewardTweenAlphaAnim;
	private TweenAlpha RoseTweenAlphaAnim;
	public UILabel RewardLabel;
		
	void Awake(){
		RoseAnim=RoseObj.GetComponent<UISpriteAnimation>();
		RewardTweenPositionAnim=transform.GetComponent<TweenPosition>();
		RewardTweenAlphaAnim=transform.GetComponent<TweenAlpha>();
		RoseTweenAlphaAnim=RoseObj.GetComponent<TweenAlpha>();
	}

	void PlayRoseAnimation (object clickedItem, object levelNo, object winningAmount)
	{
		// clickedItem must be a GameObject, or the cast throws.
		float winAmount=System.Convert.ToSingle(winningAmount);
		 GameObject clickedObj = (GameObject)clickedItem; 
		if(clickedObj.name == gameObject.name)
		{
			StartCoroutine(WinningRewardAnim(winAmount));
		}
	}

	void OnEnable()
	{
		// Listeners are added in OnEnable and removed in OnDisable, so only active roses react.
		EventManager.OnItemClick += PlayRoseAnimation;
		EventManager.ResetValuesEvent += ResetValues;
	}

	void OnDisable()
	{
		EventManager.OnItemClick -= PlayRoseAnimation;
		EventManager.ResetValuesEvent -= ResetValues;
	}

	 IEnumerator WinningRewardAnim(float winAmount)
	{		
		 yield return new WaitForSeconds(0.2f);
		RoseAnim.enabled=true;
		RoseObj.GetComponent<BoxCollider>().enabled=false;
		yield return new WaitForSeconds(1f);
		// Amounts 0.1, 0.2 and 0.3 become "+2/+3/+4 Picks"; any other amount is shown as its
		// number.
		if (winAmount == 0.1f) {
			RewardLabel.text = "+2 Picks";
		} else if (winAmount == 0.2f) {
			RewardLabel.text = "+3 Picks";
		} else if (winAmount == 0.3f) {
			RewardLabel.text = "+4 Picks";
		} else {
			RewardLabel.text = winAmount.ToString ();
		}
		// A picked reward rises from 83 to 162 at full alpha. RemainingRewardsAnim instead uses 0
		// to 83 at 0.6.
		RewardTweenPositionAnim.from=new Vector3(0,83,0);
		RewardTweenPositionAnim.to=new Vector3(0,162,0);
		RewardTweenAlphaAnim.to=1;
		RewardTweenPositionAnim.PlayForward();
		RewardTweenAlphaAnim.PlayForward();
	}

	void ResetValues()
	{
		RoseAnim.Reset();
		RoseAnim.enabled=false;
		RoseObj.GetComponent<BoxCollider>().enabled=true;
		RewardTweenPositionAnim.PlayReverse();
		RewardTweenAlphaAnim.PlayReverse();
		RoseTweenAlphaAnim.PlayReverse();
	}

	public void RemainingRewardsAnim(float winAmount)
	{
		RoseTweenAlphaAnim.PlayForward();
		if (winAmount == 0.1f) {
			RewardLabel.text = "+2 Picks";
		} else if (winAmount == 0.2f) {
			RewardLabel.text = "+3 Picks";
		} else if (winAmount == 0.3f) {
			RewardLabel.text = "+4 Picks";
		} else {
			RewardLabel.text = winAmount.ToString ();
		}
		RewardTweenPositionAnim.from=new Vector3(0,0,0);
		RewardTweenPositionAnim.to=new Vector3(0,83,0);
		RewardTweenAlphaAnim.to=0.6f;
		RewardTweenPositionAnim.PlayForward();
		RewardTweenAlphaAnim.PlayForward();
	}
}
