/*
 * A static event hub that lets slot-machine, mini-game, loading and network code signal each other
 * without direct references. One component subscribes to a public static event, and another calls
 * the matching static method, which invokes that event with the given arguments. Most wrappers
 * invoke their event directly, so at least one subscriber must be attached before they are called.
 * HideLoadingScreen and ChangeTotalCoins check for subscribers first and do nothing without one.
 * MiniGameLoadedEvent starts with an empty handler, so its wrapper can always run.
 */
using System;

public class EventManager {
	
	//Loading Screen
	public static event EventHandle ShowLoadingScreenEvent;
	public static event _EventHandler HideLoadingScreenEvent;
	public static event _EventHandler UIInGameLoadedEvent;
	/// <summary>
	/// The empty delegate is attached from the start and cannot be removed by subscribers. The
	/// event is therefore never null, and MiniGameLoaded can be called with no listeners.
	/// </summary>
	public static event _EventHandler MiniGameLoadedEvent = delegate {};
	public static event _EventHandler MiniGameStartedEvent;
	public static event _EventHandler MiniGameEndedEvent;
	public static event _EventHandler ReelLoadedEvent;
	public static event _EventHandler SpinMathProcessEvent;
	public static event EventHandle SingleReelStoppedEvent;
	public static event EventHandle ShowOutcomeSymbolsEvent;
	public static event _EventHandler StartSpinEvent;
	public static event EventHandle StopSingleSpinEvent;
	public static event _EventHandler ShowPaylinesEvent;
	public static event _EventHandler HidePaylinesEvent;
	public static event _EventHandler SpinCompletedEvent;
	public static event _EventHandler ReelSpinningStoppedEvent;
	public static event _EventHandler AnticipationSpinEvent;
	/// <summary>
	/// EconomyManager.ChangeXp raises this with the new total XP and the XP needed for the current
	/// level.
	/// </summary>
	public static event EventHandle_5 ChangeXPEvent;
	public static event EventHandle StartOnReelBonusEvent;
	public static event EventHandle_3 OnItemClick;
	public static event EventHandle LoadMiniGameEvent;
	public static event EventHandle_2 StartMiniGameEvent;
	public static event EventHandle FadeOutOtherImgEvent;
	public static event _EventHandler ResetValuesEvent;
	public static event EventHandle WinningCoinsEvent;
	/// <summary>
	/// This receives the coin total together with a delay and a step count, which ChangeTotalCoins
	/// defaults to 0 and 50.
	/// </summary>
	public static event EventHandle_4 TotalCoinsEvent;
	public static event EventHandle FreeSpinCountEvent;
	public static event EventHandle MultiplierCountEvent;
	public static event _EventHandler FreeSpinEndEvent;
	public static event _EventHandler FreeSpinStartEvent;
	public static event EventHandle TotalBetEvent;
	public static event _EventHandler SpinButtonLongEvent;	
	public static event _EventHandler SpinButtonClickedEvent;
	public static event _EventHandler NetworkInitialializedEvent;
	public static event _EventHandler LocalDataAvailableEvent;
	/// <summary>
	/// This uses the standard Action type and carries a machine type as an int plus whether its
	/// download succeeded.
	/// </summary>
	public static event Action<int, bool> DownloadingEvent;
	public static event _EventHandler NetworkLoadingCompleteEvent;

	//Events Call
	public static void UIInGameLoaded()
	{
		UIInGameLoadedEvent();
	}
	public static void MiniGameLoaded()
	{
		MiniGameLoadedEvent();
	}
	
	public static void MiniGameStarted()
	{
		MiniGameStartedEvent();
	}
	public static void MiniGameEnded()
	{
		MiniGameEndedEvent();
	}
	public static void ReelLoaded()
	{
		ReelLoadedEvent();
	}
	public static void ShowLoadingScreen(System.Object args)
	{
		// The argument passes through untouched as an object, so subscribers must cast it to
		// whatever type the caller supplied.
		ShowLoadingScreenEvent(args);
	}
	public static void HideLoadingScreen()
	{
		// The null check lets the loading screen be hidden even when nothing is listening; without
		// a listener the call does nothing.
		if (HideLoadingScreenEvent != null)
		{
			HideLoadingScreenEvent();
		}
	}
	public static void SpinMathProcessComplete()
	{
		SpinMathProcessEvent();
	}
	
