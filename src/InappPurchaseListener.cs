/*
 * Holds two parallel tables of eight coin amounts for the store and scales them in place, first by
 * loyalty level and then by player level. Each table element is multiplied by a float and cast
 * back to int.
 */
using UnityEngine;


public class InappPurchaseListener : MonoBehaviour
{
	/// <summary>
	/// NGUI label arrays assigned on the component, one per coin table.
	/// </summary>
	public UILabel[] actualCoinsLabel;
	public UILabel[] givenCoinsLabel;
	/// <summary>
	/// Index i of one table pairs with index i of the other; the calculator changes both in the
	/// same loop, so they stay the same length.
	/// </summary>
	private int[] actualDefaultValues = { 12000, 40000, 125000, 468750, 1250000, 2625000, 4666666, 12500000 };
	private int[] givenDefaultValues = { 15000, 50000, 150000, 500000, 1400000, 2800000, 5000000, 15000000 };

	void Awake()
	{
		string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	}

	void Start()
	{
		string[] itemSkus = new string[] { "coins_1", "coins_2", "coins_3", "coins_4", "coins_5",
										"coins_6", "coins_7", "coins_8"};
	}



	void OnEnable()
	{
	}
	void OnDisable()
	{
	}

	/// <summary>
	/// Applies two multipliers in turn to every entry of both tables, each result truncated by the
	/// int cast. Because the tables are overwritten, each call compounds on the last: at loyalty 2
	/// and level 60 the first entry goes 12000 to 18000 to 36000, and a second call takes it to
	/// 108000.
	/// </summary>
	public void IAPLoyaltyRewardCalculator()
	{
		float bonusPercent = 1.0f;

		// Loyalty 1 multiplies by 1.0, 2 by 1.5, 3 by 2, 4 by 4, 5 by 7, 6 by 10, and 7 and 8 by
		// 15; any other loyalty level skips this chain and leaves the tables as they are.
		if (EconomyManager.LoyaltyLevel == 1)
		{
			bonusPercent = 1.0f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}

		}
		else if (EconomyManager.LoyaltyLevel == 2)
		{
			bonusPercent = 1.50f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.LoyaltyLevel == 3)
		{
			bonusPercent = 2.0f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.LoyaltyLevel == 4)
		{
			bonusPercent = 4.0f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.LoyaltyLevel == 5)
		{
			bonusPercent = 7.0f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.LoyaltyLevel == 6)
		{
			bonusPercent = 10.0f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.LoyaltyLevel == 7)
		{
			bonusPercent = 15.0f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.LoyaltyLevel == 8)
		{
			bonusPercent = 15.0f;
			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);

				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		// The level chain always runs: below 20 it multiplies by 1.0, 20 to 49 by 1.5, 50 to 99 by
		// 2, 100 to 199 by 5, 200 to 299 by 10, and 300 or more by 15.
		if (EconomyManager.currentLevel < 20)
		{
			bonusPercent = 1.0f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);

				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.currentLevel >= 20 && EconomyManager.currentLevel < 50)
		{
			bonusPercent = 1.5f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.currentLevel >= 50 && EconomyManager.currentLevel < 100)
		{
			bonusPercent = 2.0f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.currentLevel >= 100 && EconomyManager.currentLevel < 200)
		{
			bonusPercent = 5.0f;

			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.currentLevel >= 200 && EconomyManager.currentLevel < 300)
		{
			bonusPercent = 10.0f;
			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);

				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}
		else if (EconomyManager.currentLevel >= 300)
		{
			bonusPercent = 15.0f;
			for (int i = 0; i < actualDefaultValues.Length; i++)
			{
				actualDefaultValues[i] = (int)(actualDefaultValues[i] * bonusPercent);

				// At loyalty 7 or 8 and level 300 or more the last entry here becomes 15000000 *
				// 15 * 15 = 3375000000, beyond the int range, and C# leaves the result of such a
				// float-to-int cast unspecified.
				givenDefaultValues[i] = (int)(givenDefaultValues[i] * bonusPercent);
			}
		}

	}
}
