using System;
using System.Collections.Generic;

/// <summary>
/// The economy tables: bet steps, the highest bet step each level allows, XP thresholds, level-up
/// bonuses, machine unlocks and celebration rewards. Tables by level are indexed by level - 1 and
/// run to the top level, Constants.MAX_LEVEL_SAVED.
/// </summary>
public class EconomyData
{
    private const int levelCount = Constants.MAX_LEVEL_SAVED;

    /// <summary>
    /// Bet per line for the line machines (total = per line x paylines). With 50 lines the totals
    /// run 5K, 10K, 25K ... 10M.
    /// </summary>
    public long[] BetPerLine = { 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000 };
    /// <summary>
    /// Bet per line for the 1000-line machines (JungleMadness, Buffalo): the same totals.
    /// </summary>
    public long[] AllPaylinesBetPerLine = { 5, 10, 25, 50, 100, 250, 500, 1000, 2500, 5000, 10000 };
    /// <summary>
    /// Mayan steps, of which BetHandler takes x 250 as the total and x 250 / 1000 as the per-line
    /// bet; all are multiples of 4 so that division is exact. The same totals again.
    /// </summary>
    public long[] MayanBetPerLine = { 20, 40, 100, 200, 400, 1000, 2000, 4000, 10000, 20000, 40000 };

    public long[] maxBetPerLine;
    public long[] AllPaylinesMaxBetPerLine;
    public long[] MayanPaylinesMaxBetPerLine;
    public long[] defaultBet;

    public double[] xpForNextLevel;
    public long[] LevelUpBonus;

    /// <summary>
    /// The machine a level unlocks. Cleopatra is open from the start; the others follow the lobby
    /// order.
    /// </summary>
    public Dictionary<int, MachineType> MachineUnlock = new Dictionary<int, MachineType>
    {
        { 1, MachineType.Cleopatra },
        { 3, MachineType.Atlantis },
        { 5, MachineType.Classic },
        { 7, MachineType.Fairy },
        { 9, MachineType.WildSafari },
        { 12, MachineType.Vampire },
        { 15, MachineType.Geisha },
        { 18, MachineType.Gladiator },
        { 21, MachineType.Pirate },
        { 25, MachineType.Gold },
        { 30, MachineType.JungleMadness },
        { 35, MachineType.Mayan },
        { 40, MachineType.Unicorn },
        { 45, MachineType.IndianRichSpirit },
        { 50, MachineType.Buffalo },
        { 55, MachineType.KillerCats },
        { 60, MachineType.Gems },
        { 65, MachineType.SnowPrincess },
    };

    /// <summary>
    /// Reward per celebration, times the total bet, indexed by (int)WinCelebration: UltimateWin,
    /// MegaWin, BigWin, FiveOfaKind, FourOfaKind.
    /// </summary>
    public float[] celebrationRewardConstant = { 2f, 1f, 0.5f, 0.4f, 0.2f };

    /// <summary>
    /// The first level at which each bet step may be the level's highest bet.
    /// </summary>
    private static readonly int[] betStepLevel = { 1, 1, 1, 5, 10, 20, 35, 50, 75, 100, 150 };

    /// <summary>
    /// Purchases needed for each loyalty level, 1 to 8.
    /// </summary>
    private static readonly int[] loyaltyPurchases = { 0, 1, 3, 5, 10, 20, 35, 50 };

    public EconomyData()
    {
        maxBetPerLine = new long[levelCount];
        AllPaylinesMaxBetPerLine = new long[levelCount];
        MayanPaylinesMaxBetPerLine = new long[levelCount];
        defaultBet = new long[levelCount];
        for (int level = 1; level <= levelCount; level++)
        {
            int step = GetHighestBetStep(level);
            maxBetPerLine[level - 1] = BetPerLine[step];
            AllPaylinesMaxBetPerLine[level - 1] = AllPaylinesBetPerLine[step];
            MayanPaylinesMaxBetPerLine[level - 1] = MayanBetPerLine[step];
            defaultBet[level - 1] = BetPerLine[step];
        }
    }

    /// <summary>
    /// Cumulative XP to leave each level; a spin earns its total bet in XP. The top level's
    /// threshold cannot be reached, so the level stops there.
    /// </summary>
    public void Set_XP()
    {
        xpForNextLevel = new double[levelCount];
        double total = 0;
        for (int level = 1; level < levelCount; level++)
        {
            total += Math.Round(250000d * Math.Pow(level, 1.5d) / 1000d) * 1000d;
            xpForNextLevel[level - 1] = total;
        }
        xpForNextLevel[levelCount - 1] = double.MaxValue;
    }

    /// <summary>
    /// Coins for reaching each level: ten spins at the level's highest 50-line bet plus 50K per
    /// level.
    /// </summary>
    public void Set_LevelBonus()
    {
        LevelUpBonus = new long[levelCount];
        for (int level = 1; level <= levelCount; level++)
        {
            LevelUpBonus[level - 1] = BetPerLine[GetHighestBetStep(level)] * 50 * 10 + 50000L * level;
        }
    }

    /// <summary>
    /// Loyalty level (1 to 8) for a number of in-app purchases.
    /// </summary>
    public int GetLoyaltyReward(int iapCount)
    {
        int loyalty = 1;
        for (int i = 1; i < loyaltyPurchases.Length; i++)
        {
            if (iapCount >= loyaltyPurchases[i])
            {
                loyalty = i + 1;
            }
        }
        return loyalty;
    }

    private static int GetHighestBetStep(int level)
    {
        int step = 0;
        for (int i = 0; i < betStepLevel.Length; i++)
        {
            if (level >= betStepLevel[i])
            {
                step = i;
            }
        }
        return step;
    }
}
