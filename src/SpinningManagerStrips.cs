using UnityEngine;
using Model.Machine;

/// <summary>
/// Spinning manager for ordinary reels: one ReelSpinningIndividual strip per "Reel&lt;n&gt;" under
/// ReelContainer. The strips spin until the outcome is known, then each lands, and the pool
/// lays the outcome symbols over the landed reel.
/// </summary>
public class SpinningManagerStrips : SpinningManagerAbstract
{
    ReelSpinningIndividual[] reels;
    /// <summary>
    /// A stop asked for before the outcome arrived; SetOutcome carries it out.
    /// </summary>
    bool[] stopRequested;

    public override void Initialize()
    {
        int columnCount = SlotMachineBase.columnCount;
        canStop = new bool[columnCount];
        underSpin = new bool[columnCount];
        stopRequested = new bool[columnCount];
        initialSpinCompleted = new bool[columnCount];
        spinning = false;
    }

    /// <summary>
    /// The pool and payline generator sit beside the ReelSpinningManager in the reel prefab. The
    /// strips are driven by OnPreRender, a camera message, so they go on the main camera; a strip
    /// hides its own "Reel&lt;n&gt;" object when it lands, so it can't live there.
    /// </summary>
    public override void InitializeIndividualReels(ReelSpinningManager manager)
    {
        pool = manager.transform.parent.GetComponentInChildren<PoolManager>();
        paylineGenerator = manager.transform.parent.GetComponentInChildren<PaylineGeneration>();
        SetNormalSpin();

        GameObject holder = Camera.main.gameObject;
        reels = new ReelSpinningIndividual[SlotMachineBase.columnCount];
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i] = holder.AddComponent<ReelSpinningIndividual>();
            // Reel ids are 1-based, as the "Reel<n>" names.
            reels[i].Initialize(i + 1, manager);
            // 1 moves the symbols down the screen.
            reels[i].SetDirection(1);
        }
    }

    public override void StartSpin(ReelSpinningManager spinningManager)
    {
        // The last outcome goes back to the pool while the strips spin.
        pool.ResetSymbolPositions();
        for (int i = 0; i < reels.Length; i++)
        {
            underSpin[i] = true;
            canStop[i] = false;
            stopRequested[i] = false;
            initialSpinCompleted[i] = false;
            reels[i].isOutcomeAvailable = false;
            reels[i].StartSpinning(spinningManager);
        }
        spinning = true;
    }

    /// <summary>
    /// -1 stops every reel still spinning (a second tap on the spin button); otherwise the
    /// zero-based reel. Before the outcome is known the stop waits for SetOutcome.
    /// </summary>
    public override void StopSpin(int reelNumber)
    {
        if (reelNumber == -1)
        {
            // The reels stop together, so the per-reel stop sound and the anticipation snare
            // are skipped.
            Audiomanager.Audio.isDoubleClickOnSpin = true;
            for (int i = 0; i < reels.Length; i++)
            {
                StopReel(i);
            }
        }
        else
        {
            StopReel(reelNumber);
        }
    }

    void StopReel(int reel)
    {
        if (!underSpin[reel])
        {
            return;
        }
        if (canStop[reel])
        {
            reels[reel].StopSpinning();
        }
        else
        {
            stopRequested[reel] = true;
        }
    }

    public override void SetOutcome(ReelSpinningManager spinningManager)
    {
        pool.InstanceOutcomeSymbols(SlotMachineBase.spinOutcomeSymbols, spinningManager);
        for (int i = 0; i < reels.Length; i++)
        {
            if (!underSpin[i])
            {
                continue;
            }
            reels[i].isOutcomeAvailable = true;
            canStop[i] = true;
            if (stopRequested[i])
            {
                stopRequested[i] = false;
                reels[i].StopSpinning();
            }
        }
    }

    public override void SetFreeSpinMode()
    {
        paylineGenerator.SetFreeAutoSpinMode();
    }

    public override void SetAutoSpinMode()
    {
        paylineGenerator.SetFreeAutoSpinMode();
    }

    public override void SetNormalSpin()
    {
        paylineGenerator.SetNormalSpin();
    }

    public override void SingleReelSpinStopped(int reelNumber)
    {
        underSpin[reelNumber] = false;
        canStop[reelNumber] = false;
        stopRequested[reelNumber] = false;
    }

    public override bool CheckSpinCompleted()
    {
        for (int i = 0; i < underSpin.Length; i++)
        {
            if (underSpin[i])
            {
                return false;
            }
        }
        return true;
    }

    public override void ShowPaylines()
    {
        generatingPaylines = true;
        paylineGenerator.ShowPaylines();
    }

    public override void HidePaylines()
    {
        generatingPaylines = false;
        paylineGenerator.StopPaylineDisplay();
    }
}
