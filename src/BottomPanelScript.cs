using System;
using UnityEngine;

/// <summary>
/// Bottom bar of the slot screen: the spin button, the bet buttons and the win, bet, free-spin
/// and multiplier labels. It sits on the spin button, since NGUI sends OnPress and OnClick to the
/// pressed object; panel is the bar the button belongs to. Awake sets the static instance that
/// the static calls reach the bar through.
/// </summary>
public class BottomPanelScript : MonoBehaviour
{
    public static BottomPanelScript instance;

    /// <summary>
    /// The whole bar, hidden while a bonus game runs.
    /// </summary>
    public GameObject panel;
    public UILabel winningCoinsLabel;
    public UILabel betLabel;
    public UILabel totalBetLabel;
    public UILabel freeSpinCountLabel;
    public UILabel multiplierLabel;
    /// <summary>
    /// Seconds the spin button must be held for auto-spin.
    /// </summary>
    public float longPressTime = 1f;

    bool pressed;
    float pressStartTime;
    bool longPressRaised;
    /// <summary>
    /// While the Fairy on-reel bonus is up, the spin and bet buttons do nothing.
    /// </summary>
    bool onReelBonus;

    void Awake()
    {
        instance = this;
        EventManager.WinningCoinsEvent += WinningCoins;
        EventManager.TotalBetEvent += TotalBet;
        EventManager.FreeSpinCountEvent += FreeSpinCount;
        EventManager.MultiplierCountEvent += MultiplierCount;
    }

    void OnDestroy()
    {
        EventManager.WinningCoinsEvent -= WinningCoins;
        EventManager.TotalBetEvent -= TotalBet;
        EventManager.FreeSpinCountEvent -= FreeSpinCount;
        EventManager.MultiplierCountEvent -= MultiplierCount;
        if (instance == this)
        {
            instance = null;
        }
    }

    #region Panel

    public static void ActiveBottomPanel()
    {
        instance.panel.SetActive(true);
    }

    public static void DeactiveBottomPanel()
    {
        instance.panel.SetActive(false);
    }

    public static void ActiveFairyReelBonus()
    {
        instance.onReelBonus = true;
        instance.pressed = false;
    }

    public static void DeactiveFairyReelBonus()
    {
        instance.onReelBonus = false;
    }

    /// <summary>
    /// Broadcast under the UI camera when a dialog or bonus game takes over; a press still held
    /// on the spin button is dropped so it can't turn into auto-spin behind it.
    /// </summary>
    void BonusGameExited()
    {
        pressed = false;
    }

    #endregion

    #region Spin button

    void OnPress(bool isPressed)
    {
        if (onReelBonus)
        {
            return;
        }
        pressed = isPressed;
        if (isPressed)
        {
            pressStartTime = Time.time;
            longPressRaised = false;
        }
    }

    void Update()
    {
        if (pressed && !longPressRaised && Time.time - pressStartTime >= longPressTime)
        {
            longPressRaised = true;
            EventManager.SpinButtonLong();
        }
    }

    /// <summary>
    /// The click that ends a long press is not also a tap.
    /// </summary>
    void OnClick()
    {
        if (onReelBonus)
        {
            return;
        }
        if (longPressRaised)
        {
            longPressRaised = false;
            return;
        }
        EventManager.SpinButtonClicked();
    }

    /// <summary>
    /// The double-up button (DoubleUp, shown after a won spin): hands the win to the gamble.
    /// </summary>
    public void OpenDoubleUp()
    {
        DoubleUp.Deactivate();
        LoadCardMatching.ActivateCardMatching();
    }

    #endregion

    #region Bet buttons

    /// <summary>
    /// A changed bet opens the bet dialog, with what an XP star is worth at the new bet.
    /// </summary>
    public void IncreaseBet()
    {
        if (CanChangeBet())
        {
            BetHandler.OnBetIncreased(GameController.ControllerInstance.MachineType);
            BetDialogueBox.Activate();
        }
    }

    public void DecreaseBet()
    {
        if (CanChangeBet())
        {
            BetHandler.OnBetDecreased(GameController.ControllerInstance.MachineType);
            BetDialogueBox.DecreaseBetDimond();
        }
    }

    /// <summary>
    /// The bet changes only in normal play between spins.
    /// </summary>
    bool CanChangeBet()
    {
        ControllerAbstract controller = GameController.ControllerInstance;
        return !onReelBonus && controller.GameStates == GameStatesTypes.NormalSpin &&
            (controller.spinStates == SpinStatesTypes.Idle || controller.spinStates == SpinStatesTypes.DisplayingPaylines);
    }

    #endregion

    #region Labels

    /// <summary>
    /// Raised with an int, a long or a float (the cascade total), so it is converted, not
    /// unboxed.
    /// </summary>
    void WinningCoins(object winningCoins)
    {
        winningCoinsLabel.text = Convert.ToInt64(winningCoins).ToString();
    }

    /// <summary>
    /// BetHandler raises the per-line bet as a long, after setting its totalBet.
    /// </summary>
    void TotalBet(object bet)
    {
        betLabel.text = ((long)bet).ToString();
        totalBetLabel.text = BetHandler.totalBet.ToString();
    }

    void FreeSpinCount(object freeSpinCount)
    {
        freeSpinCountLabel.text = ((int)freeSpinCount).ToString();
    }

    void MultiplierCount(object multiplierCount)
    {
        multiplierLabel.text = "x" + ((int)multiplierCount).ToString();
    }

    #endregion
}
