/*
 * Builds the per-column reel strips in SlotMachineBase.reelConfiguration and provides helpers to
 * edit them. Each constructor first creates one random generator per column, then allocates each
 * column's array from the symbol counts; the split constructor adds room for split entries.
 * ReelConfigurationInitialSetup fills a strip, either in symbol order or from a 2D table.
 * RemoveAdjacentScatter pulls out scatter and bonus symbols and reinserts them rowCount apart. The
 * list-based helpers share one scratch list, so one must finish before another starts, and the
 * shift helpers rotate arrays by one place.
 */
using System;
using System.Collections.Generic;

namespace Model.Machine
{
	/***
	 * Sets up normal reels (not scatter or wild) without split symbol
	 * 
	 * 
	 ***/
	public class ReelConfiguratorBase : SlotMachineBase
	{
		/// <summary>
		/// Each column's seed generator is seeded with the column index. It therefore gives the
		/// same sequence every run, and its next value is added to the clock ticks so that columns
		/// created in the same tick differ.
		/// </summary>
		protected List<System.Random> seeds = new List<System.Random>();
		protected List<System.Random> randoms = new List<System.Random>();
		/// <summary>
		/// Scratch buffer shared by RemoveAdjacentScatter, RemoveScatterSymbols, Remove and Insert;
		/// every call clears it first.
		/// </summary>
		private BetterList<int> modifierList = new BetterList<int>();

		protected ReelConfiguratorBase() {
			RandomGeneratorInitialize(); // generating the seed randoms
			
			// The outer array must exist before ArrayInitialize stores each column's strip into
			// it.
			SlotMachineBase.reelConfiguration = new int[SlotMachineBase.columnCount][];
			
			
			for (int columnIndex = 0; columnIndex < SlotMachineBase.columnCount; columnIndex++) {
				
				ArrayInitialize(extraLength: 0, ColumnNumber: columnIndex); // assigning reel array
			}
		}
		
		protected ReelConfiguratorBase(int[,] splitDoubleFrequency, int[,] splitTripleFrequency) {
			RandomGeneratorInitialize();
			
			SlotMachineBase.reelConfiguration = new int[SlotMachineBase.columnCount][];
			
			// The extra length for a column is the sum of that column over every row of both
			// frequency tables; for example, double entries {1,0} and triple entries {2} give 3
			// extra slots.
			for (int columnIndex = 0; columnIndex < SlotMachineBase.columnCount; columnIndex++) {
				int extraLength = 0;
				for (int i = 0; i < splitDoubleFrequency.GetLength(0); i++) {
					extraLength += splitDoubleFrequency[i, columnIndex];
				}
				
				for (int i = 0; i < splitTripleFrequency.GetLength(0); i++) {
					extraLength += splitTripleFrequency[i, columnIndex];
				}
				
				
				ArrayInitialize(extraLength: extraLength, ColumnNumber: columnIndex);
			}
		}

		/***
		 * Creates random generators for all columns
		 * 
		 * 
		 ***/
		private void RandomGeneratorInitialize() {
			for (int columnIndex = 0; columnIndex < SlotMachineBase.columnCount; columnIndex++) {
				seeds.Add(new System.Random(columnIndex));
				randoms.Add(new System.Random((int)DateTime.Now.Ticks + seeds [columnIndex].Next()));
			}
		}

		/// <summary>
		/// The strip length is the regular symbol counts for the column plus every special symbol
		/// count plus extraLength. For example, counts 4, 3 and 2 with one special type of count 1
		/// give 10.
		/// </summary>
		protected void ArrayInitialize(int extraLength, int ColumnNumber) {
			int columnReelCount = 0;
			
			for (int i = 0; i < SlotMachineBase.nSymbols; i++) {
				columnReelCount += SlotMachineBase.symbolCountForReel[i, ColumnNumber];
			}

			for (int i = 0; i < SlotMachineBase.specialSymbolCount.GetLength(0); i++) {
				columnReelCount += SlotMachineBase.specialSymbolCount[i, ColumnNumber];
			}
			SlotMachineBase.reelConfiguration[ColumnNumber] = new int[columnReelCount + extraLength];
		}
		
		


