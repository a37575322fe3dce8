using System.Collections;
using UnityEngine;
using Model.Machine;

/// <summary>
/// Spinning manager for cascading reels (Gems). There are no spinning strips: a fresh spin drops
/// a whole new grid of pool symbols, and each cascade step takes the symbols of the last win off
/// the grid, lets the others fall and drops new ones in on top. The controller raises no
/// StartSpin for cascades, so every drop starts from SetOutcome.
/// </summary>
/// <remarks>
/// On a cascade step (freshSpin false) spinOutcomeSymbols is the grid after the fall: in each
/// column the symbols left from the last grid sit at the bottom in their order, and the rows
/// above them, one per removed symbol, hold the new symbols. A new cell may carry
/// SlotMachineBase.removedSymbolsId added to its symbol.
/// </remarks>
public class SpinningManagerCascading : SpinningManagerAbstract
{
    const int ignore = SlotMachineBase.removedSymbolsId;
    /// <summary>
    /// Virtual seconds a drop takes before the columns land.
    /// </summary>
    const float dropTime = 1f;

    float landingTime;
    /// <summary>
    /// Flat cells (column * rowCount + row) of the wins on the grid on show; the next cascade
    /// step removes them.
    /// </summary>
    bool[] matchedCells;

    public override void Initialize()
    {
        int columnCount = SlotMachineBase.columnCount;
        canStop = new bool[columnCount];
        underSpin = new bool[columnCount];
        initialSpinCompleted = new bool[columnCount];
        matchedCells = new bool[SlotMachineBase.rowCount * columnCount];
        spinning = false;
    }

    public override void InitializeIndividualReels(ReelSpinningManager manager)
    {
        pool = manager.transform.parent.GetComponentInChildren<PoolManager>();
        paylineGenerator = manager.transform.parent.GetComponentInChildren<PaylineGeneration>();
        SetNormalSpin();
    }

    /// <summary>
    /// Clears the grid ahead of a fresh drop.
    /// </summary>
    public override void StartSpin(ReelSpinningManager spinningManager)
    {
        pool.ResetSymbolPositions();
        for (int i = 0; i < underSpin.Length; i++)
        {
            underSpin[i] = true;
            canStop[i] = false;
        }
    }

    /// <summary>
    /// Lands the zero-based column at once, or every column for -1.
    /// </summary>
    public override void StopSpin(int reelNumber)
    {
        if (reelNumber == -1)
        {
            landingTime = Time.time;
        }
        else if (underSpin[reelNumber] && canStop[reelNumber])
        {
            Land(reelNumber);
        }
    }

    public override void SetOutcome(ReelSpinningManager spinningManager)
    {
        int[,] outcome = SlotMachineBase.spinOutcomeSymbols;
        int rowCount = SlotMachineBase.rowCount;
        int columnCount = SlotMachineBase.columnCount;

        if (SlotMachineBase.freshSpin)
        {
            pool.ResetSymbolPositions();
            pool.InstanceOutcomeSymbols(outcome, spinningManager, true);
            pool.SetSymbolsPosition(outcome);
        }
        else
        {
            // ResetMatchedSymbolPositions reads the removed cells from the outcome grid, so the
            // last win's cells are marked there for the call and the grid is put back after.
            int[,] dropped = (int[,])outcome.Clone();
            for (int i = 0; i < columnCount; i++)
            {
                for (int j = 0; j < rowCount; j++)
                {
                    outcome[j, i] = Symbol(dropped[j, i]) + (matchedCells[i * rowCount + j] ? ignore : 0);
                }
            }
            pool.ResetMatchedSymbolPositions();

            // The removed objects are now at the top of their columns; those cells take the new
            // symbols, and the pool keeps the objects of the other cells.
            int[,] refill = new int[rowCount, columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                int removed = 0;
                for (int j = 0; j < rowCount; j++)
                {
                    if (matchedCells[i * rowCount + j])
                    {
                        removed++;
                    }
                }
                for (int j = 0; j < rowCount; j++)
                {
                    refill[j, i] = Symbol(dropped[j, i]) + (j < removed ? ignore : 0);
                    outcome[j, i] = dropped[j, i];
                }
            }
            pool.InstanceOutcomeSymbols(refill, spinningManager, true);
            pool.SetSymbolsPosition(refill);
        }

        // Every symbol on the grid falls until its column lands.
        for (int i = 0; i < pool.symbolPointer.Length; i++)
        {
            Rigidbody2D body = pool.symbolScripts[pool.symbolPointer[i]].GetComponent<Rigidbody2D>();
            body.isKinematic = false;
        }

        RememberMatchedCells();
        for (int i = 0; i < columnCount; i++)
        {
            underSpin[i] = true;
            canStop[i] = true;
        }
        landingTime = Time.time + dropTime;
        spinning = true;
    }

    static int Symbol(int value)
    {
        return value >= ignore ? value - ignore : value;
    }

    /// <summary>
    /// The paylines of the grid being dropped give the cells the next cascade step removes.
    /// </summary>
    void RememberMatchedCells()
    {
        for (int i = 0; i < matchedCells.Length; i++)
        {
            matchedCells[i] = false;
        }
        for (int i = 0; i < SlotMachineBase.matchData.Count; i++)
        {
            MatchingData match = SlotMachineBase.matchData[i];
            for (int column = 0; column < SlotMachineBase.columnCount; column++)
            {
                if (match.matching[column])
                {
                    matchedCells[SlotMachineBase.PaylineGroup[match.paylineNumber, column]] = true;
                }
            }
        }
    }

    /// <summary>
    /// A cascade goes on from SpinCompleted, which the payline display raises after its pass, so
    /// the paylines play one pass in every mode.
    /// </summary>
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
        paylineGenerator.SetFreeAutoSpinMode();
    }

    public override void SingleReelSpinStopped(int reelNumber)
    {
        underSpin[reelNumber] = false;
        canStop[reelNumber] = false;
        initialSpinCompleted[reelNumber] = true;
    }

    /// <summary>
    /// Reports the column landed (the pool then places its new symbols and flashes scatters),
    /// then stops its symbols falling and settles them on their cells.
    /// </summary>
    void Land(int column)
    {
        EventManager.SingleReelStopped(column);

        int rowCount = SlotMachineBase.rowCount;
        for (int i = 0; i < rowCount; i++)
        {
            Rigidbody2D body = pool.symbolScripts[pool.symbolPointer[column * rowCount + i]].GetComponent<Rigidbody2D>();
            body.isKinematic = true;
            body.velocity = Vector2.zero;
        }
        pool.ResetPositions(column + 1);
    }

    /// <summary>
    /// Called every fixed step while dropping: once the drop time is over the columns still
    /// falling land. When all have landed the paylines of the new grid follow, a frame later so
    /// that ReelSpinningStopped is handled first.
    /// </summary>
    public override bool CheckSpinCompleted()
    {
        if (Time.time >= landingTime)
        {
            for (int i = 0; i < underSpin.Length; i++)
            {
                if (underSpin[i])
                {
                    Land(i);
                }
            }
        }
        for (int i = 0; i < underSpin.Length; i++)
        {
            if (underSpin[i])
            {
                return false;
            }
        }
        pool.StartCoroutine(ShowPaylinesNextFrame());
        return true;
    }

    IEnumerator ShowPaylinesNextFrame()
    {
        yield return null;
        ShowPaylines();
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
