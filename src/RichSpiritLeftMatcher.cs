/*
 * Multiplies a left-to-right payline win by a random multiplier when a wild was recorded, and
 * shows the multiplier as animated text.
 */
using System;
using Model.Machine;
using UnityEngine;

public class RichSpiritLeftMatcher : LeftMatcher
{
	public RichSpiritLeftMatcher(PayoutCalculation payoutCalculator) :
		base(payoutCalculator) {
		
	}

	/// <summary>
	/// The multiplier is applied to coinsAwarded before LeftMatcher adds it to winnedCoins; in test
	/// mode the award is left unchanged.
	/// </summary>
	protected override void OnCoinsAwarded(MatchingData data, float currentBet, System.Random randomGenerator) {
		float rewardedMultiplier = 1f;
		if (!Constants.TestMathModel) {
			if(wildCountIndex != -1)
			{
				if (rewardedMultiplier <= 1) {
					rewardedMultiplier = CalculateForRichSpirits(wildCountIndex, randomGenerator);
				}
			}
			
			coinsAwarded *= rewardedMultiplier;
		}
	}

	private float CalculateForRichSpirits(int wildIndex, System.Random generator) {
		// The draw 1 to 100 becomes 0.01 to 1.00, and the first multiplier whose running
		// probability sum reaches it is chosen. Probabilities 0.5, 0.3 and 0.2 with a draw of 0.65
		// pick the second multiplier; a sum that never reaches the draw leaves 1.
		float randNumber = generator.Next(1, 101);
		randNumber = randNumber * 0.01f; // calcualate a multiplier entity based on probability
		
		float mul;
		if (GameController.ControllerInstance.GameStates == GameStatesTypes.FreeSpin) {
			mul = 10;
		}
		else {
			mul = 1;
			float probabilitySum = 0;
			for (int i = 0; i < SlotMachineBase.currentMathData.specialMathData.multiplierRewardedProbability.Length; i++) {
				probabilitySum += SlotMachineBase.currentMathData.specialMathData.multiplierRewardedProbability[i];
				if (randNumber <= probabilitySum) {
					mul = SlotMachineBase.currentMathData.specialMathData.multiplierRewarded[i];
					
					break;
				}
			}
		}
		AnimatedText.CreateAnimatedText("X " + mul,wildIndex,"1",payLineNo_Animated);

		return mul;
	}
}
