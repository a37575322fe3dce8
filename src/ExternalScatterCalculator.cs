/*
 * Places scatter symbols into the spin outcome and grants free spins for each one placed. The
 * count is drawn from freeSpinsSymbolsProbability; columns and rows are then shuffled, and each
 * scatter takes a free cell in a later shuffled column than the previous one, skipping
 * NotAllowedColumns and cells whose symbol is below groupMemberCountPerReel.GetLength(0).
 */
using System.Collections.Generic;
using System;
using Model.Machine;
using UnityEngine;

public class ExternalScatterCalculator : IExtraSymbolCalculator
{
	List<int> NotAllowedColumns;

    public ExternalScatterCalculator (List<int> notAllowedColumns)
    {
		NotAllowedColumns = notAllowedColumns;
    }

    public void Calculate (ref int[] matchedSymbols, System.Random generator)
    {
		int scatterCount = 0;
		float probabilitySum = 0;
		float randomNumber = generator.Next (1, 101) * .01f;


		for (int i = 0; i < SlotMachineBase.currentMathData.specialMathData.freeSpinsSymbolsProbability.Length; i++) {
			probabilitySum += SlotMachineBase.currentMathData.specialMathData.freeSpinsSymbolsProbability [i];
			if (randomNumber <= probabilitySum) {
				// The bucket index is the count, so the first bucket places no scatter.
				scatterCount = i;
				break;
			}
		}
			
		int[] columnIndexArr = new int[SlotMachineBase.columnCount];
		for (int i = 0; i < SlotMachineBase.columnCount; i++) {
			columnIndexArr [i] = i;
		}
		columnIndexArr=SlotMachineBase.ShuffleArray (columnIndexArr);
		int[] rowIndexArr = new int[SlotMachineBase.rowCount];
		for (int i = 0; i < SlotMachineBase.rowCount; i++) {
			rowIndexArr [i] = i;
		}
		// One shuffled row order is shared by every column.
		rowIndexArr=SlotMachineBase.ShuffleArray (rowIndexArr);
		bool placedInThisReel = false;
		int oldColIndex = -1;
		for (int i = 0; i < scatterCount; i++) {
			int matchedIndex = -1;
			placedInThisReel = false;
			// Starting after the last used column allows at most one scatter per column; scatters
			// left over when columns run out are dropped.
			for (int j = oldColIndex+1; j < SlotMachineBase.columnCount; j++) {
				matchedIndex = -1;
				if (NotAllowedColumns.Count > 0)
				{
					if (NotAllowedColumns.Contains(columnIndexArr[j]))
						continue;
				}

				placedInThisReel = false;
				for (int k = 0; k < SlotMachineBase.rowCount; k++) {
					// matchedSymbols is flat by column: column c, row r sits at c * rowCount + r,
					// and -1 marks a taken cell.
					if (matchedSymbols [columnIndexArr [j] * SlotMachineBase.rowCount + rowIndexArr [k]] != -1) {
                        int cellSymbol = SlotMachineBase.spinOutcomeSymbols [rowIndexArr [k], columnIndexArr [j]];
                        if (cellSymbol < SlotMachineBase.groupMemberCountPerReel.GetLength (0)) {
                            SlotMachineBase.spinOutcomeSymbols [rowIndexArr [k], columnIndexArr [j]] = cellSymbol;
						} else {
							//spin outcome symbolId set to freespin id
							SlotMachineBase.spinOutcomeSymbols [rowIndexArr [k], columnIndexArr [j]] = SlotMachineBase.scatterId;
							matchedSymbols [columnIndexArr [j] * SlotMachineBase.rowCount + rowIndexArr [k]] = -1;
							oldColIndex = j;
							matchedIndex = columnIndexArr [j] * SlotMachineBase.rowCount + rowIndexArr [k];
							placedInThisReel = true;
							break;
						}
					}
				}
				if (placedInThisReel) {
					break;
				}
			}

			if (placedInThisReel) {
				// Each placed scatter draws its own free spins: bucket j grants j + 1, so the
				// second bucket grants 2.
				randomNumber = generator.Next (1, 101) * .01f;
				probabilitySum = 0;
				for (int j = 0; j < SlotMachineBase.currentMathData.specialMathData.freeSpinsProbability.Length; j++) {
					probabilitySum += SlotMachineBase.currentMathData.specialMathData.freeSpinsProbability [j];
					if (randomNumber <= probabilitySum) {
						SlotMachineBase.CurrentFreeSpins += (j+1);
						SlotMachineBase.freeSpinCount += (j+1);
						AnimatedText.CreateAnimatedText ("+ " + (j+1), matchedIndex, "2");
						break;
					}
				}

			}
		}
	}
}
