namespace Model.Machine
{
    /// <summary>
    /// Produces the outcome of one spin: fills SlotMachineBase.spinOutcomeSymbols [row, column] and
    /// returns the symbols under every payline, [payline, column], for the matchers.
    /// </summary>
    public interface ISpinOutcome
    {
        int[,] GetPaylinesCurrentSpin();
    }
}
