/*
 * Steps SlotMachineBase.Multiplier after a spin: up one on a win, capped at the last
 * multiplierRewarded entry, down one otherwise, floored at the first entry; nothing changes when
 * that array is empty.
 */
using UnityEngine;
using System;
using Model.Machine;

public class GladiatorMultiplierCalculator : IExtraSymbolCalculator {

    public GladiatorMultiplierCalculator ()
    {

    }

    public void Calculate (ref int[] matchedSymbols, System.Random generator)
    {
        int arrayLength = SlotMachineBase.currentMathData.specialMathData.multiplierRewarded.Length;
        if (arrayLength > 0) {
            if (SlotMachineBase.winnedCoins > 0) {
                SlotMachineBase.Multiplier++;
                // E.g. with entries 1 to 5, a win at 5 stays at 5 and a loss at 1 stays at 1.
                if (SlotMachineBase.Multiplier > SlotMachineBase.currentMathData.specialMathData.multiplierRewarded [arrayLength - 1]) {
                    SlotMachineBase.Multiplier = (int)SlotMachineBase.currentMathData.specialMathData.multiplierRewarded [arrayLength - 1];
                }

            }
            
            else {
                SlotMachineBase.Multiplier--;
                if (SlotMachineBase.Multiplier < SlotMachineBase.currentMathData.specialMathData.multiplierRewarded [0]) {
                    SlotMachineBase.Multiplier = (int)SlotMachineBase.currentMathData.specialMathData.multiplierRewarded [0];
                }
            }
        }
			}
}
