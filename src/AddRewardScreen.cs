/*
 * Keeps a static handle to a reward panel that Start hides, so Activate can show it; Continue
 * credits 500000 coins, updates the display and event, saves, and hides it.
 */
using UnityEngine;

public class AddRewardScreen : MonoBehaviour
{
	static GameObject addReward_go;

	void Start ()
	{
		addReward_go = gameObject;
		addReward_go.SetActive (false);
	}
	
	public static void Activate()
	{
		addReward_go.SetActive (true);
	}

	public void Continue()
	{
		EconomyManager.totalCoins += 500000;
		GamePlayTopUi.UpdateLabel(EconomyManager.totalCoins);
		EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0, 50);
		EconomyManager.SaveDataToFile(true);

		addReward_go.SetActive (false);
	}
}
