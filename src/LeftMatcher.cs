/*
 * Scores every payline from left to right. The first column's symbol starts a run, and later
 * columns extend it while they equal that symbol or are wild (symbol 0). A run that begins with
 * wilds takes on the first regular symbol after them. The larger of the wild-prefix payout and the
 * full-run payout is chosen through CalculateOutputValues, and its columns are marked in a
 * MatchingData. That MatchingData is added to the shared SlotMachineBase.matchData, and the coins
 * are added to SlotMachineBase.winnedCoins. Subclasses can override OnCoinsAwarded and read the
 * scan state left in the fields.
 */
using System;
using Model.Machine;
using UnityEngine;

public class LeftMatcher : AbstractMatcher {
	protected bool splitCalculated = false;
	protected int symbolToMatch;
	protected int matchingSymbolCount;
	/// <summary>
	/// Board position, taken from SlotMachineBase.paylineGroup, of the last wild recorded on the
	/// payline being scanned. It is reset to -1 only for paylines whose first symbol is regular or
	/// wild, and OnCoinsAwarded overrides read it.
	/// </summary>
	protected int wildCountIndex;
	protected float coinsAwarded;
	protected int wildCount; // total wildcount

	protected int payLineNo_Animated;
	/// <summary>
	/// One slot per column for the distinct wild positions met on the current payline, filled front
	/// to back by NumberOfWildIndex; -1 marks an unused slot.
	/// </summary>
	protected int[] wildCountIndexArray = new int[SlotMachineBase.columnCount];
	protected MachineType machine;

	public LeftMatcher(PayoutCalculation payoutCalculator)
		: base(payoutCalculator) {
		
	}

	/***
     * Awards coins for left to right matching
     * 
     ***/
	public override void StartMatching(int[,] iOutcomePaylines, float currentBet, System.Random randomGenerator) {
		splitCalculated = false;
		SlotMachineBase.splitExists = false;
		for (int paylineIndex = 0; paylineIndex < SlotMachineBase.paylineCount; paylineIndex++) {

			// Cleared for each payline so that wild positions never carry over from the previous
			// payline.
			for (int i = 0; i < wildCountIndexArray.Length; i++) {
				wildCountIndexArray[i] = -1;
			}


			payLineNo_Animated = paylineIndex;
			MatchingData matchData = new MatchingData(paylineIndex, SlotMachineBase.columnCount);
			wildCount = 0;
			symbolToMatch = iOutcomePaylines[paylineIndex, 0];
			// First symbols at or above nSymbols are special, so the payline is skipped, and the
			// fields below keep the previous payline's values.
			if (symbolToMatch >= SlotMachineBase.nSymbols) {
				continue; // if first symbol is special symbol, checking for left to right match payline is not applicable for that payline
			}
			matchingSymbolCount = 1;
			wildCountIndex = -1;
			// Example with wild 0 and regular symbols A and B: W W A B ends with symbol A,
			// wildCount 2 and matchingSymbolCount 3, because B breaks the run.
			for (int columnIndex = 1; columnIndex < SlotMachineBase.columnCount; columnIndex++) {
				int symol = iOutcomePaylines[paylineIndex, columnIndex];
				// A regular leading symbol continues only through equal symbols or wilds; the
				// first other symbol ends the run.
				if (symbolToMatch != 0) // symbol is not wild
				{
					if (symol == symbolToMatch || symol == 0) {
						if (symol == 0) {
							wildCountIndex = SlotMachineBase.paylineGroup[paylineIndex, columnIndex];
							NumberOfWildIndex(wildCountIndex);
						}
						matchingSymbolCount++;
					}
					else {
						break;
					}
				}
				else {
					// While symbolToMatch is still wild, the previous column held a wild, so its
					// position is recorded. A further wild keeps symbolToMatch at 0 while
					// wildCount follows the run length.
					wildCountIndex = SlotMachineBase.paylineGroup[paylineIndex, columnIndex - 1];
					NumberOfWildIndex(wildCountIndex); // getting the wild count from payline index and column position from array
					Debug.Log("wildindex..." + wildCountIndex + "payline..."+ paylineIndex + "colindex..."+ columnIndex);
					if (symol < SlotMachineBase.nSymbols) {
						symbolToMatch = symol;
						wildCount = matchingSymbolCount;
						matchingSymbolCount++;
					}
					else if (columnIndex == SlotMachineBase.columnCount - 1 && symol == 0) {
						wildCountIndex = SlotMachineBase.paylineGroup[paylineIndex, columnIndex];
						NumberOfWildIndex(wildCountIndex);
						symbolToMatch = symol;
						wildCount = matchingSymbolCount;
						matchingSymbolCount++;
					}
					else {
						break;
					}

				}
			}

			coinsAwarded = 0;
			// Still 0 after the scan means every scanned column was wild. Otherwise the wild
			// prefix and the full run are priced separately and the larger wins; a tie goes to the
			// wild prefix, which also cuts the marked columns down to that prefix.
			if (symbolToMatch == 0) // if wild
			{
				coinsAwarded = CalculateOutputValues(0, matchingSymbolCount, currentBet);
			}
			else {
				float wildCountAwards = 0;
				float symbolCountAwards = 0;
				wildCountAwards = CalculateOutputValues(0, wildCount, currentBet);
				symbolCountAwards = CalculateOutputValues(symbolToMatch, matchingSymbolCount, currentBet);
				
				if (wildCountAwards >= symbolCountAwards) {
					matchingSymbolCount = wildCount;
					coinsAwarded = wildCountAwards;
				}
				else {
					coinsAwarded = symbolCountAwards;
				}
			}

			if (coinsAwarded > 0) {
				// Marks columns 0 up to matchingSymbolCount - 1 as part of the win.
				for (int columnIndex = 0; columnIndex < matchingSymbolCount; columnIndex++) {
					matchData.SetMatchedSymbol(columnIndex, true);

				}


				SlotMachineBase.matchData.Add(matchData);
				// The hook runs before the award is added, so an override that changes
				// coinsAwarded changes the total; the long cast drops any fraction.
				OnCoinsAwarded(matchData, currentBet, randomGenerator);

				SlotMachineBase.winnedCoins += (long)coinsAwarded;
				NGUIDebug.Log("ee..."+wildCountIndex);
			}
		}
	}

	protected virtual void OnCoinsAwarded(MatchingData data, float currentBet, System.Random randomGenerator) {
	}

	/// <summary>
	/// Adds index to the first free slot unless it is already stored before that slot; when every
	/// slot is taken nothing is recorded. Example: [5,-1,-1] stays unchanged for 5 and becomes
	/// [5,8,-1] for 8.
	/// </summary>
	protected void NumberOfWildIndex(int index)
	{
		for (int i = 0; i < wildCountIndexArray.Length; i++)
		{
			if(wildCountIndexArray[i] != -1)
			{
				if(wildCountIndexArray[i] == index)
				{
					break;
				}
			}
			else
			{
				wildCountIndexArray[i] = index;
				break;
			}
		}
	}
}
