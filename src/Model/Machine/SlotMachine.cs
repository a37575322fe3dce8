/*
 * Runs the slot math for one machine. Setup copies a math model's settings into the shared static
 * fields of SlotMachineBase, gets payline, reel and spin-outcome strategies from
 * SlotMachineFactory, builds the reels once and creates the payout calculator, so it has to run
 * before Spin. Spin runs ExecuteMathProcess either on a worker through ThreadingManager or
 * directly. That method rebuilds the reels, picks an outcome grid, scripted or from the
 * calculator, and computes the payout. The coroutine CheckMathProcessCompleted polls a completion
 * flag each frame and raises SpinMathProcessComplete once the work is done.
 */
using Game;
using UnityEngine;
using System.Collections;
using Game.SlotGame.Server;
using System.Collections.Generic;
using Game.SlotGame.Server.Exceptions;
using Model.Machine;
using Helpers;
using System;

namespace Model.Machine
{
    public class SlotMachine : SlotMachineBase
    {
        public float betPerLine;
        PayoutCalculation payoutCalculator;

        //Strategy pattern based Implementation
        ISpinOutcome spinOutcomeCalculator;
        /// <summary>
        /// Both strategies stay null until Setup assigns them.
        /// </summary>
        IReelConfigurator reelConfigurator;

        /// <summary>
        /// The only signal between ExecuteMathProcess and CheckMathProcessCompleted: it is set at
        /// the end of a successful run and cleared by Spin and after the completion event.
        /// </summary>
        bool mathProcessCompleted= false;
        MachineType machine;

        /// <summary>
        /// The machine type is used later for the irregular row counts and by the payout
        /// calculator.
        /// </summary>
        public SlotMachine(MachineType machine)
        {
            this.machine = machine;
        }
        public void Setup(Network.Data.MathModelServerData data, int modelNumber)
        {
            // Every assignment below overwrites a static, so a later Setup with another model
            // replaces these values for all users of SlotMachineBase.
            stickyWildColumn = null;
            currentMathData = data[modelNumber];
            rowCount = data.rowCount;
            columnCount = data.columnCount;
            rowCountirregular = SlotMachineFactory.GetRowCount(machine);
            allPaylines = data.allPaylines;
            nSymbols = data.nSymbols;
            isCascading = data.isCascadingReel;
            isIrregular = data.isIrregular;
            hasRandomWild = data[modelNumber].hasRandomWild;
            minBonusSymbols = data.minBonusSymbolCount;
            symbolCountForReel = data[modelNumber].normalSymbol.value;
            specialSymbolCount = data[modelNumber].specialSymbol.value;
            individualGroup = data[modelNumber].individualGroup;
            groupMemberCountPerReel = data[modelNumber].GroupMemberCountPerReel;
            matchDirection = data.matchingDirection;

            // Outside math testing, once free spins have been rewarded, row 0 of
            // specialSymbolCount is zeroed in every column before the strategies below are built.
            if (!Constants.TestMathModel && GameController.ControllerInstance.freeSpinsRewardedCount > 0)
                ResetSpecialSymbolFrequency(0, 0);

            PaylineConfigurator paylineConfigurator = SlotMachineFactory.PayLineConfigObj(data, modelNumber);
            reelConfigurator = SlotMachineFactory.ReelConfigObj(data, modelNumber);
            spinOutcomeCalculator = SlotMachineFactory.SpinOutcomeObj(data, modelNumber);
            // Builds the reels so they exist before the first spin; ExecuteMathProcess builds them
            // again on every spin.
            reelConfigurator.ReelConfigurationSetup();
            payoutCalculator = new PayoutCalculation(data, modelNumber, machine);
        }
        public void Spin(bool threaded)
        {
            // Cleared before any work starts so a waiting coroutine cannot act on the previous
            // spin's flag.
            mathProcessCompleted = false;            
            if (threaded)
            {
                Action action = () =>
                {
                    ExecuteMathProcess();                    
                };
                // ExecuteMathProcess then touches the shared statics off the main thread, while
                // the coroutine waits for the flag.
                ThreadingManager.RunAsync(action);
            }
            else
            {
                ExecuteMathProcess();
            }
        }

