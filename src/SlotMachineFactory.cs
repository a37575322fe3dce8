using System.Collections.Generic;
using Model.Machine;
using Network.Data;

/// <summary>
/// Builds the parts of a machine: its controller and loader, its music, and from the math model
/// the payline set, reel strips, spin outcome, payline matcher and extra-symbol calculators.
/// </summary>
public static class SlotMachineFactory
{
    public static ControllerAbstract CreateController(MachineType machine)
    {
        ControllerAbstract controller;
        switch (machine)
        {
            case MachineType.Atlantis:
                controller = new AtlantisController();
                break;
            case MachineType.Classic:
                controller = new ClassicController();
                break;
            case MachineType.Cleopatra:
                controller = new CleaopatraController();
                break;
            case MachineType.Fairy:
                controller = new FairyController();
                break;
            case MachineType.Geisha:
                controller = new GeishaController();
                break;
            case MachineType.Gems:
                controller = new GemsController();
                break;
            case MachineType.Gladiator:
                controller = new GladiatorController();
                break;
            case MachineType.Gold:
                controller = new GoldController();
                break;
            case MachineType.IndianRichSpirit:
                controller = new IndianRichSpiritController();
                break;
            case MachineType.JungleMadness:
                controller = new JungleMadnessController();
                break;
            case MachineType.KillerCats:
                controller = new KillerCatsController();
                break;
            case MachineType.Mayan:
                controller = new MayanController();
                break;
            default:
                controller = new Controller();
                break;
        }
        controller.MachineType = machine;
        controller.currentMachine = new SlotMachine(machine);
        return controller;
    }

    /// <summary>
    /// Machines come from the Resources folders, as Constants says, or from downloads when the game
    /// runs against a server of its own (local mode, the SLOTS_SERVER setting).
    /// </summary>
    public static IMachineLoader GetMachineLoader(MachineType machine)
    {
        if (Constants.LoadMachinesFromResources && Constants.IsProduction)
            return new OfflineMachineLoader();
        return new OnlineMachineLoader();
    }

    /// <summary>
    /// The machine's own music, played again when a bonus game hands back to the reels.
    /// </summary>
    public static void PlaySound(MachineType machine)
    {
        Audiomanager.Audio.PlayMusic(GetThemeMusic(machine));
    }

    public static void PlayBonusSound(MachineType machine)
    {
        Audiomanager.Audio.PlayMusic(GetBonusMusic(machine));
    }

    public static void StopBonusSound(MachineType machine)
    {
        Audiomanager.Audio.StopMusic(GetBonusMusic(machine));
    }

    /// <summary>
    /// Visible rows of each column. Every machine shows a full window of rowCount rows.
    /// </summary>
    public static int[] GetRowCount(MachineType machine)
    {
        int[] rows = new int[SlotMachineBase.columnCount];
        for (int column = 0; column < rows.Length; column++)
        {
            rows[column] = SlotMachineBase.rowCount;
        }
        return rows;
    }

    /// <summary>
    /// First visible row of each column. Every machine's window starts at the top row.
    /// </summary>
    public static int[] GetRowStartIndex(MachineType machine)
    {
        return new int[SlotMachineBase.columnCount];
    }

    public static PaylineConfigurator PayLineConfigObj(MathModelServerData data, int modelNumber)
    {
        return new PaylineConfigurator(data.allPaylines, data.PaylineGroup);
    }

    /// <summary>
    /// Split reels, fixed strips, expanding wilds, stacked groups, or plain shuffled reels, in that
    /// order of the model's flags.
    /// </summary>
    public static IReelConfigurator ReelConfigObj(MathModelServerData data, int modelNumber)
    {
        MathModelServerData.MathData math = data[modelNumber];
        if (math.hasSplitMultiple)
            return new ReelConfiguratorSplitMultiple(math.splitDoubleSymbol.value, math.splitTripleSymbol.value);
        if (math.ReelConfigSymbol.GetLength(0) > 0)
            return new ReelConfiguratorGeneral(math.ReelConfigSymbol.value);
        if (math.hasExpandingWild || math.hasConditionalExpandingWild)
            return new ReelConfiguratorExpanding();
        if (math.nGroupSymbols > 0 || math.isGroupWild || math.isNudgeWild)
            return new ReelConfiguratorStacked(math.nGroupSymbols, math.isGroupWild, math.isNudgeWild);
        return new ReelConfiguratorBasic();
    }

