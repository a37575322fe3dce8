/*
 * Controller for this machine that calls pool.ShowStickyWild(2, false) when free spins start and
 * when FreeSpinner runs, and calls pool.HideStickyWild(-1) when they end. It also fixes the
 * free-spin math model and multiplier at 1, scales the bonus by scatter count and plays
 * NormalSpin3 music. Free-spin events are only handled between ControllerInitialized(true) and
 * ControllerInitialized(false).
 */
using static Audiomanager;
using Model;
using Model.Machine;
using UnityEngine;

public class JungleMadnessController : Controller
{
    /// <summary>
    /// The sticky wild is shown and the spin state reset to Idle before the base free-spin logic
    /// runs.
    /// </summary>
    public override void FreeSpinner()
    {
        pool.ShowStickyWild(2, false);
        ChangeSpinState(SpinStatesTypes.Idle);
        base.FreeSpinner();
    }

    /// <summary>
    /// Bonus count 3 gives 1, 4 gives 5 and 5 gives 10; any other count, including 0, falls back to
    /// the default of 1.
    /// </summary>
    public override int GetBonusMultiplier()
    {
        int multiplier = 1;
        if (PayoutCalculation.currentBonusCount == 3)
        {
            multiplier = 1;
        }
        else if (PayoutCalculation.currentBonusCount == 4)
        {
            multiplier = 5;
        }
        else if (PayoutCalculation.currentBonusCount == 5)
        {
            multiplier = 10;
        }
        return multiplier;
    }

    /// <summary>
    /// A second call with true adds each handler again, because += does not deduplicate, so each
    /// event would then run it twice.
    /// </summary>
    public override void ControllerInitialized(bool initialized)
    {
        if (initialized)
        {
            EventManager.FreeSpinEndEvent += HandleFreeSpinEndEvent;
            EventManager.FreeSpinStartEvent += HandleFreeSpinStartEvent;
        }
        else
        {
            EventManager.FreeSpinEndEvent -= HandleFreeSpinEndEvent;
            EventManager.FreeSpinStartEvent -= HandleFreeSpinStartEvent;
        }
    }

    private void HandleFreeSpinStartEvent()
    {
        pool.ShowStickyWild(2, false);
    }

    private void HandleFreeSpinEndEvent()
    {
        pool.HideStickyWild(-1);
    }

    /// <summary>
    /// The choice argument is not used: every free spin sets up math model 1, saves 1 and uses
    /// multiplier 1.
    /// </summary>
    protected override void SetFreeSpinVariables(int choice)
    {
        currentMachine.Setup(mathData, 1);
        EconomyManager.saveData.freeSpinMathModel = 1;
        SlotMachineBase.Multiplier = 1;
    }
    
    protected override void PlayReelSound()
    {
        Audio.PlayMusic(Music.NormalSpin3);
    }
}
