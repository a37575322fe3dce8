using System;
using Model.Machine;
using UnityEngine;

/// <summary>
/// Left matcher that applies one random multiplier when the line holds a wild.
/// </summary>
public class ClassicLeftMatcher : LeftMatcher
{
	public ClassicLeftMatcher (PayoutCalculation payoutCalculator) : base (payoutCalculator)
	{
	}

	protected override void OnCoinsAwarded (MatchingData data, float currentBet, System.Random randomGenerator)
	{
		float randNum = 3;
		if (!Constants.TestMathModel) {
			if (wildCountIndex != -1) {
				if (randNum <= 3) {
					randNum = CalculateForClassic (wildCountIndex, randomGenerator);
				}
				coinsAwarded *= randNum;
			}
		}
	}

	float CalculateForClassic (int index1, System.Random generator)
	{
		float randNumber = generator.Next (1, 101) * .01f;
		// Defaults to 3 when no probability bucket reaches the draw.
		float rewarded = 3;
		float probabilitySum = 0;
		for (int i = 0; i < SlotMachineBase.currentMathData.specialMathData.multiplierRewardedProbability.Length; i++) {
			probabilitySum += SlotMachineBase.currentMathData.specialMathData.multiplierRewardedProbability [i];
			if (randNumber <= probabilitySum) {
				rewarded = SlotMachineBase.currentMathData.specialMathData.multiplierRewarded [i];
				break;
			}
		}

		AnimatedText.CreateAnimatedText ("X " + rewarded, index1, "1", payLineNo_Animated);
		NGUIDebug.Log (new object[]{ "multiplier...." + rewarded });
		return rewarded;
	}
}
