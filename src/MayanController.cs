/*
 * Controller that calls pool.ShowStickyWild(2, false) when free spins start and when FreeSpinner
 * runs, and calls pool.HideStickyWild(-1) when they end. It fixes free spins at math model 1 with
 * multiplier 1 and plays AncientSpin music. Its event handlers are attached only between
 * ControllerInitialized(true) and ControllerInitialized(false).
 */
using static Audiomanager;
using Model;
using Model.Machine;
public class MayanController : Controller
{

    public override void FreeSpinner()
    {
        pool.ShowStickyWild(2, false);
        ChangeSpinState(SpinStatesTypes.Idle);
        base.FreeSpinner();
    }

    /// <summary>
    /// The choice argument is not used, so every free-spin choice gets the same setup.
    /// </summary>
    protected override void SetFreeSpinVariables(int choice)
    {
        currentMachine.Setup(mathData, 1);
        EconomyManager.saveData.freeSpinMathModel = 1;
        SlotMachineBase.Multiplier = 1;
    }

    protected override void PlayReelSound()
    {
        Audio.PlayMusic(Music.AncientSpin);
    }
    /// <summary>
    /// Calling this with true twice subscribes each handler twice.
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
}
