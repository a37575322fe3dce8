/*
 * Places a drawn number of special symbols on the spin outcome and gives each a random reward. The
 * count comes from specialSymbolProbabilities mapped through specialSymbolCount; placement walks
 * shuffled columns, one symbol per column after the previous one, skipping column index 2, and
 * takes the first free cell in shuffled row order. Each placed symbol then draws its reward from
 * choosingProbabilties: a multiplier step, coins scaled by the total bet, or free spins.
 */
using System;
using Model.Machine;
using UnityEngine;

public class SpecialSymbolCalculator : IExtraSymbolCalculator {
	
	public SpecialSymbolCalculator ()
	{
	}
	
	public void Calculate (ref int[] matchedSymbols, System.Random generator)
	{
		float randNumber=generator.Next(1,101)*0.01f;
		
		int specialSymbolCount = 0;
		float countProbabilitySum =0;
		for (int i = 0; i < SlotMachineBase.currentMathData.specialMathData.specialSymbolProbabilities.Length; i++) {
			countProbabilitySum +=SlotMachineBase.currentMathData.specialMathData.specialSymbolProbabilities[i];
			if (randNumber<=countProbabilitySum){
				// A draw beyond every running sum leaves the count at 0, and nothing is placed.
				specialSymbolCount = SlotMachineBase.currentMathData.specialMathData.specialSymbolCount[i];
				break;
			}
		}
		int[] columnIndexArr = new int[SlotMachineBase.columnCount];
		for (int i = 0; i < SlotMachineBase.columnCount; i++) {
			columnIndexArr [i] = i;
		}
		columnIndexArr=SlotMachineBase.ShuffleArray (columnIndexArr);
		int[] rowIndexArr=new int[SlotMachineBase.rowCount];
		for (int i = 0; i < SlotMachineBase.rowCount;i++){
			rowIndexArr[i]=i;
		}
		rowIndexArr=SlotMachineBase.ShuffleArray(rowIndexArr);
		
		if (specialSymbolCount != 0) {
			int oldColIndex = -1;
			bool placedInThisReel = false;
			for (int i = 0; i < specialSymbolCount; i++) {
				int matchedIndex = -1;
				placedInThisReel = false;
				for (int j = oldColIndex+1; j < SlotMachineBase.columnCount; j++) {
					placedInThisReel = false;
					if (columnIndexArr [j] == 2)
						continue;
					if (j == oldColIndex)
						continue;
					for (int k = 0; k < SlotMachineBase.rowCount; k++) {
						// Any free cell is replaced whatever symbol it holds; the cell index is
						// column * rowCount + row.
						if (matchedSymbols [columnIndexArr [j] * SlotMachineBase.rowCount + rowIndexArr[k]] != -1) {
								//spin outcome symbolId set to special id
								SlotMachineBase.spinOutcomeSymbols [rowIndexArr[k], columnIndexArr [j]] = SlotMachineBase.specialSymbolId;
								matchedSymbols [columnIndexArr [j] * SlotMachineBase.rowCount + rowIndexArr[k]] = -1;
								matchedIndex = columnIndexArr [j] * SlotMachineBase.rowCount + rowIndexArr[k];
								oldColIndex = j;
								placedInThisReel = true;
								break;
						}
					}
					if (placedInThisReel) {
						break;
					}
				}
				// Symbols left over when the columns run out are dropped without a reward.
				if (placedInThisReel) {
					randNumber=generator.Next(1,101)*0.01f;
					int chosenReward = 0;
					float rewardProbabilitySum =0;
					for (int j = 0; j < SlotMachineBase.currentMathData.specialMathData.choosingProbabilties.Length; j++) {
						rewardProbabilitySum +=SlotMachineBase.currentMathData.specialMathData.choosingProbabilties[j];
						if (randNumber<=rewardProbabilitySum){
							// If no running sum reaches the draw, chosenReward stays 0 and the
							// multiplier reward is given.
							chosenReward = j;
							break;
						}
					}
					switch (chosenReward) {
					case 0:
						// pirateFight
						SlotMachineBase.Multiplier++;
						AnimatedText.CreateAnimatedText ("X +1", matchedIndex, "1");
						break;
					case 1:
						// cash rewarded
						randNumber=generator.Next(1,101)*0.01f;
						float sum =0;
						for (int j = 0; j < SlotMachineBase.currentMathData.specialMathData.cashRewardedProbability.Length; j++) {
							sum +=SlotMachineBase.currentMathData.specialMathData.cashRewardedProbability[j];
							if (randNumber<=sum){
								// Coins are the cashRewarded entry times BetHandler.totalBet,
								// truncated: 2.5 x 40 gives 100 coins, added both to the free-spin
								// total and to the balance.
								long cashWinned = (long)(SlotMachineBase.currentMathData.specialMathData.cashRewarded[j]*BetHandler.totalBet);
								SlotMachineBase.FreeSpinWinnedCoins += cashWinned;
								EconomyManager.totalCoins += cashWinned;
								AnimatedText.CreateAnimatedText (cashWinned + " coins", matchedIndex, "3");
								break;
							}
						}
						break;
					case 2:
						// free Spin
						randNumber=generator.Next(1,101)*0.01f;
						float freeSpinsProbabilitySum =0;
						for (int j = 0; j < SlotMachineBase.currentMathData.specialMathData.freeSpinsProbability.Length; j++) {
							freeSpinsProbabilitySum +=SlotMachineBase.currentMathData.specialMathData.freeSpinsProbability[j];
							if (randNumber<=freeSpinsProbabilitySum){
								// Spins come from the freeSpinsRewarded entry, not from bucket
								// index + 1.
								SlotMachineBase.CurrentFreeSpins += SlotMachineBase.currentMathData.specialMathData.freeSpinsRewarded [j];
								SlotMachineBase.freeSpinCount += SlotMachineBase.currentMathData.specialMathData.freeSpinsRewarded [j];
								AnimatedText.CreateAnimatedText ("+ " + SlotMachineBase.currentMathData.specialMathData.freeSpinsRewarded [j], matchedIndex, "2");
								break;
							}
						}
						break;
					}
				}
			}
		}
	}
}
