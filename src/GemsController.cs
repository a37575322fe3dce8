/*
 * Gems machine controller with cascading reels. It is built directly on ControllerAbstract and has
 * its own spin flow. SpinController starts a spin from Idle after checking coins and free-spin
 * counts. OnSpinCompleted spins again with SpinTheReel(false) while a spin wins coins, opens free
 * spins when they are awarded, and otherwise ends the round in ActualSpinCompleted.
 * ActualSpinCompleted returns to Idle and drives auto or free spins. ReelSpinningStopped awards XP
 * on fresh spins, and sticky wilds are shown and hidden through free-spin events hooked in
 * ControllerInitialized.
 */
using System.Collections;
using UnityEngine;

public class GemsController : ControllerAbstract
{	
	#region Spinner Controller
	bool waitingToSpin;

	/// <summary>
	/// Called with true from GameController.RegisterEvents and with false from DeRegisterEvents, so
	/// these handlers live exactly as long as the controller is active.
	/// </summary>
	public override void ControllerInitialized(bool initialized)
	{
		if (initialized)
		{
			EventManager.FreeSpinEndEvent+=HandleFreeSpinEndEvent;
			EventManager.FreeSpinStartEvent+=HandleFreeSpinStartEvent;
		}
		else
		{
			EventManager.FreeSpinEndEvent-=HandleFreeSpinEndEvent;
			EventManager.FreeSpinStartEvent-=HandleFreeSpinStartEvent;
		}
	}
	
	void HandleFreeSpinStartEvent()
	{
		pool.ShowStickyWild (2,false);
	}
	
	void HandleFreeSpinEndEvent()
	{
		pool.HideStickyWild (-1);
	}
	public override void OnSpinClicked()
	{
		// During free spins the button only dismisses shown paylines, because FreeSpinner starts
		// those spins.
		if(GameStates==GameStatesTypes.FreeSpin)
		{
			if(spinStates==SpinStatesTypes.DisplayingPaylines)
			{
				spinStates=SpinStatesTypes.None;
				EventManager.HidePaylines();
			}
			return;
		}
		// A tap during auto spin drops back to normal spin and then spins once.
		if(GameStates==GameStatesTypes.AutoSpin)
		{
			GameStates=GameStatesTypes.NormalSpin;
		}
		
		SpinController();
		spinningManager.SetNormalSpin();
	}
	
	public override void FreeSpinner()
	{
		// While spins remain, SpinController runs and takes one off. Once none are left, the wilds
		// are hidden, model 0 is restored and the outro dialogue is shown.
		if(Model.Machine.SlotMachineBase.CurrentFreeSpins>0)
		{
			SpinController();
		}
		
		else
		{
			// The sticky wilds go while the free-spin model still names their columns.
			pool.HideStickyWild(-1);
			currentMachine.Setup(mathData,0);
			GameStates=GameStatesTypes.NormalSpin;
			spinningManager.SetNormalSpin();
			ActiveOutroFreeSpinDialogBox();
		}

	}
	IEnumerator WaitAndSpin(float seconds)
 	{
  	  yield return new WaitForSeconds(seconds);
 	  SpinController();
 	}

	public override void AutoSpinner()
	{
		SpinController();
	}
	
