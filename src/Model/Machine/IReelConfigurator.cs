namespace Model.Machine
{
    /// <summary>
    /// Builds the reel strips of one math model into SlotMachineBase.reelConfiguration. The setup
    /// runs once when the machine is set up and again before every spin.
    /// </summary>
    public interface IReelConfigurator
    {
        void ReelConfigurationSetup();
        void ShuffleList(ref int[] reel, int reelNumber);
    }
}
