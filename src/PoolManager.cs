/*
 * Pools reel symbol GameObjects as children of this object and maps every visible reel cell to one
 * of them. InstanceOutcomeSymbols reads an outcome grid and points each cell (flat index column *
 * rowCount + row) at a pooled object whose name matches the prefab, instantiating one when no free
 * object exists. It then trims the pool back toward maxLimit. The positioning methods run per reel
 * through EventManager, or directly for cascades, and move those objects to
 * ReelSpinningManager.visibleSymbolsPosition plus a per-cell row offset. The other public methods
 * pass animation and wild-overlay requests through the same cell-to-pool mapping. OnEnable must
 * allocate symbolPointer, and InstanceOutcomeSymbols must fill positionsOffset, before anything is
 * positioned; the reset methods park objects at this transform's origin between rounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Model.Machine;

using UnityEngine;

public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Sentinel used three ways: as a positionsOffset value meaning the cell is covered by a taller
    /// symbol above it, as an amount added to outcome ids in cascading mode to mark cells removed
    /// by a cascade, and as a temporary tag added to pool indices in ResetMatchedSymbolPositions.
    /// </summary>
    private const int ignore = SlotMachineBase.removedSymbolsId;
    /// <summary>
    /// Counts ShowScatterFlash calls; its parity decides whether the scatter sound plays, so the
    /// sound can fire only on the 1st, 3rd, 5th call and so on.
    /// </summary>
    private int scatterSoundCount;
    public ExpandingWildAdditions expandingWildAdditions;
    public RandomWildAdditions randomWildAdditions;

    /// <summary>
    /// symbolScripts and symbolNames are parallel: index k in both refers to the same pooled
    /// object, so every add and remove touches both lists, and symbolPointer stores these indices.
    /// </summary>
    public BetterList<SymbolScript> symbolScripts = new BetterList<SymbolScript>();
    private BetterList<string> symbolNames = new BetterList<string>();
    /// <summary>
    /// Per cell, in row heights: 0 for a normal placement, k minus the missing rows for a partly
    /// shown tall symbol, or ignore for a cell covered by the tall symbol above it. Created on the
    /// first InstanceOutcomeSymbols call, so no positioning method may run before that.
    /// </summary>
    private float[] positionsOffset;

    /// <summary>
    /// Maps a flat cell index (column * rowCount + row) to an index into symbolScripts; in the
    /// grouped layout, cells covered by a tall symbol repeat the pointer of the cell above, so
    /// several cells can share one object.
    /// </summary>
    public int[] symbolPointer { get; private set; }
    /// <summary>
    /// Pool size that InstanceOutcomeSymbols trims back toward after filling the grid.
    /// </summary>
    public int maxLimit;

    /// <summary>
    /// One-shot flag: SetSymbolsPosition clears it on the first xp symbol it places, so the star
    /// and sound play once per setting.
    /// </summary>
    public static bool showAwardStar = false;

    //============================================================================
    //  Mono behaviour functions
    //============================================================================
    private void OnEnable()
    {
        // The object-parameter SetSymbolsPosition handles both events and casts its argument to a
        // zero-based column index.
        EventManager.SingleReelStoppedEvent += SetSymbolsPosition;
        EventManager.ShowOutcomeSymbolsEvent += SetSymbolsPosition;

        // Sized to the grid at enable time; re-enabling resets every pointer to pool index 0.
        symbolPointer = new int[SlotMachineBase.rowCount * SlotMachineBase.columnCount];
    }

    //============================================================================
    //  Instance functions
    //============================================================================
    public void InstanceOutcomeSymbols(int[,] outcomeSymbols, ReelSpinningManager spinningManager)
    {
        int rowCount = SlotMachineBase.rowCount;
        int columnCount = SlotMachineBase.columnCount;

        if (positionsOffset == null)
        {
            positionsOffset = new float[SlotMachineBase.rowCount * SlotMachineBase.columnCount];
        }

        // Per symbol id, the symbolNames position where the search resumes, so two cells showing
        // the same symbol within this call get different pooled objects; the extra last slot
        // serves the xp and split symbols.
        int[] lastIndex = new int[spinningManager.symbolPrefabs.Length + 1];

        // Flat cell index, advanced once per row, so it walks column by column in the same order
        // as symbolPointer.
        int i = 0;
        for (int j = 0; j < columnCount; j++)
        {
            // groupStart is the last row already covered by a placed tall symbol in this column,
            // and lastSpecial is the id of the tall symbol being matched; both restart for each
            // column, so row 0 is never treated as covered.
            int groupStart = -1;
            int lastSpecial = -1;
            for (int k = 0; k < rowCount; k++)
            {
                // Ids below individualGroup.Length are regular symbols; individualGroup marks
                // those that always take one cell, and groupMemberCountPerReel gives how many rows
                // the symbol spans on this reel.
                if (outcomeSymbols[k, j] < SlotMachineBase.individualGroup.Length)
                {
                    if (SlotMachineBase.individualGroup[outcomeSymbols[k, j]])
                    {
                        positionsOffset[i] = 0;
                        GetSymbols(outcomeSymbols[k, j], spinningManager, lastIndex, i);
                    }
                    else
                    {
                        // A span of 0 on this reel means the symbol takes a single cell here.
                        if( SlotMachineBase.groupMemberCountPerReel[outcomeSymbols[k,j],j] == 0 )
                        {
                            positionsOffset[i] = 0;
                            GetSymbols(outcomeSymbols[k, j], spinningManager, lastIndex, i);
                        }
                        else
                        {
                            // Remembers the first tall symbol id seen since the last reset; the
                            // run below is counted against it.
                            if (lastSpecial == -1)
                            {
                                lastSpecial = outcomeSymbols[k, j];
                            }

                            int symbolToAppear = SlotMachineBase.groupMemberCountPerReel[outcomeSymbols[k, j], j];

                            // Row not yet covered: count consecutive rows from here, up to the
                            // full span, that hold the same tall symbol, stopping at the first row
                            // that differs or at the grid's end.
                            if (k > groupStart)
                            {
                                int count = 0;
                                for( int z=0; z<symbolToAppear; z++ )
                                {
                                    if( z+k < outcomeSymbols.GetLength(0) && outcomeSymbols[z+k,j] == lastSpecial )
                                    {
                                        count++;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                // Whole span visible: one object sits at this row with no offset,
                                // and the following symbolToAppear - 1 rows are marked covered.
                                if (count == symbolToAppear)
                                {
                                    GetSymbols(outcomeSymbols[k, j], spinningManager, lastIndex, i);
                                    positionsOffset[i] = 0;
                                    groupStart = k + symbolToAppear - 1;
                                }
                                else
                                {
                                    // Partial run, e.g. only two rows of a three-row symbol fit:
                                    // the object is still used, and its offset is chosen so the
                                    // visible rows line up.
                                    if (count > 0)
                                    {
                                        GetSymbols(outcomeSymbols[k, j], spinningManager, lastIndex, i);

                                        // This evaluates to 1 for any row count: an odd count
                                        // gives count % 2 = 1, and an even one gives (count + 1) %
                                        // 2 = 1.
                                        int centreMarkInterval = outcomeSymbols.GetLength(0) % 2;

                                        if (centreMarkInterval == 0)
                                        {
                                            centreMarkInterval = (outcomeSymbols.GetLength(0) + 1) % 2;
                                        }

                                        // Runs starting at row 2 or later keep offset 0. A run at
                                        // row 0 or 1 gets k minus the missing rows: rows 0-1 of a
                                        // three-row symbol give 0 - (3 - 2) = -1, which
                                        // SetSymbolsPosition turns into a lift of one row spacing.
                                        if (k > centreMarkInterval)
                                        {
                                            positionsOffset[i] = 0;
                                        }
                                        else
                                        {
                                            if (k <= centreMarkInterval)
                                            {
                                                positionsOffset[i] = k - (symbolToAppear - count);
                                            }
                                        }

                                        // Marks the rows of this run as covered; a one-row run
                                        // covers nothing further, so lastSpecial is cleared to let
                                        // the next row start its own run.
                                        groupStart = k + count - 1;
                                        if (groupStart == k)
                                        {
                                            lastSpecial = -1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Covered row: it has no object of its own, positioning skips it
                                // through the ignore offset, and it shares the pointer of the row
                                // above so per-cell calls still reach the tall symbol.
                                lastSpecial = -1;
                                positionsOffset[i] = ignore;
                                symbolPointer[i] = symbolPointer[i - 1];
                            }
                        }
                    }
                }
                else if (outcomeSymbols[k, j] >= SlotMachineBase.individualGroup.Length)
                {
                    positionsOffset[i] = 0;

                    // Ids at or above individualGroup.Length are special: xp and split use their
                    // own prefabs, while a random wild id encodes an ordinary symbol as
                    // randomWildId + id, so the prefab of the underlying symbol is used.
                    if (outcomeSymbols[k, j] == SlotMachineBase.xpSymbolId)
                    {
                        GetXpSymbols(outcomeSymbols[k, j], spinningManager, lastIndex, i);
                    }
                    else
                        if (outcomeSymbols[k, j] == SlotMachineBase.splitSymbolId)
                    {
                        GetSplitSymbol(outcomeSymbols[k, j], spinningManager, lastIndex, i);
                    }
                    else
                        if (outcomeSymbols[k, j] >= SlotMachineBase.randomWildId && outcomeSymbols[k, j] <= SlotMachineBase.randomWildId + SlotMachineBase.nSymbols)
                    {
                        GetSymbols(outcomeSymbols[k, j] - SlotMachineBase.randomWildId, spinningManager, lastIndex, i);
                    }
                    else
                    {
                        GetSymbols(outcomeSymbols[k, j], spinningManager, lastIndex, i);
                    }
                }

                i++;
            }
        }

        // Pool trimming: each pass removes one pooled object and renumbers the pointers.
        if (symbolScripts.Count > maxLimit)
        {
            int trim = symbolScripts.Count - maxLimit;
            int j = -1;
            for (int h = 0; h < trim; h++)
            {
                // Finds the highest pool index not referenced by any symbolPointer entry; j is set
                // only when the inner scan reaches the last pointer without a match.
                for (int k = 0; k < symbolScripts.Count; k++)
                {
                    for (i = 0; i < symbolPointer.Length; i++)
                    {
                        if (k == symbolPointer[i])
                        {
                            break;
                        }

                        if (i == symbolPointer.Length - 1)
                        {
                            j = k;
                        }
                    }
                }

                // Destroying the object and removing it from both lists keeps symbolScripts and
                // symbolNames aligned.
                Destroy(symbolScripts[j].gameObject);
                symbolScripts.RemoveAt(j);
                symbolNames.RemoveAt(j);

                // Every index above the removed one drops by one, so each cell keeps its object: a
                // pointer of 7 becomes 6 after index 5 is removed.
                for (i = 0; i < symbolPointer.Length; i++)
                {
                    if (symbolPointer[i] > j)
                    {

                        symbolPointer[i] = symbolPointer[i] - 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Instances the outcome symbols. This Function is for the cascading Game Type
    /// </summary>
    /// <param name="outcomeSymbols">Outcome symbols.</param>
    /// <param name="spinningManager">Spinning manager.</param>
    public void InstanceOutcomeSymbols(int[,] outcomeSymbols, ReelSpinningManager spinningManager, bool isCascading)
    {
        int rowCount = SlotMachineBase.rowCount;
        int columnCount = SlotMachineBase.columnCount;

        if (positionsOffset == null)
        {
            positionsOffset = new float[rowCount * columnCount];
        }

        // One slot per prefab index plus the shared last slot, as in the overload above.
        int[] lastIndex = new int[spinningManager.symbolPrefabs.Length + 1];

        for (int i = 0; i < columnCount; i++)
        {
            for (int j = 0; j < rowCount; j++)
            {
                // The cascading layout has no tall symbols: every cell gets its own object with
                // zero offset, using the same flat index as the other overload.
                int idx = i * rowCount + j;
                positionsOffset[idx] = 0;
                if (outcomeSymbols[j, i] == SlotMachineBase.xpSymbolId)
                {
                    GetXpSymbols(outcomeSymbols[j, i], spinningManager, lastIndex, idx);
                }
                else
                {
                    GetSymbols(outcomeSymbols[j, i], spinningManager, lastIndex, idx);
                }
            }
        }

        if (symbolScripts.Count > maxLimit)
        {
            int trim = symbolScripts.Count - maxLimit;
            int j = -1;
            for (int h = 0; h < trim; h++)
            {
                for (int k = 0; k < symbolScripts.Count; k++)
                {
                    for (int i = 0; i < symbolPointer.Length; i++)
                    {
                        if (k == symbolPointer[i])
                        {
                            break;
                        }

                        if (i == symbolPointer.Length - 1)
                        {
                            j = k;
                        }
                    }
                }

                Destroy(symbolScripts[j].gameObject);
                symbolScripts.RemoveAt(j);
                symbolNames.RemoveAt(j);

                for (int i = 0; i < symbolPointer.Length; i++)
                {
                    if (symbolPointer[i] > j)
                    {

                        symbolPointer[i] = symbolPointer[i] - 1;
                    }
                }
            }
        }
    }

    private void GetSymbols(int outcomeSymbol, ReelSpinningManager spinningManager, int[] lastIndex, int idx)
    {
        // In cascading mode, an id at or above ignore marks a cell that needs an object;
        // subtracting ignore recovers the prefab index, e.g. ignore + 4 gives prefab 4.
        if (outcomeSymbol >= ignore && SlotMachineBase.isCascading)
        {
            outcomeSymbol -= ignore;
        }
        else
            if( !SlotMachineBase.freshSpin )
        {
            return;
        }

        // Loops only to retry the search after skipping an object still in use; every other path
        // breaks out.
        while (true)
        {
            string symbolName = spinningManager.symbolPrefabs[outcomeSymbol].name;
            // The search starts after the last object taken for this symbol in the current call.
            int position = symbolNames.IndexOf(symbolName, lastIndex[outcomeSymbol]);

            if (position != -1)
            {
                // During a cascade refill other cells keep their objects, so a match already
                // pointed to by any cell is skipped and the search resumes past it. On a fresh
                // spin cells are being reassigned, so lastIndex alone keeps one call from handing
                // out an object twice.
                if( !SlotMachineBase.freshSpin )
                {
                    bool inUse = false;
                    for( int i=0; i<symbolPointer.Length; i++ )
                    {
                        if (symbolPointer[i] == position)
                        {
                            lastIndex[outcomeSymbol] = position + 1;
                            inUse = true;
                            break;
                        }
                    }

                    if (inUse)
                    {
                        continue;
                    }
                }


                symbolPointer[idx] = position;
                lastIndex[outcomeSymbol] = position + 1;
            }
            else
            {
                // No free object of this kind exists, so one is created under this transform at
                // its origin.
                GameObject symbol = Instantiate(spinningManager.symbolPrefabs[outcomeSymbol]);
                // Renamed to the prefab name so later IndexOf lookups find it; Unity's Instantiate
                // would otherwise append (Clone).
                symbol.name = symbolName;
                symbol.transform.parent = transform;
                symbol.transform.localPosition = Vector3.zero;
                symbol.transform.localScale = Vector3.one;
                symbolNames.Add(symbol.name);
                symbolScripts.Add(symbol.GetComponent<SymbolScript>());
                // The new object is last in the list, so the next search for this symbol starts
                // past it.
                lastIndex[outcomeSymbol] = symbolNames.Count;
                symbolPointer[idx] = symbolNames.Count - 1;
            }
            break;
        }
    }

    private void GetXpSymbols(int outcomeSymbol, ReelSpinningManager spinningManager, int[] lastIndex, int idx)
    {
        // xp symbols use the extra last slot of lastIndex rather than an id slot.
        int lastIndexIndex = lastIndex.Length - 1;
        // Outside a fresh spin, existing xp objects stay in place and nothing is assigned.
        if (!SlotMachineBase.freshSpin)
        {
            return;
        }

        string symbolName = spinningManager.xpSymbolPrefab.name;
        int position = symbolNames.IndexOf(symbolName, lastIndex[lastIndexIndex]);

        if (position != -1)
        {
            if (!SlotMachineBase.freshSpin)
            {
                for (int i = 0; i < symbolPointer.Length; i++)
                {
                    if (symbolPointer[i] == position)
                    {
                        lastIndex[lastIndexIndex] = position + 1;
                        return;
                    }
                }
            }

            symbolPointer[idx] = position;
            lastIndex[lastIndexIndex] = position + 1;
        }
        else
        {
            GameObject symbol = Instantiate(spinningManager.xpSymbolPrefab);
            symbol.transform.localScale = Vector3.one;
            symbol.name = symbolName;
            symbol.transform.parent = transform;
            symbol.transform.localPosition = Vector3.zero;
            symbolNames.Add(symbol.name);
            symbolScripts.Add(symbol.GetComponent<SymbolScript>());

            lastIndex[lastIndexIndex] = symbolNames.Count;
            symbolPointer[idx] = symbolNames.Count - 1;
        }
    }

    private void GetSplitSymbol(int outcomeSymbol, ReelSpinningManager spinningManager, int[] lastIndex, int idx)
    {
        // Same pattern as GetXpSymbols with the split prefab; both share the last lastIndex slot.
        int lastIndexIndex = lastIndex.Length - 1;
        if (!SlotMachineBase.freshSpin)
        {
            return;
        }

        string symbolName = spinningManager.splitSymbolPrefab.name;
        int position = symbolNames.IndexOf(symbolName, lastIndex[lastIndexIndex]);

        if (position != -1)
        {
            if (!SlotMachineBase.freshSpin)
            {
                for (int i = 0; i < symbolPointer.Length; i++)
                {
                    if (symbolPointer[i] == position)
                    {
                        lastIndex[lastIndexIndex] = position + 1;
                        return;
                    }
                }
            }

            symbolPointer[idx] = position;
            lastIndex[lastIndexIndex] = position + 1;
        }
        else
        {
            GameObject symbol = Instantiate(spinningManager.splitSymbolPrefab);
            symbol.transform.localScale = Vector3.one;
            symbol.name = symbolName;
            symbol.transform.parent = transform;
            symbol.transform.localPosition = Vector3.zero;
            symbolNames.Add(symbol.name);
            symbolScripts.Add(symbol.GetComponent<SymbolScript>());

            lastIndex[lastIndexIndex] = symbolNames.Count;
            symbolPointer[idx] = symbolNames.Count - 1;
        }
    }
    
    public void ShowFairyRandomWilds(Action callBack)
    {
        // Random wilds are shown only for the Fairy machine; for any other type the callback is
        // not invoked here.
        if (GameController.ControllerInstance.MachineType == MachineType.Fairy)
        {
            randomWildAdditions.ShowRandomWilds(this, callBack);
        }
    }

    /// <summary>
    /// Sets the symbols position. This Function is for non-cascading Gametype
    /// </summary>
    private void SetSymbolsPosition(object reelNumber)
    {
        int rowCount = SlotMachineBase.rowCount;
        // The event argument is a zero-based column; the cells of column c run from rowCount * c
        // to rowCount * c + rowCount - 1.
        int number = (int)reelNumber;

        if (SlotMachineBase.stickyWildColumn != null)
        {
            // A sticky wild column is covered by its overlay: on Geisha always, and during free
            // spins on JungleMadness, Gems and Mayan, its symbols are hidden and no scatter flash
            // runs.
            if (SlotMachineBase.stickyWildColumn[number] && (GameController.ControllerInstance.MachineType == MachineType.Geisha ||
                ((GameController.ControllerInstance.GameStates == GameStatesTypes.FreeSpin && (GameController.ControllerInstance.MachineType == MachineType.JungleMadness ||
                GameController.ControllerInstance.MachineType == MachineType.Gems ||
                GameController.ControllerInstance.MachineType == MachineType.Mayan) ) ) ))
            {
                for (int i = 0; i < rowCount; i++)
                {
                    int idx = rowCount * number + i;

                    symbolScripts[symbolPointer[idx]].gameObject.SetActive(false);
                }
                return;
            }
        }


        for (int i = 0; i < rowCount; i++)
        {
            int idx = rowCount * number + i;
            
            // On a cascade refill only marked cells (id >= ignore) move; the rest are already in
            // place.
            if (!SlotMachineBase.freshSpin && SlotMachineBase.spinOutcomeSymbols[i, number] < ignore && SlotMachineBase.isCascading)
            {
                continue;
            }

            // Covered cells are skipped, because the tall symbol is placed from its top cell.
            if (positionsOffset[idx] == ignore)
            {
                continue;
            }

            Vector3 pos = ReelSpinningManager.visibleSymbolsPosition[idx];

            // Positive offsets move the symbol down and negative ones up, in steps of gap *
            // s_scale; e.g. offset -1 with gap 2 and s_scale 0.5 raises y by 1.
            pos.y += -(positionsOffset[idx]) * ReelSpinningManager.gap * ReelSpinningManager.s_scale;

            symbolScripts[symbolPointer[idx]].thisTransform.position = pos;

            // The star and xp sound play only for the first xp symbol placed after showAwardStar
            // is set, because the flag is cleared here.
            if (SlotMachineBase.spinOutcomeSymbols != null && SlotMachineBase.spinOutcomeSymbols[i,number] == SlotMachineBase.xpSymbolId && PoolManager.showAwardStar )
            {
                PoolManager.showAwardStar = false;
                
                StarAwardManager.ShowStar(pos, false);
                Audiomanager.Audio.PlaySfx(SFX.XpTravel);
            }

            symbolScripts[symbolPointer[idx]].gameObject.SetActive(true);

            if (SlotMachineBase.isCascading)
            {
                Rigidbody2D symbol = symbolScripts[symbolPointer[idx]].GetComponent<Rigidbody2D>();
                // Cosines lie in [-1, 1], so gravity ends between 3 and 5 and differs by column
                // and row; column 0, row 0 gives 4 - cos(-1) ≈ 3.46.
                symbol.gravityScale = 4 - Mathf.Cos(number - Mathf.Cos(i));
                symbol.isKinematic = false;
            }

        }

        // Runs after all rows of this reel are placed, once per reel stop that is not hidden by a
        // sticky wild.
        ShowScatterFlash(number);
    }
    /// <summary>
    /// Sets the symbols position. This Function is for the cascading Game Type
    /// </summary>
    public void SetSymbolsPosition(int[,] iOutcome)
    {
        int rowCount = SlotMachineBase.rowCount;
        int columnCount = SlotMachineBase.columnCount;

        // Unlike the per-reel handler, this places every column at once and does not activate
        // objects, show the xp star or run the scatter flash.
        for (int i = 0; i < columnCount; i++)
        {
            for (int j = 0; j < rowCount; j++)
            {
                int idx = rowCount * i + j;
                if (!SlotMachineBase.freshSpin && iOutcome[j, i] < ignore && SlotMachineBase.isCascading)
                {
                    continue;
                }

                if (positionsOffset[idx] == ignore)
                {
                    continue;
                }

                Vector3 pos = ReelSpinningManager.visibleSymbolsPosition[idx];

                pos.y += -(positionsOffset[idx]) * ReelSpinningManager.gap * ReelSpinningManager.s_scale;

                symbolScripts[symbolPointer[idx]].thisTransform.position = pos;

                if(SlotMachineBase.isCascading)
                {
                    Rigidbody2D symbol = symbolScripts[symbolPointer[idx]].GetComponent<Rigidbody2D>();
                    // Same gravity formula as the per-reel handler, with i as the column and j as
                    // the row.
                    symbol.gravityScale = 4 - Mathf.Cos(i - Mathf.Cos(j));
                    symbol.isKinematic = false;
                }
            }
        }
    }

    /// <summary>
    /// number is a flat cell index; offset is added to the cell's resting position.
    /// </summary>
    public void SetSingleSymbolPosition(int number, Vector3 offset)
    {
        int rowCount = SlotMachineBase.rowCount;
        Vector3 pos = Vector3.zero;

        // Covered cells keep their position; any other cell returns to its resting place shifted
        // by offset.
        if (positionsOffset[number] != ignore)
        {
            pos = ReelSpinningManager.visibleSymbolsPosition[number];
            pos.y += -(positionsOffset[number]) * ReelSpinningManager.gap * ReelSpinningManager.s_scale;
            symbolScripts[symbolPointer[number]].thisTransform.position = offset + pos;
        }

        if (number % rowCount == 0)
        {
            Vector3 newPos = symbolScripts[symbolPointer[number]].thisTransform.position;
            newPos.y += ReelSpinningManager.gap * ReelSpinningManager.s_scale;
        }
        else
            if ((number + 1 - rowCount) >= 0 &&
            ((number + 1 - rowCount) % rowCount) == 0)
            {
                pos = ReelSpinningManager.visibleSymbolsPosition[number];
                pos.y -= ReelSpinningManager.gap * ReelSpinningManager.s_scale;
            }
    }

    public void ResetPositions(int reelID)
    {
        for (int i = 0; i < SlotMachineBase.rowCount; i++)
        {
            Vector3 pos = Vector3.zero;
            // reelID is one-based here: reel 2 with three rows resets cells 3, 4 and 5.
            int number = SlotMachineBase.rowCount * (reelID - 1) + i;
            if (positionsOffset[number] != ignore)
            {
                pos = ReelSpinningManager.visibleSymbolsPosition[number];
                pos.y += -(positionsOffset[number]) * ReelSpinningManager.gap * ReelSpinningManager.s_scale;
                symbolScripts[symbolPointer[number]].thisTransform.position = pos;
            }
        }
    }
    //============================================================================
    //  Animation functions
    //============================================================================
    public void DullSymbol(int symbolNumber)
    {
        symbolScripts[symbolPointer[symbolNumber]].ActiveSprite();
    }

    #region Random Wild Fairy

    public void PlayRandomWildAnimation(int pointerIdx)
    {
        symbolScripts[symbolPointer[pointerIdx]].PlayRandomWildAnimation();
    }

    public void HideRandomWild()
    {
        // Called on every cell, so an object shared by the cells of a tall symbol receives the
        // call more than once.
        for( int i=0; i<symbolPointer.Length; i++ )
        {
            symbolScripts[symbolPointer[i]].StopRandomWildAnimation();
        }
    }

    #endregion // Random Wild Fairy

    #region expanding wild

    public void ShowExpandingWild(int columnNumber)
    {
        if (SlotMachineBase.stickyWildColumn != null)
        {
            if (SlotMachineBase.stickyWildColumn[columnNumber])
            {
                return;
            }
        }

        bool wildPresent = false;
        for (int i = 0; i < SlotMachineBase.rowCount; i++)
        {
            // Only a column containing symbol id 0 can expand.
            if (SlotMachineBase.spinOutcomeSymbols[i,columnNumber] == 0)
            {
                wildPresent = true;
                break;
            }
        }

        if (!wildPresent)
        {
            return;
        }
        // The column must also belong to at least one entry in matchData; the first such entry
        // shows the overlay and hides the symbols under it after 0.2 s.
        for (int i = 0; i < SlotMachineBase.matchData.Count; i++)
        {
            if (SlotMachineBase.matchData[i].matching.Get(columnNumber))
            {
                expandingWildAdditions.ShowExpandingWild(columnNumber);
                StartCoroutine(HideBackgroundSymbols(columnNumber));
                break;
            }
        }
    }

    public void HideExpandingWild(int columnNumber)
    {
        // -1 hides every column except sticky ones, whose overlays are left to the sticky-wild
        // methods.
        if (columnNumber == -1)
        {
            for (int i = 0; i < SlotMachineBase.columnCount; i++)
            {
                if (SlotMachineBase.stickyWildColumn != null)
                {
                    if (SlotMachineBase.stickyWildColumn[i])
                    {
                        continue;
                    }
                }
                expandingWildAdditions.HideExpandingWild(i);
            }
        }
        else
        {
            if (SlotMachineBase.stickyWildColumn != null)
            {
                if (SlotMachineBase.stickyWildColumn[columnNumber])
                {
                    return;
                }
            }
            expandingWildAdditions.HideExpandingWild(columnNumber);
        }
    }

    public void ShowStickyExpandingWild(int columnNumber, bool isGeisha = true)
    {
        // Acts only on sticky columns, showing the Geisha or Samurai overlay and hiding the
        // symbols below after 0.2 s.
        if (SlotMachineBase.stickyWildColumn != null)
        {
            if (SlotMachineBase.stickyWildColumn[columnNumber])
            {
                if (isGeisha)
                {
                    expandingWildAdditions.ShowGeisha(columnNumber);
                }
                else
                {
                    expandingWildAdditions.ShowSamurai(columnNumber);
                }
                StartCoroutine(HideBackgroundSymbols(columnNumber));
            }
        }
    }

    public void ShowStickyWild(int columnNumber, bool isGeisha)
    {
        if (SlotMachineBase.stickyWildColumn != null)
        {
            if (SlotMachineBase.stickyWildColumn[columnNumber])
            {
                expandingWildAdditions.ShowStickyWild(columnNumber);
                StartCoroutine(HideBackgroundSymbols(columnNumber));
            }
        }
    }

    /// <summary>
    /// Unlike ShowStickyWild, this has no sticky check and does not hide the symbols underneath.
    /// </summary>
    public void ShowStopAnimation(int columnNumber)
    {
        expandingWildAdditions.ShowStickyWild(columnNumber);
    }

    public void HideStickyWild(int columnNumber)
    {
        if (SlotMachineBase.stickyWildColumn != null)
        {
            // Nothing happens while stickyWildColumn is null; -1 clears all columns and brings
            // their symbols back after 0.4 s.
            if (columnNumber == -1)
            {
                for (int i = 0; i < SlotMachineBase.columnCount; i++)
                {
                    expandingWildAdditions.HideStickyWild(i);
                    StartCoroutine(ShowBackgroundSymbols(i));
                }
            }
            else
            {
                expandingWildAdditions.HideStickyWild(columnNumber);
                StartCoroutine(ShowBackgroundSymbols(columnNumber));
            }
        }
    }

    public void HideStopAnimation(int columnNumber)
    {
        // Hides overlays without reactivating symbols, whatever stickyWildColumn holds.
        if (columnNumber == -1)
        {
            for (int i = 0; i < SlotMachineBase.columnCount; i++)
            {
                expandingWildAdditions.HideStickyWild(i);
            }
        }
        else
        {
            expandingWildAdditions.HideStickyWild(columnNumber);
        }
    }

    public void HideStickyExpandingWild(int columnNumber)
    {
        if (SlotMachineBase.stickyWildColumn != null)
        {
            // With -1 only sticky columns are cleared; an explicit column is cleared without
            // checking that it is sticky.
            if (columnNumber == -1)
            {
                for (int i = 0; i < SlotMachineBase.columnCount; i++)
                {
                    if (SlotMachineBase.stickyWildColumn[i])
                    {
                        expandingWildAdditions.HideStickyExpandingWild(i);
                        StartCoroutine(ShowBackgroundSymbols(i));
                    }
                }
            }
            else
            {
                expandingWildAdditions.HideStickyExpandingWild(columnNumber);
                StartCoroutine(ShowBackgroundSymbols(columnNumber));
            }
        }
    }

    IEnumerator ShowBackgroundSymbols(int columnNumber)
    {
        // Pointers are read after the delay, so the objects shown are those the cells point to at
        // that moment.
        yield return new WaitForSeconds(.4f);
        int rowCount = SlotMachineBase.rowCount;
        int i = 0;
        while (i < rowCount)
        {
            symbolScripts[symbolPointer[i + rowCount * columnNumber]].gameObject.SetActive(true);
            i++;
        }
    }

    IEnumerator HideBackgroundSymbols(int columnNumber)
    {
        yield return new WaitForSeconds(.2f);
        int rowCount = SlotMachineBase.rowCount;
        int i = 0;
        while (i < rowCount)
        {
            symbolScripts[symbolPointer[i + rowCount * columnNumber]].gameObject.SetActive(false);
            i++;
        }
    }
    #endregion // expanding wild
    private void ShowScatterFlash(int columnNumber)
    {
        // The counter advances even when there is no outcome, so every call still flips the sound
        // parity.
        scatterSoundCount++;
        if( SlotMachineBase.spinOutcomeSymbols == null)
        {
            return;
        }

        for (int i = 0; i < SlotMachineBase.rowCount; i++)
        {
            int outcomeSymbol = SlotMachineBase.spinOutcomeSymbols[i, columnNumber];
            // Strips the cascade marker before comparing with scatterId and bonusId; an id exactly
            // equal to ignore is left as is.
            if (outcomeSymbol > ignore)
            {
                outcomeSymbol-=ignore;
            }

            if( outcomeSymbol == SlotMachineBase.scatterId || outcomeSymbol == SlotMachineBase.bonusId )
            {
                symbolScripts[symbolPointer[SlotMachineBase.rowCount * columnNumber + i]].ShowFlashScatter();

                {
                    // Sound plays only on odd-numbered calls, once per scatter or bonus cell in
                    // the column: the reels stopping first and third can sound, the second cannot.
                    if (scatterSoundCount % 2 == 1)
                    {
                        Audiomanager.Audio.PlaySfx(SFX.ScatterFlash);
                    }
                }
            }
        }
    }

    #region OnReel Bonus Transition
    public Transform GetSymbolTransform(int symbolPointerIdx)
    {
        return symbolScripts[symbolPointer[symbolPointerIdx]].thisTransform;
    }

    public void ShowOnReelBonusTransition(int symbolPointerIdx)
    {
        symbolScripts[symbolPointer[symbolPointerIdx]].ShowOnReelBonusTransition();
    }

    public void HideOnReelBonusTransition(int symbolPointerIdx)
    {
        symbolScripts[symbolPointer[symbolPointerIdx]].HideOnReelBonusTransition();
    }
    #endregion // OnReel Bonus
    //  Individual symbols anim
    #region Animation for Matching Symbol
    public void PlayAnimation(int symbolPointerIdx)
    {
        symbolScripts[symbolPointer[symbolPointerIdx]].PlayEffects();
        symbolScripts[symbolPointer[symbolPointerIdx]].DeactiveSprite();
    }

    public void PlaySplitAnimation(int symbolPointerIdx)
    {
        symbolScripts[symbolPointer[symbolPointerIdx]].PlaySplitAnimation();
    }

    public void StopAnimation(int symbolNumber)
    {
        symbolScripts[symbolPointer[symbolNumber]].StopEffects();
        if (GameController.ControllerInstance.MachineType == MachineType.Gladiator)
        {
            symbolScripts[symbolPointer[symbolNumber]].StopSplitAnimation();
        }
    }

    public void StopAllAnimation()
    {
        for (int i = 0; i < symbolPointer.Length; i++)
        {
            symbolScripts[symbolPointer[i]].StopEffects();
            symbolScripts[symbolPointer[i]].DeactiveSprite();
            if (GameController.ControllerInstance.MachineType == MachineType.Gladiator)
            {
                symbolScripts[symbolPointer[i]].StopSplitAnimation();
            }
        }
    }

    public bool IsPlaying(int symbolNumber)
    {
        return symbolScripts[symbolPointer[symbolNumber]].isPlaying();
    }
    #endregion  // Animation for Matching Symbol

    /// <summary>
    /// Resets the symbol positions.
    /// This function is called when the game end before starting the next game
    /// </summary>
    public void ResetSymbolPositions()
    {
        MachineType machine = GameController.ControllerInstance.MachineType;
        // An empty pool means symbolPointer refers to no objects yet, so there is nothing to
        // reset.
        if (symbolScripts.Count == 0)
        {
            return;
        }

        // Overlays are hidden before symbol state changes: expanding wilds on Geisha and Gold,
        // stop animations on SnowPrincess outside free spins, and random wilds on Fairy.
        if (machine == MachineType.Geisha ||
            machine == MachineType.Gold)
        {
            HideExpandingWild(-1);
        }

        if (GameController.ControllerInstance.GameStates != GameStatesTypes.FreeSpin)
        {
            if (machine == MachineType.SnowPrincess)
            {
                HideStopAnimation(-1);
            }
        }

        if (machine == MachineType.Fairy)
        {
            HideRandomWild();
        }

        for (int i = 0; i < symbolPointer.Length; i++)
        {

            // Cascading symbols are frozen and reshown so physics from the last drop cannot move
            // them; on Geisha, JungleMadness and Mayan, non-cascading symbols stay hidden until
            // the next placement.
            if (SlotMachineBase.isCascading)
            {
                Rigidbody2D symbol = symbolScripts[symbolPointer[i]].GetComponent<Rigidbody2D>();
                symbol.isKinematic = true;
                symbol.gravityScale = 0;
                symbol.velocity = Vector2.zero;
                symbolScripts[symbolPointer[i]].gameObject.SetActive(true);
            }
            else
            {
                if (machine == MachineType.Geisha ||
                    machine == MachineType.JungleMadness ||
                    machine == MachineType.Mayan)
                {
                    symbolScripts[symbolPointer[i]].gameObject.SetActive(false);
                }
            }
            // Every used object is parked at this transform's origin until the next positioning
            // call.
            symbolScripts[symbolPointer[i]].thisTransform.localPosition = Vector3.zero;
        }


    }

    public void ResetMatchedSymbolPositions()
    {
        int columnCount = SlotMachineBase.columnCount;
        int rowCount = SlotMachineBase.rowCount;

        if (symbolScripts.Count == 0)
        {
            return;
        }

        for (int i = 0; i < columnCount; i++)
        {
            // Collects this column's pointers so they can be reordered with matched cells moved to
            // the front.
            int[] tempOffset = new int[rowCount];
            for (int j = 0; j < rowCount; j++)
            {
                // A matched cell (outcome id >= ignore) has its object frozen and parked, and its
                // pointer is tagged by adding ignore; this needs every pool index to stay below
                // ignore.
                if (SlotMachineBase.spinOutcomeSymbols[j, i] >= ignore)
                {
                    Rigidbody2D symbol = symbolScripts[symbolPointer[i * rowCount + j]].GetComponent<Rigidbody2D>();
                    symbol.isKinematic = true;
                    symbol.gravityScale = 0;
                    symbol.velocity = Vector2.zero;
                    symbolScripts[symbolPointer[i * rowCount + j]].thisTransform.localPosition = Vector3.zero;
                    symbolPointer[i * rowCount + j] += ignore;
                }
                tempOffset[j] = symbolPointer[i * rowCount + j];
            }
            // ShiftArray moves tagged pointers to the lowest rows and slides the others toward
            // higher rows, keeping their order within both groups; the loop below then removes the
            // tag.
            tempOffset = ShiftArray(tempOffset);
            for (int j = 0; j < rowCount; j++)
            {
                symbolPointer[i * rowCount + j] = tempOffset[j];
                if (tempOffset[j] >= ignore)
                {
                    symbolPointer[i * rowCount + j] -= ignore;
                }
            }
        }
    }

    private IEnumerator DeactivateSymbol(int idx)
    {
        symbolScripts[symbolPointer[idx]].StopEffects();
        yield return null;
        symbolScripts[symbolPointer[idx]].gameObject.SetActive(false);
    }

    private int[] ShiftArray(int[] array)
    {
        int rowCount = SlotMachineBase.rowCount;
        // Copies the first rowCount entries, so the caller's array is not reordered in place.
        int[] tempArray = new int[rowCount];

        for (int i = 0; i < rowCount; i++)
        {
            tempArray[i] = array[i];
        }

        // Each tagged entry moves to the first untagged slot before it, and the entries in between
        // shift up one index. With T tagged, [a, b, T] becomes [T, a, b], and [T1, a, T2] becomes
        // [T1, T2, a].
        for (int i = 0; i < rowCount; i++)
        {
            if (tempArray[i] >= ignore)
            {
                for (int j = 0; j < i; j++)
                {
                    if (tempArray[j] >= ignore)
                    {
                        continue;
                    }

                    int tempNumber = tempArray[j];
                    tempArray[j] = tempArray[i];
                    for (int k = i; k > j + 1; k--)
                    {
                        tempArray[k] = tempArray[k - 1];
                    }
                    tempArray[j + 1] = tempNumber;
                    break;
                }
            }
        }
        return tempArray;
    }

    #region Disable
    private void OnDisable()
    {
        // Mirrors OnEnable, so a disabled pool no longer receives reel events.
        EventManager.SingleReelStoppedEvent -= SetSymbolsPosition;
        EventManager.ShowOutcomeSymbolsEvent -= SetSymbolsPosition;
    }
    #endregion
}
