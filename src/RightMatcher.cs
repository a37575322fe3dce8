/*
 * Scores each payline from its last column leftward with the same run and wild rules as left
 * matching. It keeps all state in locals, has no hook and records no wild positions.
 */
using Model.Machine;
using UnityEngine;
using System;

public class RightMatcher : AbstractMatcher {
	
	public RightMatcher(PayoutCalculation payoutCalculator) :
		base(payoutCalculator) {
		
	}

	

	public override void StartMatching(int[,] iOutcomePaylines, float currentBet, System.Random randomGenerator) {
		for (int paylineIndex = 0; paylineIndex < SlotMachineBase.paylineCount; paylineIndex++) {

			MatchingData matchData = new MatchingData(paylineIndex, SlotMachineBase.columnCount);
			int wildCount = 0;
			// A special symbol in the last column skips the payline.
			int symbolToMatch = iOutcomePaylines[paylineIndex, SlotMachineBase.columnCount - 1];
			if (symbolToMatch >= SlotMachineBase.nSymbols) {
				continue; // if last symbol is special symbol, checking for right to left match payline is not applicable for that payline
			}
			int matchingSymbolCount = 1;
			for (int columnIndex = SlotMachineBase.columnCount - 2; columnIndex >= 0; columnIndex--) {
				int symol = iOutcomePaylines[paylineIndex, columnIndex];
				if (symbolToMatch != 0) // symbol is not wild
				{
					if (symol == symbolToMatch || symol == 0) {
						matchingSymbolCount++;
					}
					else {
						break;
					}
				}
				else {
					// Leading wilds take on the first regular symbol; wildCount keeps the number
					// of wilds before it.
					if (symol < SlotMachineBase.nSymbols) {
						symbolToMatch = symol;
						wildCount = matchingSymbolCount;
						matchingSymbolCount++;
					}
					else {
						break;
					}
				}
			}

			float coinsAwarded = 0;
			if (symbolToMatch == 0) // if wild
			{
				coinsAwarded = CalculateOutputValues(0, matchingSymbolCount, currentBet);
			}
			else {
				float wildCountAwards = CalculateOutputValues(0, wildCount, currentBet);
				float symbolCountAwards = CalculateOutputValues(symbolToMatch, matchingSymbolCount, currentBet);

				// A tie pays the wild prefix and marks only those columns.
				if (wildCountAwards >= symbolCountAwards) {
					matchingSymbolCount = wildCount;
					coinsAwarded = wildCountAwards;
				}
				else {
					coinsAwarded = symbolCountAwards;
				}
			}

			if (coinsAwarded > 0) {
				SlotMachineBase.winnedCoins += (long)coinsAwarded;
				for (int columnIndex = 0; columnIndex < matchingSymbolCount; columnIndex++) {
					// Marks from the rightmost column inward, so a 3-column win on 5 columns marks
					// columns 4, 3 and 2.
					matchData.SetMatchedSymbol(SlotMachineBase.columnCount - 1 - columnIndex, true);
				}
				SlotMachineBase.matchData.Add(matchData);
			}
		}
	}
}
