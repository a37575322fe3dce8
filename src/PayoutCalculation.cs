using UnityEngine;
using Network.Data;
using System;
using System.Collections.Generic;
using Model.Machine;

/// <summary>
/// Runs the configured matcher, counts special symbols, sets free spin and minigame flags, applies
/// extra symbol calculators, and scales the total by the bet.
/// </summary>
public class PayoutCalculation : SlotMachineBase {


	public int[,] symbolPayoutGroup;
	private string[] symbolNames;
	/// <summary>
	/// Static, so the latest bonus count is shared by every instance.
	/// </summary>
	public static int currentBonusCount;
	private int currentBonus2Count;
	private int[] freeSpinsCount;

	private MathModelServerData.SpecialMathData specialMathData;

	private int currentScatterCount;
	private float currentBet;

	private bool hasSpecialSymbol = false;

	private bool hasExternalScatter = false;

	private bool hasSplitSymbol = false;
	private bool hasSplitMultiple = false;

	private List<IExtraSymbolCalculator> ExtraSymbolList;
	private AbstractMatcher matcher;

	private System.Random randomGenerator;
	private MachineType machine;

	/***
	 * Initializes the payout calcuation module.
	 * 
	 * @param data: the math model data
	 * @param modelNumber: the math model to use
	 * @param machine: the machine type
	 ***/
	public PayoutCalculation(MathModelServerData data, int modelNumber, MachineType machine) {
		this.machine = machine;
		symbolPayoutGroup = data.SymbolPayoutGroup;
		symbolNames = data.symbolnames;
		freeSpinsCount = data.freeSpinsCount;
		specialMathData = data[modelNumber].specialMathData;
		hasSpecialSymbol = data[modelNumber].hasSpecialSymbol;
		hasExternalScatter = data[modelNumber].hasExternalScatter;
		hasSplitSymbol = data[modelNumber].hasSplitSymbol;
		hasSplitMultiple = data[modelNumber].hasSplitMultiple;

		ExtraSymbolList = SlotMachineFactory.ExtraSymbolCalculation(data, modelNumber, machine);

		matcher = SlotMachineFactory.GetMatcher(this, data, modelNumber, machine);
	}

	/***
	 * Calculates the payout.
	 *
	 * @param bet: the amount the player chooses in the GUI to spin with
	 * @param iOutcomePaylines: the outcomes of the 2D array of symbol indices
	 ***/
	public void CalculatePayout(float bet, int[,] iOutcomePaylines) {
		// All shared win state is reset here before matching, because matchers only ever add to
		// it.
		currentBet = bet;
		SlotMachineBase.winnedCoins = 0;
		SlotMachineBase.miniGameWinned = false;
		SlotMachineBase.minigame2Winned = false;
		SlotMachineBase.freeSpinWinnedCount = 0;
		matchData.Clear();
		// resetting values 

		DateTime time = System.DateTime.Now;
		// The seed uses only the tick bits kept by the mask; randomGenerator mixes in a second tick read.
		System.Random generator = new System.Random((int)time.Ticks & 0x0F00F00F);

		randomGenerator = new System.Random((int)System.DateTime.Now.Ticks + generator.Next());

		Match(iOutcomePaylines); // match the outcome payline

		if (currentBonusCount >= SlotMachineBase.minBonusSymbols) {
			SlotMachineBase.miniGameWinned = true;
		}

		// Free spins are indexed from the back of the table. Example: 5 columns and 3 scatters
		// read freeSpinsCount[2]. More scatters than columns read entry 0.
		if (currentScatterCount > 0 && currentScatterCount <= SlotMachineBase.columnCount) {
			SlotMachineBase.freeSpinWinnedCount = freeSpinsCount[SlotMachineBase.columnCount - currentScatterCount];

		} else if (currentScatterCount == 0) {
			SlotMachineBase.freeSpinWinnedCount = 0;
		} else {
			SlotMachineBase.freeSpinWinnedCount = freeSpinsCount[0];
		}

		if (SlotMachineBase.isCascading) {
			// In a cascade, the spin that first triggers free spins pays nothing. The win,
			// minigame flag and matches are cleared and the outcome stops being saved.
			if (SlotMachineBase.freeSpinWinnedCount >= 1 && SlotMachineBase.cascading_freespinsPlaying == false) // FreeSpin Trigger reached
			{
				SlotMachineBase.cascading_stopSavingSymboloutcome = true;
				SlotMachineBase.winnedCoins = 0;
				SlotMachineBase.miniGameWinned = false;
				SlotMachineBase.matchData.Clear();
			} else if (SlotMachineBase.freeSpinWinnedCount >= 1 && SlotMachineBase.cascading_freespinsPlaying == true) // Subsequent cascades cannot add more freespins
			{
				SlotMachineBase.cascading_stopSavingSymboloutcome = false;
			}
		}

		if (!Constants.TestMathModel) {
			int[] matchedSymbols = GetMatchedSymbols();


			for (int index = 0; index < ExtraSymbolList.Count; index++) {
				ExtraSymbolList[index].Calculate(ref matchedSymbols, randomGenerator);
			}

			if (allPaylines == false) // if we use our betlines this is false
			{
				// The payline sums were computed per unit of bet, so they are multiplied by the
				// bet truncated to a whole number. Both branches do the same thing.
				SlotMachineBase.winnedCoins *= (long)bet;
			}
			else {
				Debug.Log("BeforeBet"+SlotMachineBase.winnedCoins + "..bet"+bet);
				SlotMachineBase.winnedCoins *= (long)bet;
				Debug.Log("Afterbet..."+SlotMachineBase.winnedCoins);
			}
		}
	}

