/*
 * Fairy machine controller. During free spins it multiplies wins by the shared multiplier, skips
 * the base data update, and queues random wilds instead of paylines. The public methods
 * FairyFreeSpins and FairyBonusGame switch the game into free spins or the mini game. Each queues
 * a dialogue box and then starts CommandQueue execution.
 */
using UnityEngine;
using System.Collections;
using Network.Data;
using Model.Machine;


public class FairyController : Controller
{
	public override IEnumerator LoadMiniGame(MiniGameServerData data)
	{
		// GameController.SetSlotMachineView instantiates the reel and names it "Reel" after its
		// own one-second wait, so this pause comes before the lookup by name.
		yield return new WaitForSeconds(1f);
		Transform reel=GameObject.Find("Reel").transform;
		// The bonus is always set up from the first math model's special data.
		reel.GetComponentInChildren<FairyBonus2>().Initiliaze(mathData[0].specialMathData);
		CoroutineStarter.Instance.StartCoroutine(MiniGameController.Instance.loadMiniGames(data));
	}

	public override void UpdateData (bool updateTotalBet, long coins)
	{
		// During free spins the base update is skipped entirely.
		if(GameStates!=GameStatesTypes.FreeSpin)
			base.UpdateData (updateTotalBet, coins);
	}

	protected override void HandleWinnedCoins()
	{
		if(GameStates==GameStatesTypes.FreeSpin)
		{
			// The running free-spin total and the balance both get the win times the multiplier.
			// For example, 50 coins at multiplier 2 adds 100 to each.
			SlotMachineBase.FreeSpinWinnedCoins+=SlotMachineBase.winnedCoins*SlotMachineBase.Multiplier;
			
			EconomyManager.totalCoins+=SlotMachineBase.winnedCoins*SlotMachineBase.Multiplier;
		}

		else
		{
			// With rewarded free spins active, unmultiplied wins accumulate in
			// FreeSpinWinnedCoins, and the display shows that running total rather than this
			// spin's win.
			if(freeSpinsRewardedCount>0)
			{
				SlotMachineBase.FreeSpinWinnedCoins+=SlotMachineBase.winnedCoins;
				EventManager.ChangeWinningCoins(SlotMachineBase.FreeSpinWinnedCoins);
				EconomyManager.totalCoins+=SlotMachineBase.winnedCoins;

			}else
			{
				EventManager.ChangeWinningCoins(SlotMachineBase.winnedCoins);
				EconomyManager.totalCoins+=SlotMachineBase.winnedCoins;
			}
			
			EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 20);
		}

	}
	#region Overriden Methods
	protected override void ShowPaylines ()
	{
		PoolManager pool=spinningManager.transform.parent.GetComponentInChildren<PoolManager>();
		// In free spins the random wilds are queued as a command that calls back when done.
		// Otherwise paylines show only when minigame2Winned is false.
		if (GameStates==GameStatesTypes.FreeSpin) {
			CommandQueue.AddAction(delegate(System.Action 
						callBack) { pool.ShowFairyRandomWilds(callBack); }	, 0f, 105, false);
		}

		else if(!SlotMachineBase.minigame2Winned && GameStates!=GameStatesTypes.FreeSpin)
		{
			EventManager.ShowPaylines();
		}
	}
	
	public  void FairyFreeSpins(int freeSpinCount)
	{
		if(GameStates==GameStatesTypes.FreeSpin)
		{
			SlotMachineBase.freeSpinWinnedCount=freeSpinCount;
			// A retrigger adds to the spins left (3 left plus 5 won gives 8). Outside free spins
			// the award replaces the count.
			SlotMachineBase.CurrentFreeSpins+=freeSpinCount;
			freeSpinCount+=freeSpinCount;
			freeSpinRetrigger=true;
		}
		
		else
		{
			SlotMachineBase.freeSpinWinnedCount=freeSpinCount;
			SlotMachineBase.CurrentFreeSpins=SlotMachineBase.freeSpinWinnedCount;
			freeSpinCount=SlotMachineBase.CurrentFreeSpins;    
		}
		ActiveFreeSpinDialogBox(SlotMachineBase.CurrentFreeSpins);
		spinningManager.SetFreeSpinMode();
		CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
	}

	public void FairyBonusGame()
	{
		SlotMachineBase.miniGameWinned=true;
		// Shown paylines keep their state; any other spin state is cleared. Entering from free
		// spins is remembered in specialGameEntryState.
		if(spinStates!=SpinStatesTypes.DisplayingPaylines)
		{
			spinStates=SpinStatesTypes.None;
		}
		
		if(GameStates==GameStatesTypes.FreeSpin)
		{
			specialGameEntryState=GameStatesTypes.FreeSpin;
		}
		GameStates=GameStatesTypes.MiniGame;
		ActiveBonusDialogBox();
		CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
	}
	protected override void PlayReelSound ()
	{
		Audiomanager.Audio.PlayMusic (Music.FairySpin);
	}
	#endregion
}