	public static void SingleReelStopped(System.Object args)
	{
		SingleReelStoppedEvent(args);
	}
	public static void ReelSpinningStopped()
	{
		ReelSpinningStoppedEvent();
	}
	public static void ShowOutcomeSymbols(System.Object args)
	{
		ShowOutcomeSymbolsEvent(args);
	}
	
	
	public static void StartSpin()
	{
		StartSpinEvent();
	}
	
	public static void StopSingleSpin(object args)
	{
		StopSingleSpinEvent(args);
	}
	
	public static void ShowPaylines()
	{
		ShowPaylinesEvent();
	}
	
	public static void HidePaylines()
	{
		HidePaylinesEvent();
	}
	
	public static void SpinCompleted()
	{
		SpinCompletedEvent();
	}
	public static void AnticipationSpin()
	{
		AnticipationSpinEvent();
	}
	public static void ChangeXp(double totalXp, double nextLevelXp)
	{
		// Both values pass straight through. EconomyManager.ChangeXp supplies them, reading the
		// second from its level table.
		ChangeXPEvent(totalXp, nextLevelXp);
	}
	public static void StartOnReelBonus(System.Action callBack)
	{
		// The callback is handed to subscribers, and whether and when it runs is up to them.
		StartOnReelBonusEvent(callBack);
	}
	public static void SelectItem(object hitObject, object levelNo, object winningAmount)
	{
		// The three arguments are forwarded as objects in this order: hit object, level number,
		// winning amount.
		OnItemClick(hitObject, levelNo, winningAmount);
	}
	public static void LoadMiniGame(object InfoObject)
	{
		LoadMiniGameEvent(InfoObject);
	}
	public static void StartMiniGame(object BetObj, object multiplier)
	{
		StartMiniGameEvent(BetObj, multiplier);
	}
	
	public static void FadeOutOtherImgs(object hitObject)
	{
		FadeOutOtherImgEvent(hitObject);
	}
	
	public static void ResetValueOfMiniGame()
	{
		ResetValuesEvent();
	}
	public static void ChangeTotalCoins(double totalCoins, float delay = 0, long steps = 50)
	{
		// With no listener the coin update is dropped, rather than invoking a null delegate, which
		// would throw.
		if (TotalCoinsEvent != null)
		{
			TotalCoinsEvent(totalCoins, delay, steps);
		}
	}
	public static void FreeSpinEnd()
	{
		FreeSpinEndEvent();
	}
	public static void FreeSpinStart()
	{
		FreeSpinStartEvent();
	}
	
	public static void ChangeFreeSpinCount(object freeSpinCount)
	{
		FreeSpinCountEvent(freeSpinCount);
	}
	
	public static void ChangeMultiplierCount(object multiplierCount)
	{
		MultiplierCountEvent(multiplierCount);
	}
	
	public static void ChangeWinningCoins(object winningCoins)
	{
		WinningCoinsEvent(winningCoins);
	}
	public static void TotalBet(object totalBet)
	{
		TotalBetEvent(totalBet);
	}
	public static void SpinButtonLong()
	{
		SpinButtonLongEvent();
	}
	
	public static void SpinButtonClicked()
	{
		SpinButtonClickedEvent();
	}
	
	public static void NetworkInitializationComplete()
	{
		// This forwards to an event whose name is spelled differently from this method, so
		// subscribers must attach to NetworkInitialializedEvent.
		NetworkInitialializedEvent();
	}
	
	public static void LocalDataAvailable()
	{
		LocalDataAvailableEvent();
	}
	
	public static void Downloading(int machineType, bool success)
	{
		// The int is forwarded as is, and subscribers convert it back to the machine type they
		// expect.
		DownloadingEvent(machineType, success);
	}
	
	public static void NetworkLoadingComplete()
	{
		NetworkLoadingCompleteEvent();
	}
}
