/*
 * Scores paylines from left to right where one cell can count as several symbols. Values from
 * splitIdDouble up to splitIdTriple are doubles of (value - splitIdDouble), and values from
 * splitIdTriple up to splitIdQuad are triples. splitCount counts symbol units and is used for
 * payouts, while totSplitCount counts columns and is used for marking. The difference between them
 * is added to matchedSymbolCount.
 */
using System;
using Model.Machine;

public class SplitMultipleLeftMatcher : AbstractMatcher {
	public SplitMultipleLeftMatcher(PayoutCalculation payoutCalculator) :
		base(payoutCalculator) {
		
	}

	public override void StartMatching(int[,] iOutcomePaylines, float currentBet, System.Random randomGenerator) {
		for (int paylineIndex = 0; paylineIndex < SlotMachineBase.paylineCount; paylineIndex++) {

			MatchingData matchData = new MatchingData(paylineIndex, SlotMachineBase.columnCount);
			int symbolToMatch = iOutcomePaylines[paylineIndex, 0];

			int wildCount = 0;
			int wildCountBeforeSet = 0;
			int matchingSymbolCount = 1;
			int matchingSymbolCountBeforeSet = 1;
			int splitCount = 1;
			int totSplitCount = 1;
			// A split first symbol is reduced to its base symbol, and its multiplicity starts the
			// unit count.
			if (symbolToMatch >= SlotMachineBase.splitIdDouble && symbolToMatch < SlotMachineBase.splitIdTriple) // split symbol
			{
				symbolToMatch = symbolToMatch - SlotMachineBase.splitIdDouble;
				splitCount = 2;
			}
			else if (symbolToMatch >= SlotMachineBase.splitIdTriple && symbolToMatch < SlotMachineBase.splitIdQuad) {
				symbolToMatch = symbolToMatch - SlotMachineBase.splitIdTriple;
				splitCount = 3;
			}

			if (symbolToMatch >= SlotMachineBase.nSymbols) {
				continue; // if first symbol is special symbol, checking for left to right match payline is not applicable for that payline
			}
			for (int columnIndex = 1; columnIndex < SlotMachineBase.columnCount; columnIndex++) {
				int symol = iOutcomePaylines[paylineIndex, columnIndex];
				// Example: A, double A, W gives splitCount 4 and totSplitCount 3, so it pays as
				// four A's and marks three columns.
				if (symbolToMatch != 0) // symbol is not wild
				{
					if (symol == symbolToMatch || symol == 0) {
						splitCount++;
						totSplitCount++;
					}
					else if (symol - SlotMachineBase.splitIdDouble == symbolToMatch || symol - SlotMachineBase.splitIdDouble == 0) {
						splitCount += 2;
						totSplitCount++;
					}
					else if (symol - SlotMachineBase.splitIdTriple == symbolToMatch || symol - SlotMachineBase.splitIdTriple == 0) {
						splitCount += 3;
						totSplitCount++;
					}
					else {
						break;
					}
				}
				else {
					// For a wild start, wildCount stores the wild units so far and
					// wildCountBeforeSet stores the wild columns, before the first regular or
					// split symbol adds its own units.
					if (symol < SlotMachineBase.nSymbols) {
						symbolToMatch = symol;
						wildCount = splitCount;
						wildCountBeforeSet = totSplitCount;
						splitCount++;
						totSplitCount++;
					}
					else if (symol >= SlotMachineBase.splitIdDouble && symol - SlotMachineBase.splitIdDouble < SlotMachineBase.nSymbols) {
						symbolToMatch = symol - SlotMachineBase.splitIdDouble;
						wildCount = splitCount;
						wildCountBeforeSet = totSplitCount;
						splitCount += 2;
						totSplitCount++;
					}
					else if (symol >= SlotMachineBase.splitIdTriple && symol - SlotMachineBase.splitIdTriple < SlotMachineBase.nSymbols) {
						symbolToMatch = symol - SlotMachineBase.splitIdTriple;
						wildCount = splitCount;
						wildCountBeforeSet = totSplitCount;
						splitCount += 3;
						totSplitCount++;
					}
					else {
						break;
					}
				}
			}

			float coinsAwarded = 0;
			if (symbolToMatch == 0) // if wild
			{
				coinsAwarded = CalculateOutputValues(0, splitCount, currentBet);
			}
			else {
				float wildCountAwards = CalculateOutputValues(0, wildCount, currentBet);
				float symbolCountAwards = CalculateOutputValues(symbolToMatch, splitCount, currentBet);
				// Paying the wild prefix resets both counts to the prefix.
				if (wildCountAwards >= symbolCountAwards) {
					totSplitCount = wildCountBeforeSet;
					splitCount = wildCount;
					coinsAwarded = wildCountAwards;
				}
				else {
					coinsAwarded = symbolCountAwards;
				}
			}

			if (coinsAwarded > 0) {
				SlotMachineBase.winnedCoins += (long)coinsAwarded;
				for (int columnIndex = 0; columnIndex < totSplitCount; columnIndex++) {
					matchData.SetMatchedSymbol(columnIndex, true);
				}

				// Raises matchedSymbolCount by the units beyond the marked columns; with no split
				// symbols the loop does not run.
				for (int extraIndex = 0; extraIndex < splitCount - totSplitCount; extraIndex++) {
					matchData.matchedSymbolCount++;
				}
				SlotMachineBase.matchData.Add(matchData);
			}
		}
	}
}
