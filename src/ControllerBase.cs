using Network.Data;

public class ControllerBase
{
    private MachineType machineType;

    public float totalBet = 0;							// Total bet value of the game.
    public Model.Machine.SlotMachine currentMachine;	// Slot Type Machine like CatSlotMachineController_5x4
    public ViewControllerScript View;					// The game view script
    public ReelSpinningManager spinningManager;			// Reel spinning Thread also contain the curve and speed Calculation.
    public GameStatesTypes GameStates = GameStatesTypes.Disabled;
    public GameStatesTypes specialGameEntryState = GameStatesTypes.Disabled;
    public SpinStatesTypes spinStates = SpinStatesTypes.Idle;
    public bool showLevelUpWonned = false;
    protected bool showFreeSpinWonned = false;
    protected bool showMiniGameWonned = false;
    public bool freeSpinRetrigger = false;
    protected float cascading_totalWinnedCoins = 0;

    public int freeSpinsRewardedCount = 0;
    public int currentfreeSpinsRewardedCount = 0;
    public bool checkFreeSpin = true;

    public MachineType MachineType
    {
        get { return machineType; }
        set { machineType = value; }
    }
    public MathModelServerData mathData { get; protected set; }

    /// <summary>
    /// Always uses math model 0, with no free-spin model check.
    /// </summary>
    public void SetMathModelNetwork(MathModelServerData data)
    {
        mathData = data;
        currentMachine.Setup(data, 0);
    }
}
