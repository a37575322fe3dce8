/*
 * Static hub that swaps the active machine controller and waits for the machine to finish loading.
 * SetMachine resets statics, unhooks the old controller's events, creates a controller for the
 * machine type, hooks its events and starts that type's loader. The loaders then feed
 * SetSlotMachineView, SetMiniGame and SetInGameUI, which each wait on levelLoad first. LoadGame
 * polls three flags that are set by loaded events. Once all three are set, it hides the loading
 * screen, sets the bet, restores any pending free spins or bonus game, and clears the flags.
 */
using UnityEngine;
using System.Collections;
using Model.Machine;
using Network.Data;

public class GameController : MonoBehaviour
{

	/// <summary>
	/// Controller of the machine in play. It is replaced on every SetMachine call and used by the
	/// loaders and the other static methods here.
	/// </summary>
	public static ControllerAbstract ControllerInstance;
	/// <summary>
	/// Set by the loaded events hooked in RegisterEvents. LoadGame waits for all three and then
	/// clears them.
	/// </summary>
	public static bool miniGameLoaded=false,uiInGameLoaded=false,reelLoaded=false;
	
	public static bool isShowingLoadingScreen {set;get;}
	
	/// <summary>
	/// Handle of the "GamePlay" level load started in OnSplashLoaded. SetMachine nulls it before a
	/// new machine loads.
	/// </summary>
	private static AsyncOperation levelLoad;
	
	/// <summary>
	/// Machine downloaders shared with the machine loaders, which look entries up by machine
	/// number.
	/// </summary>
	public static BetterList<MachineDownLoader> downloaders = new BetterList<MachineDownLoader>();

	public static void SetMachine(MachineType iMachineType,int freeSpinsRewarded=-1)
	{
		levelLoad=null;
		SlotMachineBase.ResetStatics();
		
		EconomyManager.saveData.GetFBData();
		// The old controller's handlers must be removed before the field is replaced. Otherwise
		// the old controller would keep receiving spin and load events.
		if(ControllerInstance != null)
		{
			DeRegisterEvents();
		}
		ControllerInstance =  SlotMachineFactory.CreateController(iMachineType);
		RegisterEvents();
		// -1 means nothing was rewarded. Any other value, zero included, is copied to both the
		// total and the remaining rewarded counts.
		if(freeSpinsRewarded!=-1)
		{
			ControllerInstance.freeSpinsRewardedCount=freeSpinsRewarded;
			ControllerInstance.currentfreeSpinsRewardedCount=freeSpinsRewarded;
		}
		CoroutineStarter.Instance.StartCoroutine(SlotMachineFactory.GetMachineLoader(iMachineType).LoadMachine(iMachineType));
		UnityEngine.Analytics.Analytics.CustomEvent(Constants.CustomEvents.MachinePlayed_IOS.ToString(), new System.Collections.Generic.Dictionary<string, object>
		                                            {
															{ "Machine", iMachineType.ToString() },
															{ "Level", EconomyManager.currentLevel },
		});
		Debug.Log("machineee" + iMachineType);
		
		}
	
	public static void OnSplashLoaded()
	{
		CoroutineStarter.Instance.StartCoroutine(LoadGame());
		// LoadGame is started first because it only polls flags. The Set coroutines wait on the
		// level load stored here.
		levelLoad=Application.LoadLevelAsync("GamePlay");
	}
	
	public static IEnumerator LoadSlotMachine(MachineType iMachineType)
	{
		yield return CoroutineStarter.Instance.StartCoroutine(SlotMachineFactory.GetMachineLoader(iMachineType).LoadMachine(iMachineType));
	}
	
	// When The MiniGame loaded
	static void MiniGameLoaded()
	{
		miniGameLoaded=true;
	}
	
	// When the UIInGame Loaded
	static void UIInGameLoaded()
	{
		uiInGameLoaded=true;
	}
	
	// When the Reel Loaded
	static void ReelLoaded()
	{
		reelLoaded=true;
	}
	
	static IEnumerator LoadGame()
	{
		
		// Each loop polls every 0.3 seconds. All three flags must be true before setup continues.
		while(!uiInGameLoaded)
			yield return new WaitForSeconds(0.3f);
		
		while(!miniGameLoaded)
			yield return new WaitForSeconds(0.3f);
		
		while(!reelLoaded)
			yield return new WaitForSeconds(0.3f);
		
		EventManager.HideLoadingScreen();
		// The second argument is true only while rewarded free spins remain.
		BetHandler.SetBetCurrentMachine(ControllerInstance.MachineType, ControllerInstance.currentfreeSpinsRewardedCount>0?true:false);
		InitializeSlotMachine();
		// A new player, who has no XP yet, is walked through the machine.
		if (EconomyManager.totalXp == 0) NGUITools.AddChild(ControllerInstance.View.UICameraObj, Resources.Load("Tutorial"));
		
		isShowingLoadingScreen=false;
		
		// Cleared so a later LoadGame waits for fresh load events.
		miniGameLoaded=false;
		uiInGameLoaded=false;
		reelLoaded=false;
		
	}
	
