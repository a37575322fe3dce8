/*
 * Builds reel layouts that a slot machine can show in place of a normal spin. Each layout is a new
 * int grid of rowCount by columnCount from Model.Machine.SlotMachineBase, indexed [row, column].
 * Each static getter switches on the MachineType and returns null for any machine it has no layout
 * for, so callers must check for null. Symbol ids come from literals or from
 * SlotMachineBase.bonusId and scatterId. Fillers come from UnityEngine.Random.Range(int, int),
 * whose upper bound is exclusive, so Range(6, 11) yields 6 to 10. No state is kept between calls.
 */
using UnityEngine;

/// <summary>
/// Has only static generators; the public constructor creates an instance that holds no data.
/// </summary>
public class CheatSystem
{
	public CheatSystem ()
	{
	}
	/// <summary>
	/// Only WildSafari gets a layout; every other machine gets null. The outer loop walks columns
	/// (i) and the inner loop walks rows (j). Column 1 is filled with 2 in every row. In columns 0,
	/// 2 and 4, one random row gets bonusId. Every other cell gets a filler from 6 to 10. Example
	/// on a 3 by 5 grid with r = 2 for column 4: cell [2, 4] is bonusId, and cells [0, 4] and [1,
	/// 4] get 6 to 10.
	/// </summary>
	public static int[,] GetBonusCheat(MachineType machine)
	{
		int[,] cheatArr = null;

		if(machine==MachineType.WildSafari)
		{
			cheatArr = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				// r is drawn once per column before the row loop, so each of columns 0, 2 and 4
				// gets exactly one bonusId cell.
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						cheatArr[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							// Columns are matched by literal index, so on a grid wider than five
							// columns, columns 5 and up only receive fillers, like column 3.
							if(i == 0 || i == 2 || i == 4 )
							{
								cheatArr[j,i] = Model.Machine.SlotMachineBase.bonusId;
								
							}
							else
							{
								cheatArr[j, i] = UnityEngine.Random.Range (6, 11);
							}
							
						}
						else
						{
							cheatArr[j, i] = UnityEngine.Random.Range (6, 11);
							// For other rows
						}
					}
				}
			}
		}
		return cheatArr;
	}

	// normal cheats
	public static int[,] GetCommonCheat(MachineType machine)
	{
		// Every case repeats the GetBonusCheat pattern: column 1 is all 2, one random row in each
		// of columns 0, 2 and 4 holds a special id, and fillers go everywhere else. The cases
		// differ in the special id and the filler range. JungleMadness uses scatterId with 6 to
		// 11, KillerCats scatterId with 4 to 9, Cleopatra bonusId with 4 to 9, Unicorn scatterId
		// with 6 to 10, Geisha bonusId with 5 to 9, and Pirate scatterId with 5 to 8.
		switch(machine)
		{
		case MachineType.JungleMadness:
			
			// Range(6, 12) makes 11 reachable, one value higher than the fillers of most other
			// cases.
			int[,] dataArr = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								dataArr[j,i] = Model.Machine.SlotMachineBase.scatterId;
								
							}
							else
							{
								dataArr[j, i] = UnityEngine.Random.Range (6, 12);
							}
							
						}
						else
						{
							dataArr[j, i] = UnityEngine.Random.Range (6, 12);
							// For other rows
						}
					}
				}
			}
			return dataArr;
			
		case MachineType.KillerCats:
			Debug.Log("cheat atlantis");
			int[,] cheatArr = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						cheatArr[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								cheatArr[j,i] = Model.Machine.SlotMachineBase.scatterId;
								
							}
							else
							{
								cheatArr[j, i] = UnityEngine.Random.Range (4, 10);
							}
							
						}
						else
						{
							cheatArr[j, i] = UnityEngine.Random.Range (4, 10);
							// For other rows
						}
					}
				}
			}
			return cheatArr;			
		case MachineType.Cleopatra:
			Debug.Log("cheat Cleopatra");
			int[,] dataArr2 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr2[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								// Cleopatra and Geisha are the only cases here besides WildSafari
								// that place bonusId rather than scatterId.
								dataArr2[j,i] = Model.Machine.SlotMachineBase.bonusId;
								
							}
							else
							{
								dataArr2[j, i] = UnityEngine.Random.Range (4, 10);
							}
							
						}
						else
						{
							dataArr2[j, i] = UnityEngine.Random.Range (4, 10);
							// For other rows
						}
					}
				}
			}
			return dataArr2;
			
			
		case MachineType.Unicorn:
			Debug.Log("cheat unicorn");
			int[,] dataArr3 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr3[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								dataArr3[j,i] = Model.Machine.SlotMachineBase.scatterId;
								
							}
							else
							{
								dataArr3[j, i] = UnityEngine.Random.Range (6, 11);
							}
							
						}
						else
						{
							dataArr3[j, i] = UnityEngine.Random.Range (6, 11);
							// For other rows
						}
					}
				}
			}
			return dataArr3;
			
		case MachineType.Geisha:
			Debug.Log("cheat geisha");
			int[,] dataArr4 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr4[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								dataArr4[j,i] = Model.Machine.SlotMachineBase.bonusId;
								
							}
							else
							{
								dataArr4[j, i] = UnityEngine.Random.Range (5, 10);
							}
							
						}
						else
						{
							dataArr4[j, i] = UnityEngine.Random.Range (5, 10);
							// For other rows
						}
					}
				}
			}
			return dataArr4;
		case MachineType.Pirate:
			Debug.Log("cheat pirate");
			int[,] dataArr5 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr5[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								dataArr5[j,i] = Model.Machine.SlotMachineBase.scatterId;
								
							}
							else
							{
								dataArr5[j, i] = UnityEngine.Random.Range (5, 9);
							}
							
						}
						else
						{
							dataArr5[j, i] = UnityEngine.Random.Range (5, 9);
							// For other rows
						}
					}
				}
			}
			return dataArr5;
		// Gladiator, Mayan and Vampire share scatterId with fillers from 6 to 10, and Gold uses
		// scatterId with fillers from 6 to 9.
		case MachineType.Gladiator:
			Debug.Log("cheat gladiator");
			int[,] dataArr6 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr6[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								dataArr6[j,i] = Model.Machine.SlotMachineBase.scatterId;
								
							}
							else
							{
								dataArr6[j, i] = UnityEngine.Random.Range (6, 11);
							}
							
						}
						else
						{
							dataArr6[j, i] = UnityEngine.Random.Range (6, 11);
							// For other rows
						}
					}
				}
			}
			return dataArr6;
			
			
		case MachineType.Mayan:
			Debug.Log("cheat mayan");
			int[,] dataArr7 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr7[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								dataArr7[j,i] = Model.Machine.SlotMachineBase.scatterId;
								
							}
							else
							{
								dataArr7[j, i] = UnityEngine.Random.Range (6, 11);
							}
							
						}
						else
						{
							dataArr7[j, i] = UnityEngine.Random.Range (6, 11);
							// For other rows
						}
					}
				}
			}
			return dataArr7;
		case MachineType.Gold:
			Debug.Log("cheat gold");
			int[,] dataArr8 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr8[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								dataArr8[j,i] = Model.Machine.SlotMachineBase.scatterId;
								
							}
							else
							{
								dataArr8[j, i] = UnityEngine.Random.Range (6, 10);
							}
							
						}
						else
						{
							dataArr8[j, i] = UnityEngine.Random.Range (6, 10);
							// For other rows
						}
					}
				}
			}
			return dataArr8;
		case MachineType.Vampire:
			Debug.Log("cheat vampire");
			int[,] dataArr9 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr9[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								dataArr9[j,i] = Model.Machine.SlotMachineBase.scatterId;
								
							}
							else
							{
								dataArr9[j, i] = UnityEngine.Random.Range (6, 11);
							}
							
						}
						else
						{
							dataArr9[j, i] = UnityEngine.Random.Range (6, 11);
							// For other rows
						}
					}
				}
			}
			return dataArr9;
		// This produces the same layout as GetBonusCheat for WildSafari: bonusId in columns 0, 2
		// and 4 and fillers from 6 to 10.
		case MachineType.WildSafari:
			Debug.Log("cheat WildSafari");
			int[,] dataArr10 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						dataArr10[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								dataArr10[j,i] = Model.Machine.SlotMachineBase.bonusId;
								
							}
							else
							{
								dataArr10[j, i] = UnityEngine.Random.Range (6, 11);
							}
							
						}
						else
						{
							dataArr10[j, i] = UnityEngine.Random.Range (6, 11);
							// For other rows
						}
					}
				}
			}
			return dataArr10;
			
		// Machines without a case, such as Fairy or Atlantis, get null.
		default:
			
			return null;
		}
	}
	
	/// <summary>
	/// Only Cleopatra gets a layout, and any other machine gets null. The layout matches the
	/// Cleopatra case of GetCommonCheat: column 1 is all 2, one random row of each of columns 0, 2
	/// and 4 holds bonusId, and fillers run from 4 to 9.
	/// </summary>
	public static int[,] GetFirstMachineBonusCheat(MachineType machine)
	{
		int[,] cheatArr = null;
		
		if(machine==MachineType.Cleopatra)
		{
			cheatArr = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int random = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						cheatArr[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == random)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								cheatArr[j,i] = Model.Machine.SlotMachineBase.bonusId;
								
							}
							else
							{
								cheatArr[j, i] = UnityEngine.Random.Range (4, 10);
							}
							
						}
						else
						{
							cheatArr[j, i] = UnityEngine.Random.Range (4, 10);
							// For other rows
						}
					}
				}
			}
			Debug.Log("cheat bonus");
		}
		
		return cheatArr;
	}
	
	public static int[,] GetUltimateCheat(MachineType machine)
	{
		// These cases loop rows on the outside (i) and columns on the inside (j). Each draws one
		// leftElement variant before the loops, so a single variant shapes the whole grid.
		switch(machine)
		{
		// leftElement10 picks the symbol for columns 0 to 2 in every row: 0 gives 2, 1 gives 3 and
		// 2 gives 4. Columns 3 and up get fillers from 6 to 10. Example: leftElement10 = 1 on a 3
		// by 5 grid yields nine cells of 3 in columns 0 to 2.
		case MachineType.WildSafari:
			int[,] dataArr10 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];		
			
			int leftElement10 = Random.Range(0, 3);			
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.rowCount; i++)
			{
				for (int j = 0; j < Model.Machine.SlotMachineBase.columnCount; j++)
				{			
					// left 3 elements
					if(j == 0 || j == 1 || j == 2)
					{									
						// full wild												
						if(leftElement10 == 0)
						{
							dataArr10[i, j] = 2;
						}					
						// healthexam elephant (healthpound)
						else if(leftElement10 == 1)
						{
							dataArr10[i, j] = 3;
						}	
						// small elephant
						else if(leftElement10 == 2)
						{
							dataArr10[i, j] = 4;
						}
					}
					else
					{				
						// other element
						dataArr10[i, j] = UnityEngine.Random.Range(6, 11);					
					}				
					
				}		
					
				
			}
			
			return dataArr10;
			
		// Only row 1 is shaped. With leftElement13 at 0 or 1, row 1 holds 2 in every column but
		// the last, and the last column gets 6 to 9. With 2, row 1 holds 2 across the whole row.
		// Every other row gets fillers from 6 to 9. Example with 5 columns and leftElement13 = 0:
		// cells [1, 0] to [1, 3] are 2, and [1, 4] is random.
		case MachineType.Cleopatra:
			int[,] dataArr13 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];		
			
			int leftElement13 = Random.Range(0, 3);			
			for (int i = 0; i < Model.Machine.SlotMachineBase.rowCount; i++)
			{
				for (int j = 0; j < Model.Machine.SlotMachineBase.columnCount; j++)
				{			
					// 2nd row wild
					if(i == 1)
					{									
						// all but last col
						if(leftElement13 == 0)
						{
							if(j < Model.Machine.SlotMachineBase.columnCount - 1)
							{
								// wild
								dataArr13[i, j] = 2;
							}
							else
							{
								dataArr13[i, j] = UnityEngine.Random.Range (6, 10);
							}
						}					
						// all but last col
						else if(leftElement13 == 1)
						{
							if(j < Model.Machine.SlotMachineBase.columnCount - 1)
							{
								// wild
								dataArr13[i, j] = 2;
							}
							else
							{
								dataArr13[i, j] = UnityEngine.Random.Range (6, 10);
							}
						}	
						// all cols
						else if(leftElement13 == 2)
						{
							dataArr13[i, j] = 2;
						}						
					}
					else
					{		
						dataArr13[i, j] = UnityEngine.Random.Range(6, 10);							
					}				
					
				}
				
			}
			
			return dataArr13;
			
			
		// Variant 0 puts 1 across the top row and 4 across the bottom row. Variants 1 and 2 both
		// take the else branch, putting 2 on top and 3 on the bottom. Middle rows get 1 to 9. The
		// top-row test comes first, so with a single row only the top-row symbol appears.
		case MachineType.Fairy:
			int[,] dataArr17 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];		
			
			int leftElement17 = Random.Range(0, 3);			
			for (int i = 0; i < Model.Machine.SlotMachineBase.rowCount; i++)
			{
				for (int j = 0; j < Model.Machine.SlotMachineBase.columnCount; j++)
				{
					if(leftElement17 == 0)
					{
						if(i == 0)
						{
							// wild
							dataArr17[i, j] = 1;
						}
						else if(i == Model.Machine.SlotMachineBase.rowCount - 1)
						{
							// aurora
							dataArr17[i, j] = 4;
						}
						else
						{
							dataArr17[i, j] = UnityEngine.Random.Range (1, 10);
						}
					}
					else
					{
						if(i == 0)
						{
							// fairy
							dataArr17[i, j] = 2;
						}
						else if(i == Model.Machine.SlotMachineBase.rowCount - 1)
						{
							// horse
							dataArr17[i, j] = 3;
						}
						else
						{
							dataArr17[i, j] = UnityEngine.Random.Range (1, 10);
						}
					}									
				}
				
			}
			
			return dataArr17;
			
		// There are three variants, each with a top row, a bottom row and middle fillers. Variant
		// 0 gives top 1, bottom 6 and middle 7 to 10. Variant 1 gives top 3, bottom 5 and middle 6
		// to 10. Variant 2 gives top 2, bottom 4 and middle 5 to 10.
		case MachineType.Vampire:
			int[,] dataArr18 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];		
			
			int leftElement18 = Random.Range(0, 3);			
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.rowCount; i++)
			{
				for (int j = 0; j < Model.Machine.SlotMachineBase.columnCount; j++)
				{
					if(leftElement18 == 0)
					{
						if(i == 0)
						{
							// wild
							dataArr18[i, j] = 1;
						}
						else if(i == Model.Machine.SlotMachineBase.rowCount - 1)
						{							
							dataArr18[i, j] = 6;
						}
						else
						{
							dataArr18[i, j] = UnityEngine.Random.Range (7, 11);
						}
					}	
					else if(leftElement18 == 1)
					{
						if(i == 0)
						{							
							dataArr18[i, j] = 3;
						}
						else if(i == Model.Machine.SlotMachineBase.rowCount - 1)
						{							
							dataArr18[i, j] = 5;
						}
						else
						{
							dataArr18[i, j] = UnityEngine.Random.Range (6, 11);
						}
					}	
					else if(leftElement18 == 2)
					{
						if(i == 0)
						{							
							dataArr18[i, j] = 2;
						}
						else if(i == Model.Machine.SlotMachineBase.rowCount - 1)
						{							
							dataArr18[i, j] = 4;
						}
						else
						{
							dataArr18[i, j] = UnityEngine.Random.Range (5, 11);
						}
					}						
				}
				
			}
			
			return dataArr18;
			
		case MachineType.Pirate:
			int[,] dataArr19 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];		
			
			// Range(0, 2) yields only 0 or 1, so this machine has two variants rather than three.
			int leftElement19 = Random.Range(0, 2);			
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.rowCount; i++)
			{
				for (int j = 0; j < Model.Machine.SlotMachineBase.columnCount; j++)
				{
					// In variant 0, columns 0 and 1 hold 1 in rows 0 and 1 and hold 4 in the
					// remaining rows. Column 3 holds 1 in row 1 and fillers from 5 to 8 elsewhere.
					// Columns 4 and up hold fillers from 5 to 8.
					if(leftElement19 == 0)
					{
						// col 1
						if(j == 0)
						{
							// row 1, 2
							if(i == 0 || i == 1)
							{
								//wild
								dataArr19[i, j] = 1;
							}
							else
							{
								//jackpot014
								dataArr19[i, j] = 4;
							}
						}	
						// col 2
						else if(j == 1)
						{
							// row 1, 2
							if(i == 0 || i == 1)
							{
								//wild
								dataArr19[i, j] = 1;
							}
							else
							{								
								dataArr19[i, j] = 4;
							}
						}	
						// col 3
						else if(j == 2)
						{
							// Column 2 is set to 0 in every row, in both variants.
							dataArr19[i, j] = 0;
						}
						// col 4
						else if(j == 3)
						{
							// row 2
							if(i == 1)
							{
								//wild
								dataArr19[i, j] = 1;
							}
							else
							{
								dataArr19[i, j] = UnityEngine.Random.Range (5, 9);
							}
						}
						else
						{
							dataArr19[i, j] = UnityEngine.Random.Range (5, 9);
						}
					}	
					else if(leftElement19 == 1)
					{
						// col 1
						if(j == 0)
						{
							// row 1, 2
							if(i == 0 || i == 1)
							{
								dataArr19[i, j] = 2;
							}
							else
							{
								dataArr19[i, j] = 3;
							}
						}	
						// col 2
						else if(j == 1)
						{
							// row 2
							if(i == 1)
							{
								dataArr19[i, j] = 3;
							}
							else
							{								
								dataArr19[i, j] = 2;
							}
						}	
						// col 3
						else if(j == 2)
						{
							dataArr19[i, j] = 0;
						}
						// col 4
						else if(j == 3)
						{
							// row 2
							if(i == 1)
							{
								dataArr19[i, j] = 3;
							}
							else
							{
								dataArr19[i, j] = UnityEngine.Random.Range (4, 9);
							}
						}
						else
						{
							dataArr19[i, j] = UnityEngine.Random.Range (4, 9);
						}
					}						
				}
				
			}
			
			return dataArr19;
			
		default:
			
			return null;
		}
	}

	/// <summary>
	/// Cleopatra and Atlantis share one fixed layout. Every other machine gets null.
	/// </summary>
	public static int[,] GetFirstMachineUltimateCheat(MachineType machine)
	{
		switch(machine)
		{
		case MachineType.Cleopatra:
		case MachineType.Atlantis:
			
			int[,] dataArr15 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];		
			
			// Range(0, 1) always returns 0, so leftElement15 is always 0 and columns 0 and 1 always become
			// 2.
			int leftElement15 = Random.Range(0, 1);
			
			Debug.Log("j...."+leftElement15);
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.rowCount; i++)
			{
				for (int j = 0; j < Model.Machine.SlotMachineBase.columnCount; j++)
				{
					if(j == 0 || j == 1)
					{
						if(leftElement15 == 0)
						{
							dataArr15[i, j] = 2;			
						}
						
					}
					else if(j == 2)
					{						
						// Rows 0 to 2 of column 2 are indexed directly on every pass of i, so the
						// grid needs at least three rows. Row 1 of that column ends as 0, and rows
						// 0 and 2 keep the values from the last pass, from 4 to 8.
						dataArr15[0, j] = UnityEngine.Random.Range (4, 9);
						dataArr15[1, j] = 0;
						dataArr15[2, j] = UnityEngine.Random.Range (4, 9);
					}
					else
					{						
						// Columns 3 and up get fillers from 4 to 8 in every row.
						dataArr15[i, j] = UnityEngine.Random.Range (4, 9);
					}
				}
				
			}
			return dataArr15;
			
		default:
			
			return null;
		}
	}
	
	
	/// <summary>
	/// Only Fairy gets a layout, and other machines get null. It repeats the GetBonusCheat pattern
	/// with scatterId in one random row of each of columns 0, 2 and 4, column 1 all 2, and fillers
	/// from 6 to 9.
	/// </summary>
	public static int[,] GetFreeSpinCheat(MachineType machine)
	{
		int[,] cheatArr = null;
		
		if(machine==MachineType.Fairy)
		{
			Debug.Log("GetFreeSpinCheat Fairy");
			cheatArr = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];	
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.columnCount; i++)
			{                
				
				int r = Random.Range(0, Model.Machine.SlotMachineBase.rowCount);
				for (int j = 0; j < Model.Machine.SlotMachineBase.rowCount; j++)
				{
					// For column 2
					if(i == 1)
					{
						cheatArr[j, i] = 2;
						
					}
					else
					{
						// For random row in all column 
						if(j == r)
						{
							if(i == 0 || i == 2 || i == 4 )
							{
								cheatArr[j,i] = Model.Machine.SlotMachineBase.scatterId;
								
							}
							else
							{
								cheatArr[j, i] = UnityEngine.Random.Range (6, 10);
							}
							
						}
						else
						{
							cheatArr[j, i] = UnityEngine.Random.Range (6, 10);
							// For other rows
						}
					}
				}
			}
		}
		
		
		return cheatArr;
	}
	
	
	
	
	/// <summary>
	/// Only WildSafari gets a layout, and other machines get null.
	/// </summary>
	public static int[,] GetNormalWinCheat(MachineType machine)
	{
		switch(machine)
		{
		case MachineType.WildSafari:
			int[,] dataArr10 = new int[Model.Machine.SlotMachineBase.rowCount, Model.Machine.SlotMachineBase.columnCount];		
			
			int leftElement10 = Random.Range(0, 3);			
						
			
			for (int i = 0; i < Model.Machine.SlotMachineBase.rowCount; i++)
			{
				for (int j = 0; j < Model.Machine.SlotMachineBase.columnCount; j++)
				{			
					// 2nd row 
					if(i == 1)
					{									
						// col 1, 2
						if(j == 0 || j == 1)
						{
							// full wild				
							dataArr10[i, j] = 0;
						}					
						// other elements
						else 
						{	
							dataArr10[i, j] = UnityEngine.Random.Range(6, 11);
						}
					}
					// other elements
					else
					{	
						dataArr10[i, j] = UnityEngine.Random.Range(6, 11);
					}	
					
				}		
				
				
			}
			
			return dataArr10;
		default:
			
			return null;
		}
	}
}