        /// <summary>
        /// Executes generating outcomes & payout calculation.
        /// Will be executed in different thread
        /// </summary>
        private void ExecuteMathProcess()
        {
            try
            {
                // Reels are rebuilt from scratch on every spin through the strategy chosen in
                // Setup.
                reelConfigurator.ReelConfigurationSetup();
                int[,] outcome = null;
                // Scripted outcomes apply only to the player's normal and auto spins outside math
                // testing, not to a cascade's drops. The first matching branch wins, so at most one
                // fires per spin.
                if (!Constants.TestMathModel && freshSpin &&
                    (GameController.ControllerInstance.GameStates == GameStatesTypes.NormalSpin ||
                    GameController.ControllerInstance.GameStates == GameStatesTypes.AutoSpin))
                {
                    MachineType machine = GameController.ControllerInstance.MachineType;
                    int level = EconomyManager.saveData.level;
                    long spinCount= EconomyManager.totalSpins;
                    // Each scripted case compares a spin counter with a stored target and sets its
                    // Shown flag right after, so it fires at most once; this first case also needs
                    // player level 3 or below.
                    if (!PlayerLocalData.BonusShown && spinCount == PlayerLocalData.BonusSpin && level <= 3)
                    {
                        spinOutcomeSymbols = CheatSystem.GetBonusCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.BonusShown = true;
                    }
                    else if (!PlayerLocalData.FreeSpinShown && EconomyManager.secondmachineSpins == PlayerLocalData.FreeSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetFreeSpinCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.FreeSpinShown = true;
                    }
                    else if (!PlayerLocalData.FirstMachineBonusShown && EconomyManager.firstmachineSpins == PlayerLocalData.FirstMachineBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.FirstMachineBonusShown = true;
                    }
                    else if (!PlayerLocalData.AtlantisBonusShown && EconomyManager.atlantisSpins == PlayerLocalData.AtlantisBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.AtlantisBonusShown = true;
                    }
                    else if (!PlayerLocalData.WildSafarBonusShown && EconomyManager.wildsafariSpins == PlayerLocalData.WildSafariBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.WildSafarBonusShown = true;
                    }
                    else if (!PlayerLocalData.VampireBonusShown && EconomyManager.vampireSpins == PlayerLocalData.VampireBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.VampireBonusShown = true;
                    }
                    else if (!PlayerLocalData.GeishaBonusShown && EconomyManager.geishaSpins == PlayerLocalData.GeishaBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.GeishaBonusShown = true;
                    }
                    else if (!PlayerLocalData.GladiatorBonusShown && EconomyManager.gladiatorSpins == PlayerLocalData.GladiatorBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.GladiatorBonusShown = true;
                    }
                    else if (!PlayerLocalData.PirateBonusShown && EconomyManager.pirateSpins == PlayerLocalData.PirateBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.PirateBonusShown = true;
                    }
                    else if (!PlayerLocalData.GoldBonusShown && EconomyManager.goldSpins == PlayerLocalData.GoldBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.GoldBonusShown = true;
                    }
                    else if (!PlayerLocalData.JungleMadnessShown && EconomyManager.junglemadnessSpins == PlayerLocalData.JungleMadnessBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.JungleMadnessShown = true;
                    }
                    else if (!PlayerLocalData.MayanBonusShown && EconomyManager.mayanSpins == PlayerLocalData.MayanBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.MayanBonusShown = true;
                    }
                    else if (!PlayerLocalData.UnicornBonusShown && EconomyManager.unicornSpins == PlayerLocalData.UnicornBonusSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetCommonCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        PlayerLocalData.UnicornBonusShown = true;
                    }
                    else if (!PlayerLocalData.FirstMachineUltimateShown && EconomyManager.firstmachineSpins == PlayerLocalData.FirstMachineUltimateSpin)
                    {
                        spinOutcomeSymbols = CheatSystem.GetFirstMachineUltimateCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        Debug.Log("FirstMachineUltimateShown..."+ PlayerLocalData.FirstMachineUltimateShown+"....FirstMachineUltimateSpin..."+ PlayerLocalData.FirstMachineUltimateSpin);
                        PlayerLocalData.FirstMachineUltimateShown = true;
                    }
                    else if (!PlayerLocalData.UltimateShown && level <= 3 &&
                        (spinCount == PlayerLocalData.FirstUltimate || spinCount == PlayerLocalData.SecondUltimate
                            || spinCount == PlayerLocalData.ThirdUltimate))
                    {
                        spinOutcomeSymbols = CheatSystem.GetUltimateCheat(GameController.ControllerInstance.MachineType);
                        outcome = GetCheatPaylines();
                        if (spinCount == PlayerLocalData.ThirdUltimate)
                            PlayerLocalData.UltimateShown = true;
                    }                    
                    else
                        outcome = spinOutcomeCalculator.GetPaylinesCurrentSpin();

                }
                else if (!Constants.TestMathModel && GameController.ControllerInstance.MachineType == MachineType.WildSafari && 
                    FreeSpinWinnedCoins <= 0 && CurrentFreeSpins == 0 && GameController.ControllerInstance.GameStates == GameStatesTypes.FreeSpin)
                {
                    spinOutcomeSymbols = CheatSystem.GetNormalWinCheat(GameController.ControllerInstance.MachineType);
                    outcome = GetCheatPaylines();
                }
                else
                {
                    outcome = spinOutcomeCalculator.GetPaylinesCurrentSpin();
                }                
                // While cascading_loadSymboloutcome is set, the outcome is still produced but the
                // payout step is skipped.
                if(!cascading_loadSymboloutcome)
                    payoutCalculator.CalculatePayout(BetHandler.betPerLine, outcome);

                // Reached only without an exception; on failure SlotExceptionHandler receives the
                // error and the flag stays false.
                mathProcessCompleted = true;
            }
            catch (System.Exception e)
            {
                SlotExceptionHandler.Handle(e, "MatchProcess Error", string.Empty, true);
            }

        }

        /// <summary>
        /// Turns the scripted grid in spinOutcomeSymbols into paylines, falling back to a normal
        /// outcome when no grid is set. The cast requires spinOutcomeCalculator to derive from
        /// SpinOutcomeBase, and an invalid cast lands in ExecuteMathProcess's catch.
        /// </summary>
        int[,] GetCheatPaylines()
        {
            Logger.UnityLog("Cheat Win at  " + EconomyManager.totalSpins);
            int[,] outcome = null;
            if (spinOutcomeSymbols != null)
            {
                outcome = ((SpinOutcomeBase)spinOutcomeCalculator).GetSpinOutcomePaylines(spinOutcomeSymbols);
            }
            else
                outcome = spinOutcomeCalculator.GetPaylinesCurrentSpin();
            return outcome;
        }

        /// <summary>
        /// As a Unity coroutine it yields once per frame until the flag is true, raises the event
        /// once, then clears the flag so the next wait starts fresh.
        /// </summary>
        public IEnumerator CheckMathProcessCompleted()
        {
            while (!mathProcessCompleted)
            {
                yield return null;
            }
            EventManager.SpinMathProcessComplete();
            mathProcessCompleted = false;
        }
    }
}