		/***
		 * Passes symbol indices into arrays per column, followed by the special symbols of each column
		 * 
		 * @param startIndex: the index to start setting symbol indices in the array
		 ***/
		protected void ReelConfigurationInitialSetup(ref int[] reel, int ColumnNumber, int startIndex = 0) {
			// Writes from startIndex: each regular symbol index repeated by its count, then
			// special type i as scatterId + i. Counts 2 and 1 plus one scatter give
			// [0,0,1,scatterId]; reel must hold startIndex plus all counts.
			int k = startIndex;

			for (int symbolIndex = 0; symbolIndex < SlotMachineBase.nSymbols; symbolIndex++) // looping through the symbol count
			{
				
				for (int repeateCount = 0; repeateCount < SlotMachineBase.symbolCountForReel[symbolIndex, ColumnNumber]; repeateCount++) {
					
					reel [k] = symbolIndex;
					k++;
				}
			}
			for (int i = 0; i < SlotMachineBase.specialSymbolCount.GetLength(0); i++) {
				for (int j = 0; j < SlotMachineBase.specialSymbolCount[i, ColumnNumber]; j++) {
					reel [k] = SlotMachineBase.scatterId + i;
					k++;
				}
			}
		}
		
		protected void ReelConfigurationInitialSetup(ref int[] reel ,int ColumnNumber, int[,] reelConfigSymbolArr) {

			// Copies the rows of this column from the table for the strip's current length, so the
			// table needs at least that many rows.
			for (int reelSymbolCount = 0; reelSymbolCount < SlotMachineBase.reelConfiguration[ColumnNumber].Length; reelSymbolCount++) {
				reel [reelSymbolCount] = reelConfigSymbolArr [reelSymbolCount,ColumnNumber];
			}
		}

		/***
		 * @param startIndex: the top row
		 * @param reelNumber: the column for which to insert scatters/bonus symbols
		 ***/
		protected void RemoveAdjacentScatter(ref int[] reel, int startIndex, int reelNumber) {
			// Every scatter, bonus and bonus2 value is taken out of a copy. Special type 0 is then
			// reinserted as scatterId, type 1 as bonusId and type 2 as bonus2Id, each as many
			// times as its count for reelNumber. Other types insert nothing but still move the
			// cursor.
			int firstStartIndex = startIndex;
			
			modifierList.Clear();
			for (int i = 0; i < reel.Length; i++) {
				modifierList.Add(reel [i]);
			}
			modifierList.RemoveAll(new Predicate<int>(ContainsScatter));			
			modifierList.RemoveAll(new Predicate<int>(ContainsBonus));
			modifierList.RemoveAll(new Predicate<int>(ContainsBonus2));

			for (int i = 0; i < SlotMachineBase.specialSymbolCount.GetLength(0); i++) {
				for (int j = 0; j < SlotMachineBase.specialSymbolCount[i, reelNumber]; j++) {
					// Once the cursor reaches or passes the last index it wraps back to the first
					// start. Inserting past the list length would throw.
					if (startIndex >= reel.Length - 1) {
						startIndex = firstStartIndex;
					}
					if (i == 0) {
						modifierList.Insert(startIndex, SlotMachineBase.scatterId);
					} else if (i == 1) {
						modifierList.Insert(startIndex, SlotMachineBase.bonusId);
					} else if (i == 2) {
						modifierList.Insert(startIndex, SlotMachineBase.bonusId2);
					}
					// Spaces consecutive special symbols one rowCount apart; with start 1 and
					// rowCount 3, two scatters go to list positions 1 and 4.
					startIndex += SlotMachineBase.rowCount;
				}
			}
			// The strip is rebuilt from the list, so its length becomes the list's count.
			Array.Resize(ref reel,modifierList.Count);
			for (int i = 0; i < modifierList.Count; i++) {
				reel[i] = modifierList[i];
			}
		}
		