	public override void SpinController()
	{
		// Only Idle starts a spin, and DisplayingPaylines only hides them. Any other state ignores
		// the request.
		if(spinStates==SpinStatesTypes.Idle)
		{
			
			#region Insufficient Betting
			if(GameStates!=GameStatesTypes.FreeSpin)
			{
				// For example, 100 coins with a total bet of 150 leaves -50. The spin is refused
				// and auto spin is stopped.
				if(EconomyManager.totalCoins<=0 || EconomyManager.totalCoins-BetHandler.totalBet<0)
				{
					if(GameStates==GameStatesTypes.AutoSpin)
					{
						GameStates=GameStatesTypes.NormalSpin;
						spinningManager.SetNormalSpin();
					}

					OutOfCoinsDialogbox.Activate("YOU'RE OUT OF COINS!");
					return;
				}
			}
			#endregion
			if(GameStates==GameStatesTypes.FreeSpin)
			{
				// The count drops before the reels spin, so the display shows the spins left after
				// this one.
				Model.Machine.SlotMachineBase.CurrentFreeSpins-=1;
				EventManager.ChangeFreeSpinCount(Model.Machine.SlotMachineBase.CurrentFreeSpins);
			}
			
			else if(freeSpinsRewardedCount>0)
			{
				// Rewarded spins count down in currentfreeSpinsRewardedCount. The press after it
				// reaches zero ends them: model 0 is restored, the state becomes None, and no spin
				// happens.
				if(currentfreeSpinsRewardedCount>0)
				{
					currentfreeSpinsRewardedCount-=1;
					EventManager.ChangeFreeSpinCount(currentfreeSpinsRewardedCount);
				}else
				{
					FreeSpinsReturnToGame();
					GameStates=GameStatesTypes.NormalSpin;
					spinningManager.SetNormalSpin();
					ActiveOutOfFreeSpinRewardedDB();
					freeSpinsRewardedCount=0;
					currentMachine.Setup(mathData,0);
					spinStates=SpinStatesTypes.None;
					return;
				}
			}
			
			// Player spins pass true here, while the cascade re-spins in OnSpinCompleted pass
			// false.
			spinStates=SpinStatesTypes.Spinning;
			SpinTheReel(true);
			return;
		}
		if(spinStates==SpinStatesTypes.DisplayingPaylines)
		{
			spinStates=SpinStatesTypes.None;
			EventManager.HidePaylines();
			return;
		}
	}
	
	public override void OnSpinCompleted()
	{

		// On a level-up the spin state is cleared unless paylines are shown, free-spin entry is
		// remembered, and the game is disabled.
		if(LevelHandler.LevelUpped)
		{
			if(spinStates!=SpinStatesTypes.DisplayingPaylines)
			{
				spinStates=SpinStatesTypes.None;
			}
			
			if(GameStates==GameStatesTypes.FreeSpin)
			{
				specialGameEntryState=GameStatesTypes.FreeSpin;
			}
			GameStates=GameStatesTypes.Disabled;
		}

		// While a spin wins coins the reel spins again. In free spins, or after a level-up
		// interrupted them, the shown total is the free-spin sum times the multiplier. Otherwise
		// cascading_totalWinnedCoins adds each cascade step. The balance always gets the
		// unmultiplied win.
		if (Model.Machine.SlotMachineBase.winnedCoins > 0) {
			if (GameStates == GameStatesTypes.FreeSpin || specialGameEntryState == GameStatesTypes.FreeSpin) {
				Model.Machine.SlotMachineBase.FreeSpinWinnedCoins+=Model.Machine.SlotMachineBase.winnedCoins*Model.Machine.SlotMachineBase.Multiplier;
				EventManager.ChangeWinningCoins(Model.Machine.SlotMachineBase.FreeSpinWinnedCoins);
			} else {
				cascading_totalWinnedCoins += Model.Machine.SlotMachineBase.winnedCoins;
				EventManager.ChangeWinningCoins(cascading_totalWinnedCoins);
			}
			EconomyManager.totalCoins+=Model.Machine.SlotMachineBase.winnedCoins;
			EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f,20);
			SpinTheReel(false);;
		}

		else if(Model.Machine.SlotMachineBase.freeSpinWinnedCount >= 1 && !Model.Machine.SlotMachineBase.cascading_freespinsPlaying)
		{
			Model.Machine.SlotMachineBase.cascading_freespinsPlaying=true;
			if (GameStates == GameStatesTypes.AutoSpin) {
			GameStates = GameStatesTypes.NormalSpin;
			}
			
			if(spinStates!=SpinStatesTypes.DisplayingPaylines)
			{
				spinStates=SpinStatesTypes.None;
			}
			
			Model.Machine.SlotMachineBase.CurrentFreeSpins=Model.Machine.SlotMachineBase.freeSpinWinnedCount;
			// freeSpinCount mirrors the awarded count that the dialogue shows.
			Model.Machine.SlotMachineBase.freeSpinCount = Model.Machine.SlotMachineBase.CurrentFreeSpins;
			ActiveFreeSpinDialogBox(Model.Machine.SlotMachineBase.freeSpinCount);
			spinningManager.SetFreeSpinMode();
			CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
		}
		
