using UnityEngine;

/// <summary>
/// This script handles the effect on fan From Minigame.
/// </summary>
public class ApplyEffectOnFan : MonoBehaviour {

	public GameObject AnimatedFan;///< Object which Contains AnimatedFan.
	public GameObject FanWithoutAnim;///< Object which Contains Dull Fan.
	TweenAlpha TweenAplhaOnFanAnim;
	TweenScale TweenScaleOnFanAnim;
	TweenAlpha TweenAplhaOnFanWithoutAnim;
	TweenScale TweenScaleOnDullFanLabel;
	UILabel AmountOnAnimatedFanLabel;
	UILabel  AmountOnFanWithoutAnimLabel;

	void Awake()
	{
		// Child index 1 must hold the amount label on both fan objects.
		AmountOnAnimatedFanLabel = AnimatedFan.transform.GetChild (1).GetComponent<UILabel> ();
		AmountOnFanWithoutAnimLabel = FanWithoutAnim.transform.GetChild (1).GetComponent<UILabel> ();
		TweenAplhaOnFanAnim = AnimatedFan.GetComponent<TweenAlpha> ();
		TweenScaleOnFanAnim = AnimatedFan.GetComponent<TweenScale> ();
		TweenAplhaOnFanWithoutAnim = FanWithoutAnim.GetComponent<TweenAlpha> ();
		TweenScaleOnDullFanLabel = AmountOnFanWithoutAnimLabel.GetComponent<TweenScale> ();
	}
	void OnEnable()
	{
		EventManager.OnItemClick += PlayFanAnimation;
		EventManager.ResetValuesEvent+=ResetValues;
	}
	void OnDisable()
	{
		EventManager.OnItemClick -= PlayFanAnimation;
		EventManager.ResetValuesEvent-=ResetValues;
	}
	void ResetValues()
	{
		TweenAplhaOnFanAnim.PlayReverse ();
		TweenScaleOnFanAnim.PlayReverse ();
		TweenAplhaOnFanWithoutAnim.PlayReverse ();
		TweenScaleOnDullFanLabel.PlayReverse ();
	}
	/// <summary>
	/// Invoke when Item clicked on MiniGame.
	/// </summary>
	/// <param name="clickedItem">Clicked item.</param>
	/// <param name="levelNo">Level no.</param>
	/// <param name="winningAmount">Winning amount.</param>
	void PlayFanAnimation(object clickedItem, object levelNo, object winningAmount)
	{
		float WinningAmount = System.Convert.ToSingle(winningAmount);
		GameObject ClickedItem = (GameObject)clickedItem;
		if (ClickedItem.name == this.gameObject.name)
		{
			if (WinningAmount != 0)
			{
				AmountOnAnimatedFanLabel.text = WinningAmount.ToString();
			}
			else if (WinningAmount == 0)
			{
				// The font is reduced for the longer Collect text and never restored, so later
				// values keep the smaller size.
				AmountOnAnimatedFanLabel.fontSize = 40;
				AmountOnAnimatedFanLabel.text = "Collect";
			}
			TweenAplhaOnFanAnim.PlayForward ();
			TweenScaleOnFanAnim.PlayForward ();
		}
	}
	/// <summary>
	/// The group help to Show Dull fan with there respective Values.
	/// </summary>
	/// <param name="value">Value.</param>
	public void DullFanImg(int value)
	{
		// A zero value means the option would have ended the round, so it shows Collect instead of
		// a number.
		if (value == 0)
		{
			AmountOnFanWithoutAnimLabel.text = "Collect";
		}
		else
		{
			AmountOnFanWithoutAnimLabel.text = value.ToString();
		}
		AmountOnFanWithoutAnimLabel.gameObject.SetActive (true);
		TweenScaleOnDullFanLabel.PlayForward ();
	}
	public void PlayTweenAnimOnFan()
	{
		TweenAplhaOnFanWithoutAnim.PlayForward ();
	}
}