		/// <summary>
		/// Removes every scatterId value, and the strip shrinks by that many entries.
		/// </summary>
		public void RemoveScatterSymbols(ref int[] reel , int startIndex , int reelNumber)
		{
			
			modifierList.Clear();
			for (int i = 0; i < reel.Length; i++) {
				modifierList.Add(reel [i]);
			}
			modifierList.RemoveAll(new Predicate<int>(ContainsScatter));
			
			
			Array.Resize(ref reel,modifierList.Count);
			for (int i = 0; i < modifierList.Count; i++) {
				reel[i] = modifierList[i];
			}
		}
		

		/// <summary>
		/// Rebuilds array from the list after modifierList.Remove(item), so the length follows the
		/// list's count.
		/// </summary>
		protected void Remove(ref int[] array, int item) {
			modifierList.Clear();
			for (int i = 0; i < array.Length; i++) {
				modifierList.Add(array [i]);
			}
			modifierList.Remove(item);
			Array.Resize(ref array,modifierList.Count);
			for (int i = 0; i < modifierList.Count; i++) {
				array[i] = modifierList[i];
			}
		}

		/// <summary>
		/// Inserts item at index, moving later elements up, so the array grows by one.
		/// </summary>
		protected void Insert(ref int[] array, int index, int item) {
			modifierList.Clear();
			for (int i = 0; i < array.Length; i++) {
				modifierList.Add(array [i]);
			}
			modifierList.Insert(index, item);
			Array.Resize(ref array,modifierList.Count);
			for (int i = 0; i < modifierList.Count; i++) {
				array[i] = modifierList[i];
			}
		}

		protected bool ContainsScatter(int x) {
			return x == SlotMachineBase.scatterId;
		}

		protected bool ContainsBonus(int x) {
			return x == SlotMachineBase.bonusId;
		}

		protected bool ContainsBonus2(int x) {
			return x == SlotMachineBase.bonusId2;
		}

		/// <summary>
		/// Rotates one place to the right, so [1,2,3] becomes [3,1,2]; an empty array throws.
		/// Elements change in place, so this overload and the ref overload act alike.
		/// </summary>
		protected void ShiftRight(int[] array) {
			int wrapped = array[array.Length - 1];
			for (int i = array.Length - 1; i >= 1; i--) {
				array[i] = array[i - 1];
			}
			array[0] = wrapped;
		}

		protected void ShiftRight(ref int[] array) {
			int wrapped = array[array.Length - 1];
			for (int i = array.Length - 1; i >= 1; i--) {
				array[i] = array[i - 1];
			}
			array[0] = wrapped;
		}

		protected void ShiftRight(ref List<int> array) {
			int wrapped = array[array.Count - 1];
			for (int i = array.Count - 1; i >= 1; i--) {
				array[i] = array[i - 1];
			}
			array[0] = wrapped;
		}

		/// <summary>
		/// Rotates one place to the left, so [1,2,3] becomes [2,3,1].
		/// </summary>
		protected void ShiftLeft(ref List<int> array) {
			int wrapped = array[0];
			for (int i = 0; i < array.Count - 1; i++) {
				array[i] = array[i + 1];
			}
			array[array.Count - 1] = wrapped;
		}

		protected void ShiftLeft(int[] array) {
			int wrapped = array[0];
			for (int i = 0; i < array.Length - 1; i++) {
				array[i] = array[i + 1];
			}
			array[array.Length - 1] = wrapped;
		}

		protected void ShiftLeft(ref int[] array) {
			int wrapped = array[0];
			for (int i = 0; i < array.Length - 1; i++) {
				array[i] = array[i + 1];
			}
			array[array.Length - 1] = wrapped;
		}
	}
}
