namespace Model.Machine
{
    /// <summary>
    /// Kind of win a spin produced. The celebrated kinds come first because their values index the
    /// five-entry celebration arrays (saved counts, saved rewards, reward constants).
    /// </summary>
    public enum WinCelebration
    {
        UltimateWin = 0,
        MegaWin = 1,
        BigWin = 2,
        FiveOfaKind = 3,
        FourOfaKind = 4,
        NormalWin = 5,
        SpecialWin = 6,
    }
}
