/*
 * Scores every payline from the left reel by walking SlotMachineBase.leftSuffixTree, whose root's
 * children are first-reel symbols and whose deeper levels hold the following reels.
 * SuffixLeftMatch descends up to five levels, with CheckSymbol deciding whether a child extends
 * the run and OutputValues keeping the longest run per payline, kept apart for wild-only runs and
 * for each symbol. A second pass pays each payline the larger of its symbol and wild payouts into
 * SlotMachineBase.winnedCoins and records the winning cells in SlotMachineBase.matchData. Symbol 0
 * acts as wild.
 */
using UnityEngine;
using Model.Machine;

// allows matching symbols from the left on all paylines

public class AllPaylineLeftMatcher : AbstractMatcher
{
	/// <summary>
	/// Wilds seen by CheckSymbol; reset after each payline in the pricing pass.
	/// </summary>
	int numberOfWild;
    /// <summary>
    /// Per-payline wild tally that CheckSymbol writes under the first payline a node covers.
    /// </summary>
    int[] numberOfWildCountInPayline;
    int WildCountInPaylineArrColumn;


    public AllPaylineLeftMatcher(PayoutCalculation payoutCalculator) : base(payoutCalculator)
    {
    }
    
    public override void StartMatching(int[,] iOutcomePaylines, float currentBet, System.Random randomGenerator)
    {
	SuffixLeftMatch (currentBet);
	Debug.Log ("Match...");

    }

	private void SuffixLeftMatch(float currentBet){
        // store count of matched symbols
        int[] currentMatchingWildCount = new int[SlotMachineBase.paylineCount];
        // Longest run found per payline and symbol; the array above holds the longest wild-only
        // run per payline.
        int[,] currentMatchingSymbolCount = new int[SlotMachineBase.paylineCount, SlotMachineBase.nSymbols];
        numberOfWildCountInPayline = new int[SlotMachineBase.paylineCount];

        //iterate through all nodes in tree
        for (int i = 0; i < SlotMachineBase.leftSuffixTree [0].childNodePointer.Count; i++) {
		    WildCountInPaylineArrColumn = 0;
            int firstSymbol = -1;
			int nextSymbol = -1;
			int index1=SlotMachineBase.leftSuffixTree[0].childNodePointer[i];
			firstSymbol = SlotMachineBase.leftSuffixTree[index1].value;

			// A first-reel value at or above nSymbols can start no run.
			if (firstSymbol >= SlotMachineBase.nSymbols) {
				continue;
			}

			// get first layer symbols
			// iterate through their child nodes to get 2nd layer symbols
			for (int j = 0; j < SlotMachineBase.leftSuffixTree[index1].childNodePointer.Count;j++) {
				// Copied per child because CheckSymbol rewrites it when the run so far is all
				// wilds, and that choice must not carry into sibling branches.
				int tempSymbol = firstSymbol;
				int index2=SlotMachineBase.leftSuffixTree[index1].childNodePointer[j];
				nextSymbol = SlotMachineBase.leftSuffixTree [index2].value;

				// if not match then move to next symbol in layer
				if (CheckSymbol(ref tempSymbol,nextSymbol, 1, -1, ref currentMatchingWildCount,SlotMachineBase.leftSuffixTree[index2].paylinesCovered.ToArray())) {
					continue;
				}

				// if match found , get third layer symbol
				// same process as the second layer
				int thirdMatchCount = 0;
				for (int k = 0; k < SlotMachineBase.leftSuffixTree [index2].childNodePointer.Count;k++) {
					int fourthTempSymbol = tempSymbol;
					int index3=SlotMachineBase.leftSuffixTree[index2].childNodePointer[k];
					nextSymbol = SlotMachineBase.leftSuffixTree [index3].value;

					if (CheckSymbol(ref fourthTempSymbol,nextSymbol, 2, index2, ref currentMatchingWildCount,SlotMachineBase.leftSuffixTree[index2].paylinesCovered.ToArray())) {
						// A mismatch here ends the run at two reels; it is recorded only once
						// rowCount children have failed to extend it.
						thirdMatchCount++;

						if (thirdMatchCount == SlotMachineBase.rowCount) {
							OutputValues (SlotMachineBase.leftSuffixTree [index2].paylinesCovered.ToArray (), 2, fourthTempSymbol,ref currentMatchingWildCount,ref currentMatchingSymbolCount);
						}

						continue;
					}

					int forthMatchCount = 0;
					for (int l = 0; l < SlotMachineBase.leftSuffixTree [index3].childNodePointer.Count;l++) {
						int fifthTempSymbol = fourthTempSymbol;
						int index4=SlotMachineBase.leftSuffixTree[index3].childNodePointer[l];
						nextSymbol = SlotMachineBase.leftSuffixTree [index4].value;

						if (CheckSymbol (ref fifthTempSymbol,nextSymbol, 3, index3, ref currentMatchingWildCount,SlotMachineBase.leftSuffixTree[index2].paylinesCovered.ToArray())) {
							forthMatchCount++;

							if (forthMatchCount == SlotMachineBase.rowCount) {
								OutputValues(SlotMachineBase.leftSuffixTree [index3].paylinesCovered.ToArray (), 3, fifthTempSymbol ,ref currentMatchingWildCount,ref currentMatchingSymbolCount);
							}

							continue;
						}

						int fifthMatchCount = 0;
						for (int m = 0; m < SlotMachineBase.leftSuffixTree [index4].childNodePointer.Count;m++) {
							int sixTempSymbol = fifthTempSymbol;
							int index5=SlotMachineBase.leftSuffixTree[index4].childNodePointer[m];
						
							nextSymbol = SlotMachineBase.leftSuffixTree [index5].value;

							if (CheckSymbol (ref sixTempSymbol,nextSymbol, 4, index4, ref currentMatchingWildCount,SlotMachineBase.leftSuffixTree[index2].paylinesCovered.ToArray())) {
								fifthMatchCount++;

								if (fifthMatchCount == SlotMachineBase.rowCount) {
									OutputValues (SlotMachineBase.leftSuffixTree [index4].paylinesCovered.ToArray (), 4, sixTempSymbol, ref currentMatchingWildCount,ref  currentMatchingSymbolCount);
								}
								continue;
							}

							OutputValues (SlotMachineBase.leftSuffixTree [index5].paylinesCovered.ToArray (), 5, sixTempSymbol, ref currentMatchingWildCount, ref currentMatchingSymbolCount);
						}
					}
				}
			}
		}

		// Pricing pass: turns the longest runs into coins and highlighted cells per payline.
		for (int paylineindex = 0; paylineindex < SlotMachineBase.paylineCount;paylineindex++) {
			float symbolOutput = 0;
			float wildOutput = 0;

			bool[] symbolArr = new bool[SlotMachineBase.columnCount];

			// Starts at 1 because wilds are priced separately; the lowest-numbered symbol with a
			// positive payout is taken and the rest are skipped.
			for (int symbolIndex = 1; symbolIndex < SlotMachineBase.nSymbols;symbolIndex++) {
                symbolOutput = CalculateOutputValues (symbolIndex, currentMatchingSymbolCount [paylineindex, symbolIndex], currentBet);

				if (symbolOutput > 0) {
					Debug.Log ("ddddddddd" +paylineindex);
                    for (int m = 0; m < currentMatchingSymbolCount[paylineindex, symbolIndex]; m++)
                    {
                        symbolArr[m] = true;
                    }
				    break;
				}
			}

			wildOutput = CalculateOutputValues (0, currentMatchingWildCount [paylineindex], currentBet);

			// Ties go to the symbol run: symbol 40 against wild 40 pays 40 and keeps the symbol
			// cells.
			if(symbolOutput >= wildOutput)
				SlotMachineBase.winnedCoins += (long)symbolOutput;
			else
			{
				SlotMachineBase.winnedCoins += (long)wildOutput;

				// The wild run replaces the highlight: clear every cell, then mark the first
				// currentMatchingWildCount columns.
				if (wildOutput > 0) {
					for (int k = 0; k < SlotMachineBase.columnCount; k++)
						symbolArr [k] = false;
                    for (int m = 0; m < currentMatchingWildCount [paylineindex]; m++) {
						symbolArr [m] = true;
					}
				}
			}
				
			if (symbolOutput > 0 || wildOutput > 0)
            { 
	      	   SlotMachineBase.matchData.Add(new MatchingData(paylineindex,symbolArr));
            }

			numberOfWild = 0;
		}
    }

