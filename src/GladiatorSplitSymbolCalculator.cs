/*
 * On a spin with no win, sets splitExists when a draw lands at or below 0.5; while it is set, puts
 * splitSymbolId into one free cell of the last reel, chosen in shuffled row order, and marks that
 * cell taken.
 */
using UnityEngine;
using System;
using Model.Machine;

public class GladiatorSplitSymbolCalculator : IExtraSymbolCalculator {
    public GladiatorSplitSymbolCalculator ()
    {
    }

	public void Calculate (ref int[] matchedSymbols, System.Random generator)
	{
 		if (SlotMachineBase.winnedCoins == 0) {
 			if (CalculateSplitProbability (0.5f, generator)) {
 				SlotMachineBase.splitExists = true;
 			}
 		}
		if (SlotMachineBase.splitExists) {
			int lastReelIndex = SlotMachineBase.columnCount - 1;
			int[] rowIndexArr = new int[SlotMachineBase.rowCount];
			for (int i = 0; i < SlotMachineBase.rowCount; i++) {
				rowIndexArr [i] = i;
			}
			rowIndexArr=SlotMachineBase.ShuffleArray (rowIndexArr);

			// If every last-reel row is already taken, no split symbol is placed.
			for (int i = 0; i < SlotMachineBase.rowCount; i++) {
				if (matchedSymbols[lastReelIndex*SlotMachineBase.rowCount+rowIndexArr[i]] != -1) {
						//spin outcome symbolId set to wild id
						SlotMachineBase.spinOutcomeSymbols [rowIndexArr[i], lastReelIndex] = SlotMachineBase.splitSymbolId;
						matchedSymbols [lastReelIndex * SlotMachineBase.rowCount + rowIndexArr[i]] = -1;
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Draws 0.000 to 1.000 in steps of 0.001 and passes when the draw is at or below probability.
	/// </summary>
	private bool CalculateSplitProbability(float probability ,System.Random generator){
		float randNumber = generator.Next (0, 1001)*0.001f;
		
		if (randNumber <= probability) {
			return true;
		}
		
		return false;
	}
}
