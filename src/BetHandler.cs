/*
 * Keeps the slot bet in step with the player's level and the current machine through one shared
 * index, EconomyManager.betIndex, into a per-line bet table. JungleMadness and Buffalo use
 * AllPaylinesBetPerLine with 1000 lines, Mayan uses MayanBetPerLine with 250 lines, and other
 * machines use BetPerLine with SlotMachineBase.paylineCount lines; each table pairs with a
 * per-level cap table. OnBetIncreased and OnBetDecreased step the index by one,
 * SetBetCurrentMachine picks it from the level cap, and all three refresh the bet fields and raise
 * EventManager.TotalBet.
 */
using UnityEngine;
using System;
using Game.SlotGame.Server;
using Model.Machine;

public static class BetHandler
{

	/// <summary>
	/// Set equal to betPerLineView at the end of every branch of the three bet methods, so it holds
	/// the per-line entry times the line count.
	/// </summary>
	public static long totalBet;

	/// <summary>
	/// Bet total used for experience; the two step methods cap it at the level's maximum per-line
	/// bet times the line count, while SetBetCurrentMachine sets it uncapped.
	/// </summary>
	public static long xp_increase;
	/// <summary>
	/// Fixed line counts for Mayan and for JungleMadness/Buffalo; other machines take
	/// SlotMachineBase.paylineCount.
	/// </summary>
	private static int paylineCount_Mayan = 250;
	private static int paylineCount_JungleMadness = 1000;
	/// <summary>
	/// Displayed total: the table entry at betIndex times the machine's line count, before any
	/// Mayan division.
	/// </summary>
	public static long betPerLineView;
	/// <summary>
	/// Stored in EconomyManager.saveData rather than in a field, so each write here changes the
	/// saved data.
	/// </summary>
	public static long betPerLine
	{
		get { return EconomyManager.saveData.betPerLine; }
		set { EconomyManager.saveData.betPerLine = value; }
	}

	/// <summary>
	/// The loop reads the same table element on every pass, so it runs twice: the first pass lowers
	/// minDiff from float.MaxValue to that value, the second finds it not smaller and stops, and
	/// defBet is returned as set at its declaration.
	/// </summary>
	public static long GetDefaultBet(MachineType machine)
	{
		float minDiff = float.MaxValue;
		long defBet = -1;
		bool runLoop = true;
		int index = 0;
		while (runLoop)
		{
			// currentLevel is read as 1-based here and in every cap table: level 1 reads element
			// 0, and a level of 0 would index -1 and throw.
			float levelDefaultBet = Mathf.Abs(EconomyManager.data.defaultBet[EconomyManager.currentLevel - 1]);
			if (levelDefaultBet < minDiff)
			{
				minDiff = levelDefaultBet;
				index++;
			}
			else
			{
				runLoop = false;
			}
		}
		return defBet;
	}

