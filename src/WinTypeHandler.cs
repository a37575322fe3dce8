/*
 * Classifies the last spin's win, updates celebration counters and queues the matching animations.
 * SetWinType scales the won coins by the multiplier and picks UltimateWin, MegaWin or BigWin from
 * multiples of the total bet, or else four- or five-of-a-kind or SpecialWin from matched symbol
 * counts. It stores the result in SlotMachineBase.winCelebration, which the other two methods
 * read. For celebrated types other than NormalWin and SpecialWin it adds to EconomyManager's
 * per-type count and reward, then may queue a reward popup before ShowWinCelebration queues the
 * animation. With Constants.TestMathModel set nothing is queued, yet counters still change.
 */
using System;
using UnityEngine;

public static class WinTypeHandler
{
    private static Action<Action> activateMegaWin;
    private static Action<Action> activateBigWin;
    private static Action<Action> activateSuperWin;
    private static Action<Action> activateUltraWin;
    private static Action<Action> activateMaxWin;
    private static Action<Action> activateNormalWinGlow;
    private static Action<Action> activateMegaWinGlow;
    private static Action<Action> activateBigWinGlow;
    private static Action<Action> activateSuperWinGlow;
    private static Action<Action> activateUltraWinGlow;
    private static Action<Action> activateMaxWinGlow;

    public static void SetWinType()
    {
        // Starts from NormalWin so a losing spin or an unmatched case keeps it.
        Model.Machine.SlotMachineBase.winCelebration =
            Model.Machine.WinCelebration.NormalWin;

        // Example: 300 coins times multiplier 2 is 600; with totalBet 50 that is under 1000 (20x)
        // but at least 500 (10x), so MegaWin.
        long totalWin = Model.Machine.SlotMachineBase.winnedCoins;
        totalWin *= Model.Machine.SlotMachineBase.Multiplier;

        if (totalWin >= 20L * BetHandler.totalBet)
        {
            Model.Machine.SlotMachineBase.winCelebration =
                Model.Machine.WinCelebration.UltimateWin;
        }
        else if (totalWin >= 10L * BetHandler.totalBet)
        {
            Model.Machine.SlotMachineBase.winCelebration =
                Model.Machine.WinCelebration.MegaWin;
        }
        else if (totalWin >= 5L * BetHandler.totalBet)
        {
            Model.Machine.SlotMachineBase.winCelebration =
                Model.Machine.WinCelebration.BigWin;
        }
        else if (totalWin > 0)
        {
            // Wins under 5x the bet scan matchData in order: a match above 5 symbols gives
            // SpecialWin and one of exactly 5 gives FiveOfaKind, both stopping the scan; 4 gives
            // FourOfaKind but scanning goes on so a later larger match replaces it. Counts [4, 3,
            // 5] end as FiveOfaKind; counts below 4 leave NormalWin.
            foreach (Model.Machine.MatchingData matchData in
                     Model.Machine.SlotMachineBase.matchData)
            {
                if (matchData.matchedSymbolCount > 5)
                {
                    Model.Machine.SlotMachineBase.winCelebration =
                        Model.Machine.WinCelebration.SpecialWin;
                    break;
                }
                else if (matchData.matchedSymbolCount == 5)
                {
                    Model.Machine.SlotMachineBase.winCelebration =
                        Model.Machine.WinCelebration.FiveOfaKind;
                    break;
                }
                else if (matchData.matchedSymbolCount == 4)
                {
                    Model.Machine.SlotMachineBase.winCelebration =
                        Model.Machine.WinCelebration.FourOfaKind;
                    continue;
                }
            }
        }

        // Counters are arrays indexed by the enum's int value; the reward adds
        // celebrationRewardConstant times totalBet, cut to a whole long, so 0.5 with a bet of 50
        // adds 25.
        if (Model.Machine.SlotMachineBase.winCelebration != Model.Machine.WinCelebration.NormalWin &&
            Model.Machine.SlotMachineBase.winCelebration != Model.Machine.WinCelebration.SpecialWin)
        {
            EconomyManager.celebrationCount[(int)Model.Machine.SlotMachineBase.winCelebration]++;
            EconomyManager.celebrationReward[(int)Model.Machine.SlotMachineBase.winCelebration]
                += (long)(EconomyManager.data.celebrationRewardConstant[(int)Model.Machine.SlotMachineBase.winCelebration] * BetHandler.totalBet);

            // The popup check runs before ShowWinCelebration queues the animation.
            ShowCollectibleRewardPopUp();
        }

        ShowWinCelebration();
    }

    /// <summary>
    /// Each celebrated type queues its animation with 95 and SideBarCollectibles.Activate with 94;
    /// FiveOfaKind and FourOfaKind share FourFiveKindAnim, and NormalWin and SpecialWin queue
    /// nothing.
    /// </summary>
    static void ShowWinCelebration()
    {
        if (!Constants.TestMathModel)
        {
            switch (Model.Machine.SlotMachineBase.winCelebration)
            {
                case Model.Machine.WinCelebration.UltimateWin:
                    {
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            UltimateWin.ActiveUltraWin(callBack);
                        }, 0.0f, 95, false);
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            SideBarCollectibles.Activate(callBack);
                        }, 0.0f, 94, false);
                        break;
                    }
                case Model.Machine.WinCelebration.MegaWin:
                    {
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            MegaWin.ActiveWinAnim(callBack);
                        }, 0.0f, 95, false);
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            SideBarCollectibles.Activate(callBack);
                        }, 0.0f, 94, false);
                        break;
                    }
                case Model.Machine.WinCelebration.BigWin:
                    {
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            BigWin.ActiveWinAnim(callBack);
                        }, 0.0f, 95, false);
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            SideBarCollectibles.Activate(callBack);
                        }, 0.0f, 94, false);
                        break;
                    }
                case Model.Machine.WinCelebration.FiveOfaKind:
                    {
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            FourFiveKindAnim.ActiveKindOfAnimation(callBack);
                        }, 0.0f, 95, false);
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            SideBarCollectibles.Activate(callBack);
                        }, 0.0f, 94, false);
                        break;
                    }
                case Model.Machine.WinCelebration.FourOfaKind:
                    {
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            FourFiveKindAnim.ActiveKindOfAnimation(callBack);
                        }, 0.0f, 95, false);
                        CommandQueue.AddAction((Action callBack) =>
                        {
                            SideBarCollectibles.Activate(callBack);
                        }, 0.0f, 94, false);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Queues the dialog once the current type's count reaches 10, for example on the tenth
    /// MegaWin. The queued action reads winCelebration when it runs, not when queued, then zeroes
    /// that type's reward and count, so the totals keep growing until it runs.
    /// </summary>
    static void ShowCollectibleRewardPopUp()
    {
        if (!Constants.TestMathModel)
        {
            if (EconomyManager.celebrationCount[(int)Model.Machine.SlotMachineBase.winCelebration] >= 10)
            {
                CommandQueue.AddAction((Action callBack) =>
                {
                    WinCelebrationDialogBox.Activate(
                        callBack,
                        EconomyManager.celebrationReward[
                            (int)Model.Machine.SlotMachineBase.winCelebration]);

                    EconomyManager.celebrationReward[
                        (int)Model.Machine.SlotMachineBase.winCelebration] = 0;

                    EconomyManager.celebrationCount[
                        (int)Model.Machine.SlotMachineBase.winCelebration] = 0;

                }, 0.0f, 93, false);
            }       
        }
    }
}
