/*
 * LeftMatcher variant that, when Constants.TestMathModel is false and the first wild index is set,
 * multiplies the award once for each recorded wild index by a randomly drawn multiplier shown as
 * floating text.
 */
using System;
using Model.Machine;
using UnityEngine;

public class BuffaloLeftMatcher : LeftMatcher
{
	public BuffaloLeftMatcher (PayoutCalculation payoutCalculator) : base (payoutCalculator)
	{
	}

	protected override void OnCoinsAwarded (MatchingData data, float currentBet, System.Random randomGenerator)
	{
		float multiplier = 3;
		if (!Constants.TestMathModel) {
			if (wildCountIndexArray [0] != -1) {
				if (multiplier <= 3) {
					// Entries of -1 are skipped, so only set wild indexes multiply the award.
					for (int i = 0; i < wildCountIndexArray.Length; i++) {
						if (wildCountIndexArray [i] != -1) {
							multiplier = CalculateForBuffalo (wildCountIndexArray [i], randomGenerator);
							coinsAwarded *= multiplier;
						}
					}
				}
			
                for (int i = 0; i < wildCountIndexArray.Length; i++)
                {
                    Debug.Log("wildCountIndex..." + wildCountIndexArray[i]);
                }
			
            }
		}
	}

	/// <summary>
	/// Draws 0.01 to 1.00 and walks cumulative multiplierRewardedProbability; the first bucket
	/// reaching the draw picks the multiplier, else 3 stays. E.g. 0.5, 0.3, 0.2 with draw 0.62
	/// picks the second entry.
	/// </summary>
	float CalculateForBuffalo (int wildIndex, System.Random generator)
	{
		float randNumber = generator.Next (1, 101) * .01f;
		float rewarded = 3;
		float probabilitySum = 0;
		for (int i = 0; i < SlotMachineBase.currentMathData.specialMathData.multiplierRewardedProbability.Length; i++) {
			probabilitySum += SlotMachineBase.currentMathData.specialMathData.multiplierRewardedProbability [i];
			if (randNumber <= probabilitySum) {
				rewarded = SlotMachineBase.currentMathData.specialMathData.multiplierRewarded [i];
				break;
			}
		}
				
		AnimatedText.CreateAnimatedText ("X " + rewarded, wildIndex, "1");
		Debug.Log ("multiplier...." + wildIndex);
		return rewarded;
	}
}
