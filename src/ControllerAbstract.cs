/*
 * Runs a slot machine's spin cycle and its bonus features, working on static game, economy and
 * event state shared with the rest of the game. A spin goes through SpinTheReel, which queues an
 * action on CommandQueue. That action clears the last spin's display, starts the machine, charges
 * the bet when due and keeps the queue's completion callback. ReelSpinningStopped later checks
 * bankruptcy, level-up and the house gift, calls that callback and records statistics through
 * UpdateData. Mini-game, free-spin, level-up and double-up flows queue their dialogs, restart
 * queue execution and return to play through ChangeGameState and ChangeSpinState, while subclasses
 * supply the spin entry points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.SlotGame.Server;
using Model.Machine;
using UnityEngine;

/// <summary>
/// The controller Event Handler script.
/// Controller takes care of all the core game logic behind the gameplay, from input processing view handling calculation handling, machine linking in cascading mode.. and all other stuff.
/// This script must be inherited by the real controller (mainController).
/// </summary>
public abstract class ControllerAbstract
{
    public Model.Machine.SlotMachine currentMachine;			// Slot Type Machine like 'CatSlotMachineController_3x3'
    public ViewControllerScript View;							// The game view script
    public ReelSpinningManager spinningManager;					// Reel spinning Thread also contain the curve and speed Calculation.
    public GameStatesTypes GameStates = GameStatesTypes.Disabled;
    public GameStatesTypes specialGameEntryState = GameStatesTypes.Disabled;
    public SpinStatesTypes spinStates = SpinStatesTypes.Idle;
    /// <summary>
    /// The completion callback handed to the queued spin action in SpinTheReel; ReelSpinningStopped
    /// invokes it, and it is not cleared afterwards.
    /// </summary>
    Action callBack = null;
    /// <summary>
    /// Set only by the third action queued in ActiveBonusDialogBox and invoked by MiniGameOver, so
    /// MiniGameOver needs that action to have run first or it calls a null delegate and throws.
    /// </summary>
    Action miniGameCallBack = null;
    public bool showLevelUpWonned = false;
    protected bool showFreeSpinWonned = false;
    protected bool showMiniGameWonned = false;
    public bool freeSpinRetrigger = false;
    /// <summary>
    /// Reset to 0 here only when SpinTheReel charges the bet.
    /// </summary>
    protected float cascading_totalWinnedCoins = 0;
    public int freeSpinsRewardedCount = 0;
    public int currentfreeSpinsRewardedCount = 0;
    public int AutoSpinCount;
    private MachineType machineType;
    /// <summary>
    /// Keyed by payline number: PlaySymbolWinAnim shows the entry for a payline, and SpinTheReel
    /// resets every entry before the next spin.
    /// </summary>
    public Dictionary<int, AnimatedText> animatedTexts = new Dictionary<int, AnimatedText>();
    public bool checkFreeSpin = true;
		
    public abstract void OnSpinClicked();			// Function get fired when spin button get clicked.
    public abstract void FreeSpinner();				// Free Spin Specific Function to call the next spin where the state changes.
    public abstract void AutoSpinner();				// Auto Spin Specific Function to call the next spin where the state changes.
    public abstract void SpinController();			// State independent spin function, which would be called by previous spin binded function.
    public abstract void OnSpinCompleted();			// Function to do the post processing after spinning stops. (close wheel, display paylines, reset free spin if no spin remains etc..)
    public abstract void OnSpinLongPressed();		// Function to do if spin button got long pressed. Update amount of spin selection display.	
    protected abstract void PlayReelSound();
    /// <summary>
    /// Payline whose text was shown last; -1 means none, and SpinTheReel restores -1 so the first
    /// winning payline of a new spin shows again.
    /// </summary>
    int previousPayline = -1;

    public MachineType MachineType
    {
        get { return machineType;}
        set { machineType = value;}
    }
    public Network.Data.MathModelServerData mathData { get; protected set; }
    /// <summary>
    /// Reads through spinningManager.manager on every access, so spinningManager must be assigned
    /// before any symbol animation plays.
    /// </summary>
    public PoolManager pool { get { return spinningManager.manager.pool; } }

    public virtual void ControllerInitialized(bool initialized)
	{
	}
    
    /// <summary>
    /// Plays the pooled symbol animation on every call, but shows a payline's text only when the
    /// payline differs from the previous call. For example, calls for paylines 2, 2, 5 show text 2
    /// once, then text 5.
    /// </summary>
    public virtual void PlaySymbolWinAnim(int symbolPointer, int symbolNumber, int paylineNo)
    {
        pool.PlayAnimation(symbolPointer);

        if (previousPayline != paylineNo && animatedTexts.Count > 0 && animatedTexts.ContainsKey(paylineNo))
        {
            previousPayline = paylineNo;
            animatedTexts[paylineNo].Show();
        }
    }

    /// <summary>
    /// Chooses math model 0 unless saved free spins remain and were won on this machine type; then
    /// it uses the saved free-spin model. For example, currentFreeSpins 4, a matching
    /// freeSpinMachine and freeSpinMathModel 1 give Setup(data, 1), so resumed free spins run on
    /// their own model.
    /// </summary>
    public void SetMathModelNetwork(Network.Data.MathModelServerData data)
    {
        mathData = data;
        int mathModel = 0;
		if(EconomyManager.saveData.currentFreeSpins > 0 && EconomyManager.saveData.freeSpinMachine == machineType)
		{
			mathModel = EconomyManager.saveData.freeSpinMathModel;
		}

        currentMachine.Setup(data, mathModel);
    }

    /// <summary>
    /// A non-empty bundle name starts the loader as a separate coroutine that is not waited on;
    /// otherwise MiniGameLoaded is raised at once.
    /// </summary>
    public virtual IEnumerator LoadMiniGame(Network.Data.MiniGameServerData data)
    {
        if (data.bundleData != null && data.bundleData.name != null && data.bundleData.name.Length > 0)
        {
            CoroutineStarter.Instance.StartCoroutine(MiniGameController.Instance.loadMiniGames(data));
        }
        else
        {
            EventManager.MiniGameLoaded();
        }

        // Waits one frame before the Unicorn lookup, which throws if no object named "Reel" with a
        // MiniGameUnicorn child exists.
        yield return null;
        // Unicorn's pick bonus sits on its reel and draws from the machine's bonus table.
        if (machineType == MachineType.Unicorn)
            GameObject.Find("Reel").GetComponentInChildren<MiniGameUnicorn>().SetProbabilites(data.miniGameMathText);
    }

    public virtual void ReelSpinningStopped()
    {
		// Check BankRupt
		if (!PlayerLocalData.IsBankrupt && GameStates != GameStatesTypes.FreeSpin && Model.Machine.SlotMachineBase.freeSpinWinnedCount == 0 && !Model.Machine.SlotMachineBase.miniGameWinned && !Model.Machine.SlotMachineBase.minigame2Winned)
        {
            // Flags bankruptcy when the balance falls below ten times the current total bet. For
            // example, a bet of 50 and 400 coins give 400 - 500 < 0, so the flag is set; 500 coins
            // do not. The outer check skips free spins, spins that won free spins or a mini-game,
            // and players already flagged, so the dialog is queued once.
            if (EconomyManager.totalCoins <= 0 || (EconomyManager.totalCoins - (BetHandler.totalBet * 10)) < 0)	 // Lowest bet times 10 should be subtracted from coins
            {
                PlayerLocalData.IsBankrupt = true;
                CommandQueue.AddAction((bankruptcyCallBack) =>
                    {
                        OutOfCoinsDialogbox.Activate("ALMOST OUT OF COINS!", bankruptcyCallBack);
                    }, 0f, -1, false);
            }
        }

        LevelHandler.CheckLevelClear();

		// House gift
		if(EconomyManager.currentLevel > 3 && PlayerPrefs.GetInt("HouseGift", 0) == 0)
		{
			PlayerPrefs.SetInt("HouseGift", 1);
			CommandQueue.AddAction((houseGiftCallBack) =>
				{
					HouseGiftDialog.Activate(houseGiftCallBack);
				}, 0f, 106, false);
		}
        
        if (callBack != null)
        {
			// Lets the queued spin action finish, so CommandQueue can move on to later actions.
			callBack();
        }
		// In free spins this passes false. With false and coins 0, UpdateData changes no
		// statistics; it only saves and may reset the 100-spin counters.
		UpdateData (GameStates != GameStatesTypes.FreeSpin);
    }

    public void SpinTheReel(bool freshSpin)
    {
        CommandQueue.AddAction((callBack) =>
        {
            // The double-up offer and gamble belong to the last spin's win.
            DoubleUp.Deactivate();
            LoadCardMatching.DeactivateCardMatching();
            // Each pass resets the entry with the first key, so the loop ends only if Reset
            // removes that entry from animatedTexts.
            while(animatedTexts.Count > 0)
            {
                int index = -1;
                // The break takes one key and leaves the enumeration before Reset changes the
                // dictionary, which would otherwise invalidate the enumerator.
                foreach (var item in animatedTexts.Keys)
                {
                    index = item;
                    break;
                }
                animatedTexts[index].Reset();

            }

			previousPayline = -1;
            spinningManager.manager.paylineGenerator.DisableLines();
            // The StartSpin event fires only for a fresh spin outside cascade mode; cascade
            // follow-up drops skip it.
            if (!SlotMachineBase.isCascading)
            {

                if (freshSpin)
                {
                    EventManager.StartSpin();
                }
            }

            SlotMachineBase.freshSpin = freshSpin;
            StarSymbolValueChanger.TriggerUpdateDiamondSymbolEvent();
            currentMachine.Spin(false);
            PlayReelSound();
            // Starts the machine's math-completion coroutine right after the spin begins.
            CoroutineStarter.Instance.StartCoroutine(currentMachine.CheckMathProcessCompleted());
            Audiomanager.Audio.ReelSoundPlay();
            // The queue's callback is stored, not invoked here; ReelSpinningStopped calls it once
            // the reels stop.
            this.callBack = callBack;
            // Charges the bet and adds xp only outside free spins, with no rewarded free spins
            // pending, and either outside cascade mode or on a fresh spin. For example, a cascade
            // drop with freshSpin false is free, while a fresh spin in cascade mode is charged.
            if ((GameStates != GameStatesTypes.FreeSpin && freeSpinsRewardedCount <= 0) && (!SlotMachineBase.isCascading || freshSpin))
            {
                EventManager.ChangeWinningCoins(0);
                cascading_totalWinnedCoins = 0;
                StarAwardManager.ShowStar(new Vector3(0, 0, 0), true);
                EconomyManager.totalCoins -= BetHandler.totalBet;
                EconomyManager.ChangeXp(BetHandler.xp_increase);
                EventManager.ChangeTotalCoins(EconomyManager.totalCoins, -1f, 50L);
            }
        }, 0f, 0, false);
        CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());

        Debug.Log("Total Coins" + EconomyManager.totalCoins);
    }

    /// <summary>
    /// Records per-spin statistics and saves. With updateTotalBet false, no counters change; the
    /// method only resolves coins, saves and may reset the counters.
    /// </summary>
    public virtual void UpdateData(bool updateTotalBet, long coins = 0)
    {
        float totalBet = BetHandler.totalBet;

        if (updateTotalBet == false)
        {
            totalBet = 0;
        }
        else
        {
            EconomyManager.totalBets = EconomyManager.totalBets + BetHandler.totalBet;
        }

        // A coins value of 0 means none was given, so a caller passing a real zero gets
        // winnedCoins instead. In free spins that value is multiplied: 200 won at Multiplier 3
        // gives 600.
        if (coins == 0)
        {
            coins = SlotMachineBase.winnedCoins;
            if (GameStates == GameStatesTypes.FreeSpin)
            {
                coins = coins * SlotMachineBase.Multiplier;
            }
        }

        if (updateTotalBet == true)
        {
            EconomyManager.totalSpins++;
            EconomyManager.saveData.lvlSpins++;
            EconomyManager.coinsWon = EconomyManager.coinsWon + coins;

            // The loss uses the unmultiplied win: a bet of 100 with 30 won adds 70 to coinsLost,
            // and a win at or above the bet adds nothing.
            if (SlotMachineBase.winnedCoins < BetHandler.totalBet)
            {
                EconomyManager.coinsLost = EconomyManager.coinsLost + (BetHandler.totalBet - SlotMachineBase.winnedCoins);
            }

            // Per-machine spin counters; machine types without a case are counted only in the
            // overall totals.
            switch (machineType)
            {
                case MachineType.Cleopatra:
                    EconomyManager.firstmachineSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.firstmachineSpins);
                    break;
                case MachineType.Atlantis:
                    EconomyManager.atlantisSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.atlantisSpins);
                    break;
                case MachineType.Fairy:
                    EconomyManager.secondmachineSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.secondmachineSpins);
                    break;
                case MachineType.WildSafari:
                    EconomyManager.wildsafariSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.wildsafariSpins);
                    break;
                case MachineType.Vampire:
                    EconomyManager.vampireSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.vampireSpins);
                    break;
                case MachineType.Geisha:
                    EconomyManager.geishaSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.geishaSpins);
                    break;
                case MachineType.Gladiator:
                    EconomyManager.gladiatorSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.gladiatorSpins);
                    break;
                case MachineType.Pirate:
                    EconomyManager.pirateSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.pirateSpins);
                    break;
                case MachineType.Gold:
                    EconomyManager.goldSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.goldSpins);
                    break;
                case MachineType.JungleMadness:
                    EconomyManager.junglemadnessSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.junglemadnessSpins);
                    break;
                case MachineType.Mayan:
                    EconomyManager.mayanSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.mayanSpins);
                    break;
                case MachineType.Unicorn:
                    EconomyManager.unicornSpins++;
                    Debug.Log(machineType + "spins.." + EconomyManager.unicornSpins);
                    break;
                default:
                    break;
            }
        }
        // The save runs before the rollover below, so each save happens with the counters as they
        // stand at that moment.
        EconomyManager.SaveDataToFile(true);
        // After 100 spins, the spin, won, lost and bet totals restart at zero; lvlSpins and the
        // per-machine counters keep counting.
        if (EconomyManager.totalSpins >= 100)
        {
            EconomyManager.totalSpins = 0;
            EconomyManager.coinsWon = 0;
            EconomyManager.coinsLost = 0;
            EconomyManager.totalBets = 0;
        }
    }

    /// <summary>
    /// Queues three actions in order: show the bonus entry dialog, hide it, then keep the queue's
    /// callback and start the mini-game. The callback is held until MiniGameOver, so later queued
    /// actions wait for the mini-game to end.
    /// </summary>
    public virtual void ActiveBonusDialogBox()
    {
        View.ChangeSpinButtonText();
        CommandQueue.AddAction((callBack) =>
        {
            BonusEntryDialogbox.Activate(callBack);
        }, 0f, 85, false);

        CommandQueue.AddAction((callBack) =>
        {
            BonusEntryDialogbox.Deactivate(callBack);
        }, 3f, 84, false);

        CommandQueue.AddAction((callBack) =>
        {
            miniGameCallBack = callBack;
            MiniGameStart();
        }, 1f, 83, false);
    }

    public virtual void ActiveGameScreen()
    {
        // Swaps the bonus music for the machine music, using the machine type of
        // GameController.ControllerInstance rather than this controller's field.
        SlotMachineFactory.StopBonusSound(GameController.ControllerInstance.MachineType);
        SlotMachineFactory.PlaySound(GameController.ControllerInstance.MachineType);
        EventManager.MiniGameEnded();

        if (spinStates != SpinStatesTypes.Idle)
        {
            ChangeSpinState(SpinStatesTypes.Idle);
        }

        // Clearing the win flag lets the next ReelSpinningStopped run its bankruptcy check again.
        Model.Machine.SlotMachineBase.miniGameWinned = false;
        // ShowLevelUp sets this when it interrupts free spins; the value is consumed once here or
        // in ReturnFromLevelUp, so free spins resume only once.
        if (specialGameEntryState == GameStatesTypes.FreeSpin)
        {
            specialGameEntryState = GameStatesTypes.Disabled;
            ChangeGameState(GameStatesTypes.FreeSpin);
            FreeSpinner();
        }
        else
        {
            ChangeGameState(GameStatesTypes.NormalSpin);
        }
        View.MininGameStopped(0, 0, 0);
        CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
    }

    /// <summary>
    /// Only queues actions and never starts queue execution. A retrigger shows one retrigger dialog
    /// and clears the flag; otherwise the entry dialog is shown and hidden, followed by the animal
    /// choice when no rewarded free spins are pending.
    /// </summary>
    public virtual void ActiveFreeSpinDialogBox(int freeSpinCount)
    {
        View.ChangeSpinButtonText();
        EventManager.ChangeFreeSpinCount(freeSpinCount);

        if (freeSpinRetrigger == true)
        {
            CommandQueue.AddAction((callBack) =>
            {
                FreeSpinRetriggerDialogBox.Activate(Model.Machine.SlotMachineBase.freeSpinWinnedCount, callBack);
            }, 0f, 62, false);
            freeSpinRetrigger = false;
        }
        else
        {
            CommandQueue.AddAction((callBack) =>
            {
                FreeSpinEntryDialogbox.Activate(callBack);
            }, 0f, 62, false);

            CommandQueue.AddAction((callBack) =>
            {
                FreeSpinEntryDialogbox.Deactivate(callBack);
            }, 3f, 61, false);

            if (freeSpinsRewardedCount <= 0)
            {
                ShowAnimalDialogueBox(freeSpinCount);
            }
        }
    }

    /// <summary>
    /// The free-spin win total is zeroed when the queued action runs, not when it is queued, so a
    /// win displayed before the dialog still shows until then.
    /// </summary>
    protected virtual void ShowAnimalDialogueBox(int freeSpinCount)
    {
        CommandQueue.AddAction((callBack) =>
        {
            SlotMachineBase.FreeSpinWinnedCoins = 0;
            EventManager.ChangeWinningCoins(SlotMachineBase.FreeSpinWinnedCoins);
            ChooseAnimalDialogBox.Activate(freeSpinCount, -1, callBack);
        }, 1f, 57, false);
    }

    /// <summary>
    /// Returns the machine to math model 0 and multiplier 1 before play resumes; ChangeSpinState
    /// only logs if the spin state is already Idle.
    /// </summary>
    public virtual void FreeSpinsReturnToGame()
    {
        EventManager.FreeSpinEnd();
        currentMachine.Setup(mathData, 0);
        SlotMachineBase.Multiplier = 1;
        ChangeGameState(GameStatesTypes.NormalSpin);
        ChangeSpinState(SpinStatesTypes.Idle);
    }

    /// <summary>
    /// Saves the machine type and bet index so LoadLastSavedFS can resume these free spins later,
    /// and copies CurrentFreeSpins into freeSpinCount as the total shown by the outro dialog.
    /// </summary>
    public virtual void ChooseFreeSpinMode(int choice)
    {
        SetFreeSpinVariables(choice);
        EconomyManager.saveData.freeSpinMachine = this.MachineType;
        EconomyManager.saveData.freeSpinsBetIndex = EconomyManager.betIndex;
        SlotMachineBase.freeSpinCount = SlotMachineBase.CurrentFreeSpins;
        StartFreeSpinSpinning();
        string eventName = Constants.CustomEvents.FreeSpinStart_IOS.ToString();
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Machine", currentMachine.ToString());
        eventData.Add("Level", EconomyManager.currentLevel);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
    }

    /// <summary>
    /// Only choice -1 has an effect here: model 1 at multiplier 1, with the model saved so
    /// SetMathModelNetwork restores it on a reload. Any other choice changes nothing in this
    /// method.
    /// </summary>
    protected virtual void SetFreeSpinVariables(int choice)
    {
        Debug.Log("SetFreeSpinVariables choice : " + choice);
        if (choice == -1)
        {
            currentMachine.Setup(mathData, 1);
            EconomyManager.saveData.freeSpinMathModel = 1;
            SlotMachineBase.Multiplier = 1;
        }
    }

    public void LoadLastSavedFS()
    {
        // Copies the saved free-spin multiplier, remaining and total spins, and winnings back into
        // the shared machine state.
        SlotMachineBase.Multiplier = EconomyManager.saveData.freeSpinMultiplier;
        SlotMachineBase.CurrentFreeSpins = EconomyManager.saveData.currentFreeSpins;
        SlotMachineBase.freeSpinCount = EconomyManager.saveData.totalFreeSpins;
        SlotMachineBase.FreeSpinWinnedCoins = EconomyManager.saveData.freeSpinsWinnedCoins;
        // The bet index is restored so the resumed free spins use the bet they were won with: the
        // step up from the one below sets the bet per line, the total and the label from it.
        EconomyManager.betIndex = EconomyManager.saveData.freeSpinsBetIndex - 1;
        BetHandler.OnBetIncreased(MachineType);
        StartFreeSpinSpinning();
    }

    protected void StartFreeSpinSpinning()
    {
        // The game state is switched to FreeSpin before FreeSpinner runs, so the subclass's
        // next-spin logic already sees free-spin mode.
        ChangeGameState(GameStatesTypes.FreeSpin);
        EventManager.ChangeFreeSpinCount(SlotMachineBase.CurrentFreeSpins);
        EventManager.FreeSpinStart();
        ChangeSpinState(SpinStatesTypes.Idle);
        FreeSpinner();
    }

    /// <summary>
    /// Shows the outro with the free-spin winnings and total spins, then starts queue execution.
    /// </summary>
    public virtual void ActiveOutroFreeSpinDialogBox()
    {
        CommandQueue.AddAction((callBack) =>
        {

            UpdatedFreeSpinOutroDialogBox.Activate(SlotMachineBase.FreeSpinWinnedCoins, SlotMachineBase.freeSpinCount, callBack);
        }, 0f, 62, false);
        CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
    }

    /// <summary>
    /// Variant for gifted free spins; the gift count, multiplier, remaining spins and winnings are
    /// zeroed only after the dialog is activated.
    /// </summary>
    public virtual void ActiveOutOfFreeSpinRewardedDB()
    {
        CommandQueue.AddAction((callBack) =>
        {

            UpdatedFreeSpinOutroDialogBox.Activate(SlotMachineBase.FreeSpinWinnedCoins, EconomyManager.freeSpinsGifted, callBack);
            EconomyManager.freeSpinsGifted = 0;
            SlotMachineBase.Multiplier = 1;
            SlotMachineBase.CurrentFreeSpins = 0;
            SlotMachineBase.FreeSpinWinnedCoins = 0;
        }, 0f, 62, false);
        CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
    }

    public virtual void ReturnFromLevelUp()
    {
        // Restarts queue execution before the states are restored.
        CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
        if (spinStates != SpinStatesTypes.Idle)
        {
            ChangeSpinState(SpinStatesTypes.Idle);
        }
        LevelHandler.LevelUpped = false;
        if (specialGameEntryState == GameStatesTypes.FreeSpin)
        {
            specialGameEntryState = GameStatesTypes.Disabled;
            ChangeGameState(GameStatesTypes.FreeSpin);
            FreeSpinner();
        }
        else
        {
            ChangeGameState(GameStatesTypes.NormalSpin);
        }
    }

    /// <summary>
    /// When a level-up is pending, the spin state goes to None unless paylines are being shown, and
    /// interrupted free spins are remembered so they resume afterwards. The dialog is activated
    /// even when no level-up is pending.
    /// </summary>
    public virtual void ShowLevelUp(Action onClosed = null)
    {
        if (LevelHandler.LevelUpped)
        {
            if (spinStates == SpinStatesTypes.DisplayingPaylines)
            {

            }
            else
            {
                ChangeSpinState(SpinStatesTypes.None);
            }

            if (GameStates == GameStatesTypes.FreeSpin)
                specialGameEntryState = GameStatesTypes.FreeSpin;

            ChangeGameState(GameStatesTypes.Disabled);
        }

        View.ChangeSpinButtonText();
        Debug.Log("activate screen 1" + EconomyManager.totalCoins);
        LevelUpDialogbox.Activate(EconomyManager.currentLevel, onClosed);
    }

    public virtual void MiniGameStart()
    {
        // The pending bonus is saved with its machine only when not entered from free spins;
        // MiniGameOver clears the flag.
        if (specialGameEntryState != GameStatesTypes.FreeSpin)
        {
            EconomyManager.saveData.bonusGameWinned = true;
            EconomyManager.saveData.bonusMachine = this.MachineType;
            EconomyManager.SaveDataToFile(false);
        }

        int multiplier = GetBonusMultiplier();
        MiniGameController.Instance.startMiniGame(BetHandler.totalBet, multiplier);
        EventManager.MiniGameStarted();
        SlotMachineFactory.PlayBonusSound(GameController.ControllerInstance.MachineType);
        string eventName = Constants.CustomEvents.MiniGameStart_IOS.ToString();
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Machine", currentMachine.ToString());
        eventData.Add("Level", EconomyManager.currentLevel);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
    }

    /// <summary>
    /// Maps the bonus symbol count to a prize multiplier: 3 gives 1, 4 gives 5, 5 gives 10, and any
    /// other count gives 1.
    /// </summary>
    public virtual int GetBonusMultiplier()
    {
        int multiplier = 1;
        if (PayoutCalculation.currentBonusCount == 3)
        {
            multiplier = 1;
        }
        else if (PayoutCalculation.currentBonusCount == 4)
        {
            multiplier = 5;
        }
        else if (PayoutCalculation.currentBonusCount == 5)
        {
            multiplier = 10;
        }
        return multiplier;
    }

    public virtual void MiniGameOver(long coins, float xp)
    {
        EconomyManager.saveData.bonusGameWinned = false;
        // Releases the command queue held since ActiveBonusDialogBox, before the screen switch
        // below.
        miniGameCallBack();
        ActiveGameScreen();
        // Mini-game coins won during free spins (ActiveGameScreen has gone back to them) are
        // added to the free-spin total as well; either way they go to the balance and are saved.
        if (GameStates == GameStatesTypes.FreeSpin)
        {
            SlotMachineBase.FreeSpinWinnedCoins = SlotMachineBase.FreeSpinWinnedCoins + coins;
            EventManager.ChangeWinningCoins(SlotMachineBase.FreeSpinWinnedCoins);
        }
        else
        {
            EventManager.ChangeWinningCoins(coins);
            // With false, this only saves, and a coins value of 0 falls back to winnedCoins inside
            // UpdateData.
            UpdateData(false, coins);
        }
        // Mini-game coins are credited to the balance on both paths and then saved.
        EconomyManager.totalCoins += coins;
        EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 20L);
        EconomyManager.SaveDataToFile(true);
    }

    /// <summary>
    /// No case has side effects; the state is assigned only when it differs, and an identical state
    /// is only logged.
    /// </summary>
    protected void ChangeSpinState(SpinStatesTypes toState)
    {
        if (spinStates != toState)
        {
            switch (toState)
            {
                case SpinStatesTypes.AutoSpinning:
                    break;

                case SpinStatesTypes.DisplayingPaylines:
                    break;

                case SpinStatesTypes.Idle:
                    break;

                case SpinStatesTypes.None:
                    break;

                case SpinStatesTypes.Spinning:
                    break;

                case SpinStatesTypes.SpinStopped:
                    break;
            }
            spinStates = toState;

        }
        else
        {
            Logger.UnityLog("State is same : " + toState);
        }
    }

    /// <summary>
    /// Side effects run before GameStates is assigned, so AutoSpinner still sees the previous
    /// state. For example, switching from NormalSpin to AutoSpin calls AutoSpinner while GameStates
    /// is still NormalSpin.
    /// </summary>
    protected void ChangeGameState(GameStatesTypes toState)
    {
        if (GameStates != toState)
        {
            switch (toState)
            {
                case GameStatesTypes.AutoSpin:
                    AutoSpinner();
                    spinningManager.SetAutoSpinMode();
                    break;

                case GameStatesTypes.Disabled:
                    break;

                case GameStatesTypes.FreeSpin:
                    break;

                case GameStatesTypes.MiniGame:
                    ChangeSpinState(SpinStatesTypes.None);
                    EventManager.HidePaylines();
                    break;

                case GameStatesTypes.NormalSpin:
                    spinningManager.SetNormalSpin();
                    break;
            }
            GameStates = toState;
        }
        else
        {
            Logger.UnityLog("State Is same  : " + toState);
        }
    }

    /// <summary>
    /// The double-up result replaces the win it was played on (already in the balance), so the
    /// balance moves by the difference, and the result is the stake of the next round.
    /// </summary>
    public void DoubleUpOver(long coins)
    {
        EventManager.ChangeWinningCoins(coins);
        // With false, UpdateData leaves the statistics unchanged and only saves.
        UpdateData(false, coins);
        // Moves the balance by the difference from the original win: a win of 100 doubled to 200
        // adds 100, while a result of 0 takes 100 away.
        EconomyManager.totalCoins += coins - SlotMachineBase.winnedCoins;
        SlotMachineBase.winnedCoins = coins;
        EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 50L);
    }
}