	public static IEnumerator SetInGameUI(InGameUIServerData data)
	{
		
		// Waits for the level load and then one more second before looking up the scene's
		// ViewController.
		yield return levelLoad;
		yield return new WaitForSeconds(1);
		
		ControllerInstance.View=GameObject.Find("ViewController").GetComponent<ViewControllerScript>();
		ControllerInstance.View.InstantiateUiObjects(data);
	}
	
	public static IEnumerator SetSlotMachineView(ReelData data)
	{
		
		yield return levelLoad;
		yield return new WaitForSeconds(1);
		// The fixed name lets FairyController find the reel with GameObject.Find.
		GameObject reel=GameObject.Instantiate(data.reel);
		reel.name="Reel";
	}
	
	public static IEnumerator SetMiniGame(MiniGameServerData data)
	{
		yield return levelLoad;
		
		// How the mini game loads is left to the controller's LoadMiniGame override.
		CoroutineStarter.Instance.StartCoroutine(ControllerInstance.LoadMiniGame(data));
	}
	
	private static void InitializeSlotMachine()
	{
		ControllerInstance.spinStates=SpinStatesTypes.Idle;
		ControllerInstance.GameStates=GameStatesTypes.NormalSpin;
		
		// Only one pending state is resumed, in this order: rewarded free spins, then free spins
		// saved for this machine, then a bonus game saved for this machine.
		if(ControllerInstance.freeSpinsRewardedCount > 0)
		{
			ControllerInstance.ActiveFreeSpinDialogBox(ControllerInstance.freeSpinsRewardedCount);
			CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
		}
		
		else if(EconomyManager.saveData.currentFreeSpins>0 && EconomyManager.saveData.freeSpinMachine==ControllerInstance.MachineType)
		{
			
			
			ControllerInstance.LoadLastSavedFS();
		}
		
		else if(EconomyManager.saveData.bonusGameWinned && EconomyManager.saveData.bonusMachine==ControllerInstance.MachineType)
		{
			
			Logger.UnityLog("Bonus Game Started");
			ControllerInstance.GameStates=GameStatesTypes.MiniGame;
			ControllerInstance.ActiveBonusDialogBox();
			CoroutineStarter.Instance.StartCoroutine(CommandQueue.StartExecution());
		}
	}
	
	static void RegisterEvents()
	{
		EventManager.SpinButtonClickedEvent+=ControllerInstance.OnSpinClicked;
		EventManager.SpinCompletedEvent+=ControllerInstance.OnSpinCompleted;
		EventManager.SpinButtonLongEvent+=ControllerInstance.OnSpinLongPressed;
		EventManager.ReelSpinningStoppedEvent+=ControllerInstance.ReelSpinningStopped;
		EventManager.UIInGameLoadedEvent+=UIInGameLoaded;
		EventManager.MiniGameLoadedEvent+=MiniGameLoaded;
		EventManager.ReelLoadedEvent+=ReelLoaded;
		EventManager.SpinMathProcessEvent+=WinTypeHandler.SetWinType;
		
		// Lets the controller hook its own extra events, as GemsController does for free-spin
		// start and end.
		ControllerInstance.ControllerInitialized(true);
		
	}
	
	static void DeRegisterEvents()
	{
		EventManager.SpinButtonClickedEvent -= ControllerInstance.OnSpinClicked;
		EventManager.SpinCompletedEvent-=ControllerInstance.OnSpinCompleted;
		EventManager.SpinButtonLongEvent -= ControllerInstance.OnSpinLongPressed;
		EventManager.ReelSpinningStoppedEvent -= ControllerInstance.ReelSpinningStopped;
		EventManager.UIInGameLoadedEvent -= UIInGameLoaded;
		EventManager.MiniGameLoadedEvent-=MiniGameLoaded;
		EventManager.ReelLoadedEvent-=ReelLoaded;
		EventManager.SpinMathProcessEvent-=WinTypeHandler.SetWinType;
		
		// Lets the controller remove the extra handlers it added.
		ControllerInstance.ControllerInitialized(false);
		
	}
}
