/*
 * Pays each payline in both directions by running left matching, then right matching, on the same
 * outcome, so both add to the shared matchData and winnedCoins.
 */
using System;
using Model.Machine;
using UnityEngine;

public class LeftRightMatcher : AbstractMatcher {
	private LeftMatcher leftMatcher;
	private RightMatcher rightMatcher;

	public LeftRightMatcher(PayoutCalculation payoutCalculator) :
		base(payoutCalculator) {
		leftMatcher = new LeftMatcher(payoutCalculator);
		rightMatcher = new RightMatcher(payoutCalculator);
	}

	public override void StartMatching(int[,] iOutcomePaylines, float currentBet, System.Random randomGenerator) {
		leftMatcher.StartMatching(iOutcomePaylines, currentBet, randomGenerator);
		rightMatcher.StartMatching(iOutcomePaylines, currentBet, randomGenerator);
	}
}