	/// <summary>
	/// Returns false when nextSymbol continues the run and true when it breaks it. A wild continues
	/// any run; while symbolToMatch is still 0, the first non-wild below nSymbols becomes the run
	/// symbol through the ref parameter.
	/// </summary>
	private bool CheckSymbol(ref int symbolToMatch, int nextSymbol, int matchCount,int lastNode,ref int[] matchingWildCount,int[] paylineNumber){
        if (symbolToMatch != 0) {
			// when different symbol is found return
			if (nextSymbol == symbolToMatch || nextSymbol==0 ) {
                if (nextSymbol == 0)
                {
                    WildCountInPaylineArrColumn++;
                    numberOfWildCountInPayline[paylineNumber[0]] = WildCountInPaylineArrColumn;
                    numberOfWild++;
                }
				return false;
			}

			return true;
		}

		// unique symbol is found
		if (nextSymbol < SlotMachineBase.nSymbols) {
			symbolToMatch = nextSymbol;

			// if not only wilds as match
			int[,] ignoredSymbolCounts=new int[1,1];

			if (lastNode != -1) {
				OutputValues (SlotMachineBase.leftSuffixTree [lastNode].paylinesCovered.ToArray(), matchCount, 0,ref matchingWildCount,ref ignoredSymbolCounts);
			}

			return false;
		}
		return true;
	}

	/// <summary>
	/// Keeps the maximum per payline, written only under the first entry of paylineNumber; a stored
	/// 3 stays when a run of 2 arrives. symbolVal 0 goes to the wild counts.
	/// </summary>
	void OutputValues(int[] paylineNumber, int symbolCount, int symbolVal, ref int[] currentMatchingWildCount,ref int[,] currentMatchingSymbolCount)
	{
		if (symbolVal == 0)
		{
            if (currentMatchingWildCount[paylineNumber[0]] < symbolCount)
			{
                currentMatchingWildCount[paylineNumber[0]] = symbolCount;
			}

		} 
        else if (currentMatchingSymbolCount[paylineNumber[0],symbolVal] < symbolCount)
			currentMatchingSymbolCount[paylineNumber[0],symbolVal] = symbolCount;
	}
}