	/// <summary>
	/// Moves the shared index up one step within the machine's table and refreshes every bet value
	/// from the new entry. At the last entry the clamp keeps the index where it is, so further
	/// calls repeat the same values.
	/// </summary>
	public static void OnBetIncreased(MachineType machine)
	{
		int tempIndex = EconomyManager.betIndex;

		tempIndex++;
		
		if (machine == MachineType.JungleMadness || machine == MachineType.Buffalo)        //...............FOR JUNGLE MADNESS....///
		{   
			tempIndex = Mathf.Clamp(tempIndex, 0, EconomyManager.data.AllPaylinesBetPerLine.Length - 1);
			// With a positive line count both sides scale equally, so this compares the table
			// entry against the level's per-line cap.
			if ((EconomyManager.data.AllPaylinesBetPerLine[tempIndex] * paylineCount_JungleMadness) <= (EconomyManager.data.AllPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1]* paylineCount_JungleMadness))
			{
				
				EconomyManager.betIndex = tempIndex;
				xp_increase = EconomyManager.data.AllPaylinesBetPerLine[tempIndex] * paylineCount_JungleMadness;
				Debug.Log("1st" + xp_increase);
			}
			else
			{
				// Above the cap the index still moves to the new entry; only xp_increase is
				// limited, to the cap times 1000.
				EconomyManager.betIndex = tempIndex;
				xp_increase = EconomyManager.data.AllPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1] * paylineCount_JungleMadness;
				Debug.Log("2nd" + xp_increase);
			}
			// betPerLine takes the uncapped entry, so it can exceed the level cap even when
			// xp_increase does not.
			betPerLine = EconomyManager.data.AllPaylinesBetPerLine[tempIndex];
			betPerLineView = EconomyManager.data.AllPaylinesBetPerLine[tempIndex] * paylineCount_JungleMadness;
			totalBet = betPerLineView;
			Debug.Log("betperline" + Convert.ToDouble(betPerLine));
		}
		else if (machine == MachineType.Mayan) {                            //////....FOR MAYAN........///
			tempIndex = Mathf.Clamp(tempIndex, 0, EconomyManager.data.MayanBetPerLine.Length - 1);
			if ((EconomyManager.data.MayanBetPerLine[tempIndex] * paylineCount_Mayan) <= (EconomyManager.data.MayanPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1] * paylineCount_Mayan))
			{
				EconomyManager.betIndex = tempIndex;
				xp_increase = EconomyManager.data.MayanBetPerLine[tempIndex] * paylineCount_Mayan;
				Debug.Log("1st" + xp_increase);

			}
			else
			{   
				EconomyManager.betIndex = tempIndex;
				xp_increase = EconomyManager.data.MayanPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1] * paylineCount_Mayan;
				Debug.Log("2nd" + xp_increase);
			}

			// Integer division of a long: an entry of 40 gives 40 * 250 = 10000, then 10000 / 1000
			// = 10; any entry below 4 gives 0.
			betPerLine = EconomyManager.data.MayanBetPerLine[tempIndex] * paylineCount_Mayan / 1000;
			betPerLineView = EconomyManager.data.MayanBetPerLine[tempIndex] * paylineCount_Mayan;
			totalBet = betPerLineView;
			Debug.Log("betperline" + Convert.ToDouble(betPerLine) + "betPerLineView.." + betPerLineView);

		}

		else            ///......FOR 50 LINES....///
		{
			tempIndex = Mathf.Clamp(tempIndex, 0, EconomyManager.data.BetPerLine.Length - 1);
			if ((EconomyManager.data.BetPerLine[tempIndex] * SlotMachineBase.paylineCount) <= (EconomyManager.data.maxBetPerLine[EconomyManager.currentLevel - 1] * SlotMachineBase.paylineCount))
			{
				EconomyManager.betIndex = tempIndex;
				xp_increase = EconomyManager.data.BetPerLine[tempIndex] * SlotMachineBase.paylineCount;
				Debug.Log("1st" + xp_increase);
			}
			else
			{
				EconomyManager.betIndex = tempIndex;
				xp_increase = EconomyManager.data.maxBetPerLine[EconomyManager.currentLevel - 1] * SlotMachineBase.paylineCount;
				Debug.Log("2nd" + xp_increase);
			}
			betPerLine = EconomyManager.data.BetPerLine[tempIndex];
			betPerLineView = EconomyManager.data.BetPerLine[tempIndex] * SlotMachineBase.paylineCount;
			totalBet = betPerLineView;
			Debug.Log("betperline" + Convert.ToDouble(betPerLine));

		}
		// Listeners receive the per-line bet, not totalBet.
		EventManager.TotalBet(betPerLine);
	}
	/// <summary>
	/// Mirrors OnBetIncreased one step down; at index 0 the clamp holds the index at 0. The index
	/// is written once after the cap check instead of inside each branch, and no debug logging
	/// runs.
	/// </summary>
	public static void OnBetDecreased(MachineType machine)
	{

		int tempIndex = EconomyManager.betIndex;
		tempIndex--;
		if (machine == MachineType.JungleMadness || machine == MachineType.Buffalo)      ////....FOR Jungle Madness......//
		{
			tempIndex = Mathf.Clamp(tempIndex, 0, EconomyManager.data.AllPaylinesBetPerLine.Length - 1);
			if ((EconomyManager.data.AllPaylinesBetPerLine[tempIndex] * paylineCount_JungleMadness) <= (EconomyManager.data.AllPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1]* paylineCount_JungleMadness))
			{
				xp_increase = EconomyManager.data.AllPaylinesBetPerLine[tempIndex] * paylineCount_JungleMadness;
			}
			else
			{
				xp_increase = EconomyManager.data.AllPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1] * paylineCount_JungleMadness;
			}
			EconomyManager.betIndex = tempIndex;
			betPerLine = EconomyManager.data.AllPaylinesBetPerLine[tempIndex];
			betPerLineView = EconomyManager.data.AllPaylinesBetPerLine[tempIndex] * paylineCount_JungleMadness;
			totalBet = betPerLineView;

		}
		else if (machine == MachineType.Mayan) {      ///....Mayan.....///
			 tempIndex = Mathf.Clamp(tempIndex, 0, EconomyManager.data.MayanBetPerLine.Length - 1);
			if ((EconomyManager.data.MayanBetPerLine[tempIndex] * paylineCount_Mayan) <= (EconomyManager.data.MayanPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1] * paylineCount_Mayan))
			{
				xp_increase = EconomyManager.data.MayanBetPerLine[tempIndex] * paylineCount_Mayan;
			}
			else
			{
				xp_increase = EconomyManager.data.MayanPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1] * paylineCount_Mayan;
			}
			EconomyManager.betIndex = tempIndex;
			// Same integer division as the increase path, so Mayan betPerLine is the entry times
			// 250 divided by 1000, truncated.
			betPerLine = EconomyManager.data.MayanBetPerLine[tempIndex] * paylineCount_Mayan / 1000;
			betPerLineView = EconomyManager.data.MayanBetPerLine[tempIndex] * paylineCount_Mayan;
			totalBet = betPerLineView;							

		}
		else    ///FOR 50 LINES...///
		{
			tempIndex = Mathf.Clamp(tempIndex, 0, EconomyManager.data.BetPerLine.Length - 1);
			if ((EconomyManager.data.BetPerLine[tempIndex] * SlotMachineBase.paylineCount) <= (EconomyManager.data.maxBetPerLine[EconomyManager.currentLevel - 1] * SlotMachineBase.paylineCount))
			{
				xp_increase = EconomyManager.data.BetPerLine[tempIndex] * SlotMachineBase.paylineCount;
			}
			else
			{
				xp_increase = EconomyManager.data.maxBetPerLine[EconomyManager.currentLevel - 1] * SlotMachineBase.paylineCount;
			}
			EconomyManager.betIndex = tempIndex;
			betPerLine = EconomyManager.data.BetPerLine[tempIndex];
			betPerLineView = EconomyManager.data.BetPerLine[tempIndex] * SlotMachineBase.paylineCount;
			totalBet = betPerLineView;
		}
		EventManager.TotalBet(betPerLine);

	}

	/// <summary>
	/// Each branch picks the highest index whose per-line bet is at
	/// least the level cap, scanning down from the top. If no entry reaches the cap, betIndex keeps
	/// its clamped prior value.
	/// </summary>
	public static void SetBetCurrentMachine(MachineType machine, bool defaultBet)
	{

		if (machine == MachineType.JungleMadness || machine == MachineType.Buffalo)     /////...FOR JUNGLE MADNESS...///
		{   
			// Clamping first keeps the index inside this table when the scan below makes no
			// change, for example after a switch from a machine with a longer table.
			EconomyManager.betIndex = Mathf.Clamp(EconomyManager.betIndex, 0, EconomyManager.data.AllPaylinesBetPerLine.Length - 1);
			int tempIndex = EconomyManager.betIndex;
			tempIndex = EconomyManager.data.AllPaylinesBetPerLine.Length - 1;
			// Starts at the top entry and moves down while the entry is at least the level cap,
			// writing each index it passes, so it stops at the lowest index of the top run of
			// entries at or above the cap. With entries 1, 2, 5, 10 and a cap of 5 it writes 3,
			// then 2, stops at 1, and leaves betIndex at 2. If the top entry is below the cap, the
			// loop body never runs.
			while ((EconomyManager.data.AllPaylinesBetPerLine[tempIndex] * paylineCount_JungleMadness) >= (EconomyManager.data.AllPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1]* paylineCount_JungleMadness))
			{  ///set bet
				EconomyManager.betIndex = tempIndex;
				Debug.Log("EconomyManager.data.BetPerLine [tempIndex]" + EconomyManager.data.AllPaylinesBetPerLine[tempIndex] + "..tempIndex" + tempIndex + "..paylineCount" + SlotMachineBase.paylineCount);
				tempIndex--;
				// Reached only when every entry meets the cap; without it the next test would read
				// index -1.
				if (tempIndex < 0)
				{
					tempIndex = 0;
					EconomyManager.betIndex = tempIndex;
					break;
				}
			}
			totalBet = 0;
			// Either value placed in totalBet here is replaced at the end of the branch by
			// betPerLineView.
			if (defaultBet)
			{
				totalBet = GetDefaultBet(machine);
			}
			else
			{
				totalBet = EconomyManager.data.AllPaylinesBetPerLine[EconomyManager.betIndex] * paylineCount_JungleMadness;
			}

			// Unlike the step methods, xp_increase is not capped here.
			xp_increase = EconomyManager.data.AllPaylinesBetPerLine[EconomyManager.betIndex] * paylineCount_JungleMadness;

			betPerLine = EconomyManager.data.AllPaylinesBetPerLine[EconomyManager.betIndex];
			betPerLineView = EconomyManager.data.AllPaylinesBetPerLine[EconomyManager.betIndex] * paylineCount_JungleMadness;

			totalBet = betPerLineView;

		}
		else if (machine == MachineType.Mayan) {     ////....FOR MAYAN....///
			EconomyManager.betIndex = Mathf.Clamp(EconomyManager.betIndex, 0, EconomyManager.data.MayanBetPerLine.Length - 1);
			int tempIndex = EconomyManager.betIndex;
			tempIndex = EconomyManager.data.MayanBetPerLine.Length - 1;
			while ((EconomyManager.data.MayanBetPerLine[tempIndex] * paylineCount_Mayan) >= (EconomyManager.data.MayanPaylinesMaxBetPerLine[EconomyManager.currentLevel - 1] * paylineCount_Mayan))
			{  ///set bet
				EconomyManager.betIndex = tempIndex;
				Debug.Log("EconomyManager.data.BetPerLine [tempIndex]" + EconomyManager.data.MayanBetPerLine[tempIndex] + "..tempIndex" + tempIndex + "..paylineCount" + SlotMachineBase.paylineCount);
				tempIndex--;
				if (tempIndex < 0)
				{
					tempIndex = 0;
					EconomyManager.betIndex = tempIndex;
					break;
				}
			}
			totalBet = 0;
			if (defaultBet)
			{
				totalBet = GetDefaultBet(machine);
			}
			else
			{
				totalBet = EconomyManager.data.MayanBetPerLine[EconomyManager.betIndex] * paylineCount_Mayan;
			}

			xp_increase = EconomyManager.data.MayanBetPerLine[EconomyManager.betIndex] * paylineCount_Mayan;


			// Same truncating division as in the step methods.
			betPerLine = EconomyManager.data.MayanBetPerLine[EconomyManager.betIndex] * paylineCount_Mayan / 1000;
			betPerLineView = EconomyManager.data.MayanBetPerLine[EconomyManager.betIndex] * paylineCount_Mayan;
			totalBet = betPerLineView;

		}

		else   ////....FOR 50 LINES...///
		{
			EconomyManager.betIndex = Mathf.Clamp(EconomyManager.betIndex, 0, EconomyManager.data.BetPerLine.Length - 1);
			int tempIndex = EconomyManager.betIndex;
			tempIndex = EconomyManager.data.BetPerLine.Length - 1;
			// Same downward scan, using the machine's own line count and without logging.
			while ((EconomyManager.data.BetPerLine[tempIndex] * SlotMachineBase.paylineCount) >= (EconomyManager.data.maxBetPerLine[EconomyManager.currentLevel - 1] * SlotMachineBase.paylineCount))
			{  ///set bet
				EconomyManager.betIndex = tempIndex;
				tempIndex--;
				if (tempIndex < 0)
				{
					tempIndex = 0;
					EconomyManager.betIndex = tempIndex;
					break;
				}
			}
			totalBet = 0;
			if (defaultBet)
			{
				totalBet = GetDefaultBet(machine);
			}
			else
			{
				totalBet = EconomyManager.data.BetPerLine[EconomyManager.betIndex] * SlotMachineBase.paylineCount;
			}

			xp_increase = EconomyManager.data.BetPerLine[EconomyManager.betIndex] * SlotMachineBase.paylineCount;


			betPerLine = EconomyManager.data.BetPerLine[EconomyManager.betIndex];
			betPerLineView = EconomyManager.data.BetPerLine[EconomyManager.betIndex] * SlotMachineBase.paylineCount;
			totalBet = betPerLineView;

		}
		// Raised once after whichever branch ran, with the per-line value.
		EventManager.TotalBet(betPerLine);

	}
}
