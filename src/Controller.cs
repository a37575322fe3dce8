/*
 * Drives a slot machine's spin cycle by routing spin-button clicks and reel-stop callbacks through
 * two state values: the game mode (normal, auto, free spin, mini game, disabled) and the spin
 * state (idle, spinning, showing paylines and others). SpinController is the hub: it checks funds,
 * counts down free or rewarded spins and starts the reels, stops them, or hides paylines. When the
 * reels stop, ReelSpinningStopped credits XP and coins, applies bonus results and then starts the
 * command queue. OnSpinCompleted picks the next spin state and hands control back to AutoSpinner
 * or FreeSpinner, which call SpinController again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.Machine;
using Game.SlotGame.Server;

/// <summary>
/// Overrides the abstract controller's hooks; several steps are virtual so that subclasses can
/// change them.
/// </summary>
public class Controller : ControllerAbstract
{

    protected override void PlayReelSound()
    {
        Audiomanager.Audio.PlayMusic(Music.NormalSpin3);
    }

    public override void OnSpinClicked()
    {
        switch (GameStates)
        {
            // A click during auto-spin cancels it, then acts on the current spin state like a
            // normal click: it stops spinning reels, hides paylines or starts a spin when idle.
            case GameStatesTypes.AutoSpin:
                {
                    ChangeGameState(GameStatesTypes.NormalSpin);
                    SpinController();
                    break;
                }
            case GameStatesTypes.Disabled:
                {
                    SpinController();
                    break;
                }
            case GameStatesTypes.FreeSpin:
                {
                    // During free spins a click can only stop the reels or hide paylines;
                    // FreeSpinner starts each free spin on its own.
                    if (spinStates == SpinStatesTypes.Spinning)
                    {
                        SpinController();
                    }
                    else if (spinStates == SpinStatesTypes.DisplayingPaylines)
                    {
                        ChangeSpinState(SpinStatesTypes.None);
                        EventManager.HidePaylines();
                    }
                    break;
                }
            case GameStatesTypes.MiniGame:
                {
                    break;
                }
            case GameStatesTypes.NormalSpin:
                {
                    SpinController();
                    break;
                }
            default:
                break;
        }
    }

    public override void FreeSpinner()
    {
        // Each remaining free spin is started after a 0.2 second delay; once the count reaches
        // zero the outro dialog is shown instead.
        if (SlotMachineBase.CurrentFreeSpins > 0)
        {
            spinningManager.SetFreeSpinMode();
            CoroutineStarter.Instance.StartCoroutine(WaitAndSpin(0.2f));
        }
        else
        {
            // While a new free-spin award is pending, the outro is skipped so that the award flow
            // can run first.
            if (SlotMachineBase.freeSpinWinnedCount >= 1)
                return;
            ActiveOutroFreeSpinDialogBox();  

            // Leaves DisplayingPaylines unchanged so that a later click can still hide the
            // paylines.
            if (spinStates != SpinStatesTypes.DisplayingPaylines)
            {
                ChangeSpinState(SpinStatesTypes.None);
            }

        }
    }

    private IEnumerator WaitAndSpin(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        SpinController();

    }

    public override void AutoSpinner()
    {
        SpinController();
    }

    public override void SpinController()
    {
        switch (spinStates)
        {
            // Only an idle machine starts a spin. Free spins skip the funds check because they
            // cost nothing.
            case SpinStatesTypes.Idle:
                {
                    if (GameStates != GameStatesTypes.FreeSpin )
                    {
                        // With 50 coins and a total bet of 100, 50 - 100 is below zero, so
                        // auto-spin is stopped and the out-of-coins dialog opens.
                        if (EconomyManager.totalCoins <= 0 || (EconomyManager.totalCoins - BetHandler.totalBet) < 0) // check and secure you have enough money to spin;
                        {
                            if (GameStates == GameStatesTypes.AutoSpin)
                            {
                                ChangeGameState(GameStatesTypes.NormalSpin);
                            }
                            OutOfCoinsDialogbox.Activate("YOU'RE OUT OF COINS!", null);
                            return;
                        }
                    }

                    if (GameStates == GameStatesTypes.FreeSpin)
                    {

                        // The count drops before the reels turn, so the displayed value is the
                        // number of free spins still left after this one.
                        SlotMachineBase.CurrentFreeSpins--;
                        EventManager.ChangeFreeSpinCount(SlotMachineBase.CurrentFreeSpins);
                        ChangeMultiplierCount();
                    }
                    else if (freeSpinsRewardedCount > 0)
                    {
                        if (currentfreeSpinsRewardedCount > 0)
                        {
                            currentfreeSpinsRewardedCount--;
                            EventManager.ChangeFreeSpinCount(currentfreeSpinsRewardedCount);
                        }
                        else
                        {
                            FreeSpinsReturnToGame();
                            ChangeGameState(GameStatesTypes.NormalSpin);
                            ActiveOutOfFreeSpinRewardedDB();
                            freeSpinsRewardedCount = 0;
                            currentMachine.Setup(mathData, 0);
                            ChangeSpinState(SpinStatesTypes.None);
                            return;
                        }
                    }
                    ChangeSpinState(SpinStatesTypes.Spinning);
                    SpinTheReel(true);
                    break;
                }
            case SpinStatesTypes.Spinning:
                {
                    // A second click while the reels spin asks them to stop early.
                    EventManager.StopSingleSpin(-1);
                    ChangeSpinState(SpinStatesTypes.None);
                    break;
                }
            case SpinStatesTypes.DisplayingPaylines:
                {
                    ChangeSpinState(SpinStatesTypes.None);
                    EventManager.HidePaylines();
                    break;
                }
            default:
                break;
        }
    }

    protected virtual void ChangeMultiplierCount()
    {
        EventManager.ChangeMultiplierCount(SlotMachineBase.Multiplier);
    }

    public override void OnSpinCompleted()
    {

        // The machine becomes Idle again only when this spin won no free spins, no mini game, no
        // second mini game and no level-up. Otherwise it is held at None so that those flows run
        // first.
        if ((SlotMachineBase.freeSpinWinnedCount < 1 && !SlotMachineBase.miniGameWinned && !LevelHandler.LevelUpped && !SlotMachineBase.minigame2Winned))
        {
            ChangeSpinState(SpinStatesTypes.Idle);
        }
        else
        {
            ChangeSpinState(SpinStatesTypes.None);
        }

        if (GameStates == GameStatesTypes.AutoSpin)
        {
            AutoSpinner();
        }
        else if (GameStates == GameStatesTypes.FreeSpin)
        {
            FreeSpinner();
        }
    }
    public override void ReelSpinningStopped()
    {
        ChangeSpinState(SpinStatesTypes.SpinStopped);
        Audiomanager.Audio.StopSfx(SFX.Snare2);

        // XP is the count of XP symbols won times the total bet times 0.25. For example, 2 symbols
        // at a bet of 100 give 50 XP.
        EconomyManager.ChangeXp(SlotMachineBase.xpSymbolWinned * BetHandler.totalBet * (0.25f));
        HandleWinnedCoins();
        // A won spin offers the double-up gamble on its win.
        if (SlotMachineBase.winnedCoins > 0) DoubleUp.Activate();
        #region cheats
        // The free-spin cheat forces an award of 10 free spins and clears checkFreeSpin, so it
        // fires once until that flag is set again.
        if (API.instance.IsFreeSpinCheatActive && checkFreeSpin)
        {
            SlotMachineBase.freeSpinWinnedCount = 10;
            checkFreeSpin = false;
        }

        if (API.instance.IsMiniGameCheatActive)
        {
            // The mini-game cheat flips the flag on every stop, so wins alternate between spins.
            SlotMachineBase.miniGameWinned=!SlotMachineBase.miniGameWinned;
        }
        #endregion

        if (SlotMachineBase.miniGameWinned)
        {
            OnMiniGameWin();
        }
        if (SlotMachineBase.minigame2Winned)
        {
            OnMiniGame2Win();
        }
        if (SlotMachineBase.freeSpinWinnedCount >= 1)
        {
            // As in FreeSpinner, payline display is kept so a click can still dismiss it.
            if (spinStates != SpinStatesTypes.DisplayingPaylines)
            {
                ChangeSpinState(SpinStatesTypes.None);
            }

            if (GameStates == GameStatesTypes.AutoSpin)
            {
                ChangeGameState(GameStatesTypes.NormalSpin);
            }
            OnFreeSpinsWin();
        }
        ShowPaylines();
        // Paylines are requested before the base handler runs. The queue starts last, so actions
        // added above, such as the on-reel bonus, run after this spin's results are applied.
        base.ReelSpinningStopped();
        if (MachineType == MachineType.Pirate || MachineType == MachineType.Gold)
        {
            for (int i = 0; i < animatedTexts.Count; i++)
            {
                animatedTexts[i].Show();
            }
        }
        CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
    }

    protected virtual void OnMiniGame2Win()
    {
        if (GameStates == GameStatesTypes.AutoSpin)
        {
            ChangeGameState(GameStatesTypes.NormalSpin);
        }
        // Auto-spin is ended first, then the on-reel bonus is queued; it receives the queue's
        // callback so the queue can continue when the bonus finishes.
        CommandQueue.AddAction((callBack) => { EventManager.StartOnReelBonus(callBack); }, 1f, 60, false);

    }

    protected virtual void OnMiniGameWin()
    {
        if (spinStates != SpinStatesTypes.DisplayingPaylines)
        {
            ChangeSpinState(SpinStatesTypes.None);
        }

        if (GameStates == GameStatesTypes.FreeSpin)
        {
            // The entry mode is recorded only when coming from free spins; otherwise the previous
            // value stays.
            specialGameEntryState = GameStatesTypes.FreeSpin; // saving this state helps us handle flows
        }
        ChangeGameState(GameStatesTypes.MiniGame);
        ActiveBonusDialogBox();
    }

    protected virtual void OnFreeSpinsWin()
    {

        // Won spins are added to both the remaining and the total count. For example, 3 remaining
        // plus 10 won gives 13. A win during free spins is flagged as a retrigger.
        SlotMachineBase.CurrentFreeSpins += SlotMachineBase.freeSpinWinnedCount;
        SlotMachineBase.freeSpinCount += SlotMachineBase.freeSpinWinnedCount;
        freeSpinRetrigger = (GameStates == GameStatesTypes.FreeSpin);

        ActiveFreeSpinDialogBox(SlotMachineBase.CurrentFreeSpins);
        spinningManager.SetFreeSpinMode();
    }

    protected virtual void ShowPaylines()
    {
        EventManager.ShowPaylines();
    }

    protected virtual void HandleWinnedCoins()
    {

        // In free spins the win is multiplied: 40 coins at multiplier 3 add 120 to both the
        // free-spin total and the balance. Rewarded spins add the plain win to both. A normal spin
        // shows only this spin's win.
        if (GameStates == GameStatesTypes.FreeSpin)
        {
            SlotMachineBase.FreeSpinWinnedCoins += SlotMachineBase.winnedCoins * SlotMachineBase.Multiplier;
            EconomyManager.totalCoins += SlotMachineBase.winnedCoins * SlotMachineBase.Multiplier;
            EventManager.ChangeWinningCoins(SlotMachineBase.FreeSpinWinnedCoins);
        }
        else if (freeSpinsRewardedCount > 0)
        {
            SlotMachineBase.FreeSpinWinnedCoins += SlotMachineBase.winnedCoins;
            EventManager.ChangeWinningCoins(SlotMachineBase.FreeSpinWinnedCoins);
            EconomyManager.totalCoins += SlotMachineBase.winnedCoins;
        }
        else
        {
            EventManager.ChangeWinningCoins(SlotMachineBase.winnedCoins);
            EconomyManager.totalCoins += SlotMachineBase.winnedCoins;
        }

        EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 20L);
    }

    public override void OnSpinLongPressed()
    {
        // A long press only switches an idle machine into auto-spin, or hides paylines. It does
        // nothing during free spins.
        if (GameStates != GameStatesTypes.FreeSpin)
        {
            if (spinStates == SpinStatesTypes.Idle)
            {
                ChangeGameState(GameStatesTypes.AutoSpin);
            }
            else if (spinStates == SpinStatesTypes.DisplayingPaylines)
            {
                ChangeSpinState(SpinStatesTypes.None);
                EventManager.HidePaylines();
            }
        }
    }

}
