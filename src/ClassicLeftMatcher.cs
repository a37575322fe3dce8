/*
 * LeftMatcher variant that, when Constants.TestMathModel is false and wildCountIndex is set,
 * multiplies the award by one randomly drawn multiplier shown as floating text.
 */
using System;
using Model.Machine;
using UnityEngine;

public class ClassicLeftMatcher : LeftMatcher
{
	public ClassicLeftMatcher (PayoutCalculation payoutCalculator) : base (payoutCalculator)
	{
	}

	protected override void OnCoinsAwarded (MatchingData data, float currentBet, System.Random randomGenerator)
	{
		float multiplier = 3;
		if (!Constants.TestMathModel) {
			if (wildCountIndex != -1) {
				if (multiplier <= 3) {
					multiplier = CalculateForClassic (wildCountIndex, randomGenerator);
				}
				coinsAwarded *= multiplier;
			}
		}
	}

	/// <summary>
	/// Draws 0.01 to 1.00 in steps of 0.01; the first multiplierRewarded entry whose running
	/// probability sum reaches the draw is returned, or 3 if the sums never do.
	/// </summary>
	float CalculateForClassic (int wildIndex, System.Random generator)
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

		AnimatedText.CreateAnimatedText ("X " + rewarded, wildIndex, "1", payLineNo_Animated);
		NGUIDebug.Log (new object[]{ "multiplier...." + rewarded });
		return rewarded;
	}
}
