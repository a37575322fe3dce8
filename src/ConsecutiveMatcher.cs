/*
 * Finds runs of one symbol, with 0 as wild, starting at any column of each payline rather than
 * only the first; each run is priced with CalculateOutputValues, paid into
 * SlotMachineBase.winnedCoins and marked in the payline's MatchingData.
 */
using System;
using Model.Machine;

public class ConsecutiveMatcher : AbstractMatcher
{
	public ConsecutiveMatcher (PayoutCalculation payoutCalculator) : base (payoutCalculator)
	{
	}

	public override void StartMatching (int[,] iOutcomePaylines, float currentBet, System.Random randomGenerator)
	{
		for (int i = 0; i < SlotMachineBase.paylineCount; i++) {
			MatchingData data = new MatchingData (i, SlotMachineBase.columnCount);
			// The last column never starts a run, and values at or above nSymbols are skipped as
			// starts.
			for (int j = 0; j < SlotMachineBase.columnCount - 1; j++) {
				bool currentMatch = true;
				int runSymbol = iOutcomePaylines [i, j];
				int start = j;
				if (runSymbol >= SlotMachineBase.nSymbols) {
					continue;
				}
		
				int matchCount = 1;
				int firstMatchCount = 0;
				int nextSymbol;
				for (int k = j + 1; k < SlotMachineBase.columnCount; k++) {
					nextSymbol = iOutcomePaylines [i, k];
		
					if (runSymbol != 0) {
						if (nextSymbol == runSymbol || nextSymbol == 0) {
							matchCount++;
							currentMatch = false;
						} else {
							// A run broken short of 3 resumes scanning at the breaking column; if
							// the cell before that is wild, scanning resumes at column j + 1
							// instead.
							if (matchCount < 3) {
								currentMatch = true;
								if (iOutcomePaylines [i, k - 1] != 0) {
									j = k - 1;
								}
							}
							break;
						}
					} else {
						if (nextSymbol < SlotMachineBase.nSymbols) {
							runSymbol = nextSymbol;
							firstMatchCount = matchCount;
							matchCount++;
							currentMatch = false;
						} else {
							if (matchCount <= 3) {
								currentMatch = true;
								j = k - 1;
							}
							break;
						}
					}
				}
		
				float outputVal = 0;
		
				if (runSymbol == 0) {
					outputVal = CalculateOutputValues (0, matchCount, currentBet);
				} else {
					float wildPayout = CalculateOutputValues (0, firstMatchCount, currentBet);
					float symPayout = CalculateOutputValues (runSymbol, matchCount, currentBet);
		
					// Leading wilds paid alone beat the symbol run on a tie, and the highlight
					// then covers only those wilds.
					if (wildPayout >= symPayout) {
						matchCount = firstMatchCount;
						outputVal = wildPayout;
					} else {
						outputVal = symPayout;
					}
				}
		
				if (outputVal > 0) {
					SlotMachineBase.winnedCoins += (long)outputVal;
					for (int l = 0; l < SlotMachineBase.columnCount; l++) {
						data.SetMatchedSymbol (l, false);
					}
			
					for (int l = 0; l < matchCount; l++) {
						data.SetMatchedSymbol (start + l, true);
					}
			
					SlotMachineBase.matchData.Add (data);
				}
		
				// if payout = 0 then skip the rest of the symbols in payline
				if (!currentMatch) {
					break;
				}
			
			}
		}
	}
}
