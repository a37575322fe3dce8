/*
 * Places XP symbols on fresh spins and counts them in SlotMachineBase.xpSymbolWinned. A spin first
 * passes a gate of about 3 in 10, then draws the count from EconomyManager.xpNumberProbability and
 * places at most one symbol per column in shuffled order, each after the previous column and
 * outside NotAllowedColumns.
 */
using System.Collections.Generic;
using System;
using Model.Machine;

public class XpSymbolCalculator : IExtraSymbolCalculator {

	List<int> NotAllowedColumns;

    public XpSymbolCalculator (List<int> notAllowedColumns)
    {
			NotAllowedColumns = notAllowedColumns;
    }

    public void Calculate (ref int[] matchedSymbols, System.Random generator)
    {
        // Reset first so a skipped spin or a failed placement leaves a count of 0.
        SlotMachineBase.xpSymbolWinned = 0;
        // XP symbols are placed and paid on fresh spins only (PoolManager, GemsController), not on
        // a cascade's drops.
        if (!SlotMachineBase.freshSpin) return;
        int xpSymbolCount = 0;
        float probabilitySum = 0;
        float randomNumber = generator.Next(1, 11) * .1f;
        // Draws 0.1 to 1.0 in tenths; only draws up to 0.3 go on, roughly 3 spins in 10.
        if (randomNumber > 0.3f) return;
        randomNumber = generator.Next(1, 11) * .1f;

        for (int i = 0; i < EconomyManager.xpNumberProbability.Length; i++) {
            probabilitySum += EconomyManager.xpNumberProbability [i];
            if (randomNumber <= probabilitySum) {
                // Bucket i means i + 1 symbols; a draw past every running sum leaves 0 and places
                // none.
                xpSymbolCount = i+1;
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
		rowIndexArr=SlotMachineBase.ShuffleArray (rowIndexArr);
			
		int oldColIndex = -1;
		for (int i = 0; i < xpSymbolCount; i++) {
				
			// Symbols left over once the columns run out are dropped.
			for (int j = oldColIndex+1; j < SlotMachineBase.columnCount; j++) {
				if (NotAllowedColumns.Count > 0)
				{
					if (NotAllowedColumns.Contains(columnIndexArr[j]))
						continue;
				}

				bool placedInThisReel = false;
				for (int k = 0; k < SlotMachineBase.rowCount; k++) {
					if (matchedSymbols [columnIndexArr [j] * SlotMachineBase.rowCount + rowIndexArr [k]] != -1) {
                         int cellSymbol = SlotMachineBase.spinOutcomeSymbols [rowIndexArr [k], columnIndexArr [j]];
                     // Cells holding regular, scatter or bonus symbols are left as they are, so
                     // only other free cells take an XP symbol.
                     if (cellSymbol < SlotMachineBase.groupMemberCountPerReel.GetLength (0) || cellSymbol == SlotMachineBase.scatterId || cellSymbol == SlotMachineBase.bonusId || cellSymbol == SlotMachineBase.bonusId2) {
							SlotMachineBase.spinOutcomeSymbols [rowIndexArr [k], columnIndexArr [j]] = cellSymbol;
						} else {
							//xp symbolId set to xp id
							SlotMachineBase.spinOutcomeSymbols [rowIndexArr [k], columnIndexArr [j]] = SlotMachineBase.xpSymbolId;
                            SlotMachineBase.xpSymbolWinned++;
							matchedSymbols [columnIndexArr [j] * SlotMachineBase.rowCount + rowIndexArr [k]] = -1;
							oldColIndex = j;
							placedInThisReel = true;
							break;
						}
					}
				}
				if (placedInThisReel) {
					break;
				}
			}
		}
	}
}
