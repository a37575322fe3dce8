/*
 * LeftMatcher variant where a split symbol lengthens each winning run by one reel: the split
 * chance is rolled only while splitCalculated is unset and no split exists, and the award is then
 * repriced with the longer run.
 */
using System;
using Model.Machine;
using UnityEngine;

public class GladiatorLeftMatcher : LeftMatcher
{
	public GladiatorLeftMatcher (PayoutCalculation payoutCalculator) : base (payoutCalculator)
	{
	}

	protected override void OnCoinsAwarded (MatchingData data, float currentBet, System.Random randomGenerator)
	{
		// check if split symbol is there or not
		if (!SlotMachineBase.splitExists && !splitCalculated) {
			if(CalculateSplitProbability(SlotMachineBase.currentMathData.specialMathData.specialSymbolProbabilities[0],new System.Random())){
				SlotMachineBase.splitExists = true;
			}
		}
			
		splitCalculated = true;
		
		if (SlotMachineBase.splitExists) {
		data.matchedSymbolCount++;
			if (symbolToMatch == 0) {
				coinsAwarded = CalculateOutputValues (0, matchingSymbolCount + 1, currentBet);
			} else {
				float wildPayout = 0;
				float symPayout = 0;
				wildPayout = CalculateOutputValues (0, wildCount + 1, currentBet);
				symPayout = CalculateOutputValues (symbolToMatch, matchingSymbolCount + 1, currentBet);
				// Ties go to the wild run.
				if (wildPayout >= symPayout) {
					matchingSymbolCount = wildCount;
					coinsAwarded = wildPayout;
				} else {
					coinsAwarded = symPayout;
				}
			}
		}
	}

	/// <summary>
	/// Draws 0.000 to 1.000 in steps of 0.001 and passes when the draw is at or below probability,
	/// so 0.25 passes roughly a quarter of draws.
	/// </summary>
	private bool CalculateSplitProbability(float probability ,System.Random generator){
		float randNumber = generator.Next (0, 1001)*0.001f;
		
		if (randNumber <= probability) {
			return true;
		}
		
		return false;
	}
}