	/// <summary>
	/// Builds a grid of rowCount*columnCount cells: 1 for a visible cell not in any win, and -1 for
	/// a cell in a win or a cell beyond that column's irregular row count.
	/// </summary>
	private int[] GetMatchedSymbols() {
		int noOfSymbols = SlotMachineBase.rowCount * SlotMachineBase.columnCount;
		int[] matchedSymbols = new int[(noOfSymbols)];
		for (int i = 0; i < matchedSymbols.Length; i++) {
			matchedSymbols[i] = -1;
		}
		for (int col = 0; col < SlotMachineBase.columnCount; col++) {
			for (int row = 0; row < SlotMachineBase.rowCountirregular[col]; row++) {
				matchedSymbols[col * SlotMachineBase.rowCount + row] = 1;
			}
		}
		foreach (MatchingData data in SlotMachineBase.matchData) {
			
			int index = 0;
			foreach (bool match in data.matching) {
				if (match) {
					// paylineGroup maps a payline and column to the grid cell, so this relies on
					// the same index layout.
					matchedSymbols[SlotMachineBase.paylineGroup[data.paylineNumber, index]] = -1;
				}
				index++;
			}
		}
		return matchedSymbols;
	}


	private void Match(int[,] iOutcomePaylines) {
		
		matcher.StartMatching(iOutcomePaylines, currentBet, randomGenerator);
		
		
		SpecialSymbolMatching();
		
		if (currentBonus2Count == 3) {
			SlotMachineBase.minigame2Winned = true;
		}
	}
	
	/// <summary>
	/// Counts scatter codes 99 and 5099, bonus code 100 and second bonus code 101 in each column's
	/// visible rows. It also tracks runs of columns whose rows all show the same symbol.
	/// </summary>
	private void SpecialSymbolMatching () {
		int scatterCount = 0;
		int bonusCount = 0;
		int bonus2Count = 0;

		int[] rowStartIndex = SlotMachineFactory.GetRowStartIndex(machine);
		
		int runStartColumn = 0;
		Vector2 currentRun;
		currentRun = new Vector2 ();
		SlotMachineBase.startIdxandNColsMatched = currentRun;

		for (int k = 0; k < SlotMachineBase.columnCount; k++) {
			int symVal = SlotMachineBase.spinOutcomeSymbols[rowStartIndex[k], k];
			bool checkConsecutive = true;
			int row_endIndex = rowStartIndex[k] + SlotMachineBase.rowCountirregular[k];
			// Scans the visible rows only, from the start offset to the offset plus the visible
			// row count.
			for (int m = rowStartIndex[k]; m < row_endIndex; m++) {
				if (checkConsecutive && symVal != SlotMachineBase.spinOutcomeSymbols[m, k]) {
					checkConsecutive = false;
				}

				if (SlotMachineBase.spinOutcomeSymbols[m, k] == SlotMachineBase.scatterId ||SlotMachineBase.spinOutcomeSymbols[m, k] == 5099) { //Scatter found
					scatterCount++;
				} else if (SlotMachineBase.spinOutcomeSymbols[m, k] == SlotMachineBase.bonusId) { //Bonus Pig found
					bonusCount++;
				} else if (SlotMachineBase.spinOutcomeSymbols[m, k] == SlotMachineBase.bonusId2) { //Second bonus found
					bonus2Count++;
				}
			}
			
			
			if (checkConsecutive) {
				currentRun.x = runStartColumn;
				currentRun.y = currentRun.y + 1;
				// Records the start column and run length whenever a run begins at column 0 or is
				// longer than the stored one; a column that breaks the run restarts the counter.
				if(runStartColumn == 0 || runStartColumn > 0 && SlotMachineBase.startIdxandNColsMatched.y < currentRun.y)
				{
					SlotMachineBase.startIdxandNColsMatched = currentRun;
				}
				 
			}
			else {
				runStartColumn = k + 1;
				currentRun = new Vector2(0,0);
			}
		}
		
		

		
		currentScatterCount = scatterCount;
		currentBonusCount = bonusCount;
		currentBonus2Count = bonus2Count;
	}
	
}
