/*
 * Handles gift dialogs, told apart by GameObject name: on start an already claimed Facebook gift
 * removes itself and the special gift shows its reward. Both claim buttons add coins, save,
 * announce the new total and destroy the dialog.
 */
using UnityEngine;

public class SpecialDialogBox : MonoBehaviour
{
	public UILabel RewardLabel;
	// Use this for initialization
	void Start ()
	{
		// A Facebook gift once claimed (CLAIMS) is not offered again.
		if(gameObject.name == "FacebookGiftDialog" && PlayerPrefs.GetInt("CLAIMS") == 1)
		{
			Destroy(gameObject);
			return;
		}
		// Runs before the label reads givenDefaultValues[2], the amount FreeGiftClaim_Btn later
		// adds.
		PurchaseDialogBox.PurchaseDialogBox_go.IAPLoyaltyRewardCalculator ();

		if(gameObject.name == "SpecialGiftDialog" && RewardLabel != null)
		{
		RewardLabel.text = PurchaseDialogBox.PurchaseDialogBox_go.givenDefaultValues [2].ToString ();
	  }
	  }
	
	
	public void FreeGiftClaim_Btn()
	{
		EconomyManager.totalCoins += PurchaseDialogBox.PurchaseDialogBox_go.givenDefaultValues[2];
		EconomyManager.SaveDataToFile(true);
		EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 50);
		Destroy(gameObject);
	}
  
  public void FbGiftClaim_Btn()
  {
    EconomyManager.totalCoins += 500000;
    EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 50);
    EconomyManager.SaveDataToFile(true);
    // Start checks this key to remove the Facebook dialog on later loads.
    PlayerPrefs.SetInt("CLAIMS", 1);
    Destroy(gameObject);
  }
}
