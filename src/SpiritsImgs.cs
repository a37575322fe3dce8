using UnityEngine;
using System.Collections;

public class SpiritsImgs : MonoBehaviour
{
	
	public Animator AnimalAnimator;///< To Start Animatin on Mnigame Items.
    public UILabel WinAmountLabel;///< Display Win Amount On Select.
    public UILabel RemainingAmountLabel;///< Dispaly Remaining Amount on Unselected Items.
    public TweenAlpha WinTextObj;///< To StartWin text Animation.
    public TweenAlpha RemainingTextObj;///< To Start Remaining text Animation.
    public TweenAlpha CollectTextObj;///< To Start Collect text Animation.
    public TweenAlpha RemainingCollectTextObj;///< To Start Remaining Collect animation.
    public TweenScale AnimalImg;///< To Change Scaling effect on Items.
    private int WinningAmount;///< To Store Latest Win Amount.
    public BoxCollider AnimalCollider;///< To Enable Animal Box Collider
    /// <summary>
    /// Subscribes on enable, so only objects on active panels react to picks and resets.
    /// </summary>
    void OnEnable()
    {
        EventManager.OnItemClick += PlaySpiritAnim;
        EventManager.ResetValuesEvent+=ResetValues;
    }
    void OnDisable()
    {
        EventManager.OnItemClick -= PlaySpiritAnim;
       	// Re-enables the collider on disable, so the next round starts clickable after
       	// ShowWinAmount or ShowCollect has disabled it.
       	AnimalCollider.enabled = true;
        EventManager.ResetValuesEvent-=ResetValues;
    }
    /// <summary>
    /// On Item Select Play Effect On Item.
    /// </summary>
    /// <param name="clickedItem"></param>
    /// <param name="levelNo"></param>
    /// <param name="winningAmount"></param>
    void PlaySpiritAnim(object clickedItem, object levelNo, object winningAmount)
    {
		
        WinningAmount = System.Convert.ToInt32(winningAmount);
        GameObject ClickedItem = (GameObject)clickedItem;
        // Matches the item by name, so spirit objects in the same level must have distinct names.
        if (ClickedItem.name == this.gameObject.name)
        {
            // The animator parameters win and fail are cleared again only by ResetValues.
            if (WinningAmount != 0)
            {
                AnimalAnimator.SetBool("win", true);
                Invoke("ShowWinAmount", 3);
            }
            else if (WinningAmount == 0)
            {
                AnimalAnimator.SetBool("fail", true);
                Invoke("ShowCollect", 3);
            }
        }
    }
	 /// <summary>
    /// DIsable BoxCollider and Play TweenAlpha..
    /// </summary>
	void ShowCollect()
	{
		AnimalCollider.enabled = false;
		CollectTextObj.PlayForward();
	}
    /// <summary>
    /// DIsable BoxCollider and Play TweenAlpha for text.
    /// </summary>
    void ShowWinAmount()
    {
        AnimalCollider.enabled = false;
        WinTextObj.PlayForward();
        WinAmountLabel.text = WinningAmount + "x";
    }
    /// <summary>
    /// Show the remaining amount on unselected Items.
    /// </summary>
    /// <param name="amount"></param>
    public void ShowRemainingAmount(int amount)
    {
        AnimalCollider.enabled = false;
        StartCoroutine(DelayForRemainingValue(amount));
    }
    /// <summary>
    /// For Delay.
    /// </summary>
    /// <param name="amount"></param>
    /// <returns></returns>
    IEnumerator DelayForRemainingValue(int amount)
    {
        // The delay lets the picked item's three-second reveal play before the others dim.
        yield return new WaitForSeconds(5);
        AnimalAnimator.SetBool("dullimg", true);        
        if (amount == 0)
        {
            RemainingCollectTextObj.PlayForward();
        }
        else
        {
            RemainingAmountLabel.text = amount + "x";
            RemainingTextObj.PlayForward();
        }        
    }
    public void ScaleUpImg()
    {
        AnimalImg.PlayForward();
    }
    public void ResetValues()
    {
        AnimalAnimator.SetBool("win", false);
        AnimalAnimator.SetBool("dullimg", false);
        AnimalAnimator.SetBool("fail", false);
        WinTextObj.PlayReverse();
        RemainingTextObj.PlayReverse();
		// Null-checked because some items have no Collect text for the remaining value.
		if(RemainingCollectTextObj != null)
		{
			RemainingCollectTextObj.PlayReverse();
		}
        CollectTextObj.PlayReverse();
        AnimalImg.PlayReverse();
    }
}
