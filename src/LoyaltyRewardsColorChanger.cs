/*
 * LoyaltyRewardsColorSprite groups the two backgrounds, two price bases and price label of one
 * reward entry; LoyaltyRewardsColorChanger holds an inspector array of these and calls
 * ChangeColorLoyaltyRewards once from Start.
 */
using UnityEngine;
using Game.SlotGame.Server;

[System.Serializable]
public class LoyaltyRewardsColorSprite
{
	public UISprite background1;
	public UISprite background2;
	public UISprite priceBaseBg1;
	public UISprite priceBaseBg2;
	public UILabel priceLabel;
}

[System.Serializable]
public class LoyaltyRewardsColorChanger : MonoBehaviour
{
	private const string bgRed = "IAP_IMG_Content Base Red";
	private const string baseBgGreen = "IAP_IMG_Amount Base";
	private const string bgBlue = "IAP_IMG_Content Base Blue";
	private const string baseBgBlue = "IAP_IMG_Amount Base";

	public LoyaltyRewardsColorSprite[] sprites;

	void Start()
	{
		ChangeColorLoyaltyRewards();
	}

	void ChangeColorLoyaltyRewards()
	{
	}
}