    public static ISpinOutcome SpinOutcomeObj(MathModelServerData data, int modelNumber)
    {
        return new SpinOutcomeBase(data, modelNumber);
    }

    /// <summary>
    /// The calculators run in this order after matching, each on the cells still unclaimed. Scatters
    /// and XP symbols never go on sticky wild columns, which are covered by overlays. Gladiator's
    /// multiplier ladder runs in its free-spin models, where the multiplier pays.
    /// </summary>
    public static List<IExtraSymbolCalculator> ExtraSymbolCalculation(MathModelServerData data, int modelNumber, MachineType machine)
    {
        MathModelServerData.MathData math = data[modelNumber];
        List<int> stickyColumns = new List<int>();
        if (SlotMachineBase.stickyWildColumn != null)
        {
            for (int column = 0; column < SlotMachineBase.stickyWildColumn.Length; column++)
            {
                if (SlotMachineBase.stickyWildColumn[column])
                    stickyColumns.Add(column);
            }
        }

        List<IExtraSymbolCalculator> calculators = new List<IExtraSymbolCalculator>();
        if (math.hasSplitSymbol)
            calculators.Add(new GladiatorSplitSymbolCalculator());
        if (math.hasExternalScatter)
            calculators.Add(new ExternalScatterCalculator(stickyColumns));
        if (math.hasSpecialSymbol)
            calculators.Add(new SpecialSymbolCalculator());
        calculators.Add(new XpSymbolCalculator(stickyColumns));
        if (machine == MachineType.Gladiator && modelNumber > 0)
            calculators.Add(new GladiatorMultiplierCalculator());
        return calculators;
    }

    /// <summary>
    /// Split symbols need their own matcher; otherwise the match direction decides, and left
    /// matching uses the machine's own wild rules or, for all-ways machines, the suffix tree.
    /// </summary>
    public static AbstractMatcher GetMatcher(PayoutCalculation payoutCalculation, MathModelServerData data, int modelNumber, MachineType machine)
    {
        if (data[modelNumber].hasSplitMultiple)
            return new SplitMultipleLeftMatcher(payoutCalculation);
        switch (data.matchingDirection)
        {
            case MatchDirection.Right:
                return new RightMatcher(payoutCalculation);
            case MatchDirection.Both:
                return new LeftRightMatcher(payoutCalculation);
            case MatchDirection.Consecutive:
                return new ConsecutiveMatcher(payoutCalculation);
        }
        switch (machine)
        {
            case MachineType.Buffalo:
                return new BuffaloLeftMatcher(payoutCalculation);
            case MachineType.Classic:
                return new ClassicLeftMatcher(payoutCalculation);
            case MachineType.Gladiator:
                return new GladiatorLeftMatcher(payoutCalculation);
            case MachineType.IndianRichSpirit:
                return new RichSpiritLeftMatcher(payoutCalculation);
        }
        if (data.allPaylines)
            return new AllPaylineLeftMatcher(payoutCalculation);
        return new LeftMatcher(payoutCalculation);
    }

    private static Music GetThemeMusic(MachineType machine)
    {
        switch (machine)
        {
            case MachineType.Atlantis:
            case MachineType.Fairy:
                return Music.FairySpin;
            case MachineType.Geisha:
                return Music.FairySpin2;
            case MachineType.Classic:
            case MachineType.IndianRichSpirit:
            case MachineType.Mayan:
                return Music.AncientSpin;
            case MachineType.Cleopatra:
            case MachineType.Gladiator:
            case MachineType.Gold:
                return Music.AncientSpin2;
            case MachineType.Gems:
                return Music.Cascade4;
            case MachineType.Vampire:
                return Music.HorrorSpin;
            default:
                return Music.NormalSpin3;
        }
    }

    /// <summary>
    /// The music the machine's bonus game plays.
    /// </summary>
    private static Music GetBonusMusic(MachineType machine)
    {
        switch (machine)
        {
            case MachineType.Atlantis:
            case MachineType.Fairy:
                return Music.Pearl;
            case MachineType.Vampire:
                return Music.Creepy;
            default:
                return Music.Bonus_bgm1;
        }
    }
}