		else if(Model.Machine.SlotMachineBase.freeSpinWinnedCount >= 1)
		{
			Model.Machine.SlotMachineBase.cascading_freespinsPlaying=false;
			SpinTheReel(false);
		}
		
		else
		{
			// No win and no free-spin award ends the round.
			CoroutineStarter.Instance.StartCoroutine(ActualSpinCompleted());
		}	
	}
	
	IEnumerator ActualSpinCompleted()
	{
		if(LevelHandler.LevelUpped)
		{
			// After a level-up the queued level-up commands are run.
			CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
			
		}

		// A spin that won nothing pauses 1.5 seconds, or 1 second in auto spin.
		if (Model.Machine.SlotMachineBase.winnedCoins == 0 && GameStates != GameStatesTypes.AutoSpin) {
			yield return new WaitForSeconds (1.5f);
		} else if (Model.Machine.SlotMachineBase.winnedCoins == 0 && GameStates == GameStatesTypes.AutoSpin) {
			yield return new WaitForSeconds (1f);
		}

		// The state returns to Idle only when no free-spin award is pending and no level-up
		// occurred, so those flows keep new spins blocked.
		if (Model.Machine.SlotMachineBase.freeSpinWinnedCount < 1 && !LevelHandler.LevelUpped)
		{
			spinStates = SpinStatesTypes.Idle;
		}

		if(GameStates==GameStatesTypes.AutoSpin)
		{
			yield return new WaitForSeconds (2f);
			AutoSpinner();
		}
		
		else if(GameStates==GameStatesTypes.FreeSpin)
		{
			// The sticky wilds at indexes 1 and 3 are shown again before the next free spin.
			if(MachineType == MachineType.Gems)
			{
				PoolManager pool = spinningManager.transform.parent.GetComponentInChildren<PoolManager>();
				pool.ShowStickyWild(1,false);
				pool.ShowStickyWild(3,false);
			}
			yield return new WaitForSeconds(2);
			FreeSpinner();
		}
	}
	
	public override void ReelSpinningStopped()
	{
		base.ReelSpinningStopped();
		Audiomanager.Audio.StopMusic (Music.Cascade4);
		// XP is awarded only on fresh spins: xpSymbolWinned times a quarter of the total bet,
		// rounded up. A bet of 10 gives ceil(2.5) = 3, so 2 symbols give 6.
		if(Model.Machine.SlotMachineBase.freshSpin)
			EconomyManager.ChangeXp(Model.Machine.SlotMachineBase.xpSymbolWinned*Mathf.Ceil(BetHandler.totalBet*0.25f));

		if(Model.Machine.SlotMachineBase.winnedCoins>0)
		{
			// On a win, queued commands are executed.
			CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
		}
	}

	

	public override void OnSpinLongPressed()
	{
		// A long press is ignored in free spins. From Idle it starts auto spin, and while paylines
		// are shown it only hides them.
		if(GameStates!=GameStatesTypes.FreeSpin)
		{
			if(spinStates==SpinStatesTypes.Idle)
			{
				GameStates=GameStatesTypes.AutoSpin;
				AutoSpinner();
				spinningManager.SetAutoSpinMode();
			}
			else if(spinStates==SpinStatesTypes.DisplayingPaylines)
			{
				EventManager.HidePaylines();
			}
		}
	}
	
	
	private void FreeSpinsCompleted()
	{
	}
	#endregion

	#region Overridden Methods
	protected override void SetFreeSpinVariables (int choice)
	{
		// The choice is ignored: model 1 at multiplier 1, with sticky wilds at indexes 1 and 3,
		// matching those shown again in ActualSpinCompleted.
		currentMachine.Setup(mathData,1);
		EconomyManager.saveData.freeSpinMathModel=1;
		Model.Machine.SlotMachineBase.Multiplier=1;
		spinningManager.transform.parent.GetComponentInChildren<PoolManager> ().ShowStickyWild(1,false);
		spinningManager.transform.parent.GetComponentInChildren<PoolManager>().ShowStickyWild(3,false);
	}
	protected override void PlayReelSound ()
	{
		Audiomanager.Audio.PlayMusic (Music.Cascade4);
	}
	#endregion
}
