/*
 * Checks whether total XP has reached the next level; on a level-up it raises currentLevel,
 * unlocks any machine mapped to the new level, queues the unlock and level-up screens on
 * CommandQueue, reports analytics and resets the level's spin count.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System;

public class LevelHandler
{
	private static int unlockedLvl;
	public static bool LevelUpped = false;

	public LevelHandler ()
	{
	}

	public static void CheckLevelClear()
	{
		// Thresholds are indexed from level 1, so level 1 compares against entry 0; one call
		// raises at most one level.
		if (EconomyManager.totalXp >= EconomyManager.data.xpForNextLevel [EconomyManager.currentLevel - 1]) {
			EconomyManager.currentLevel++;

				//	updation of lvl
				LevelUpped = true;
				if (EconomyManager.data.MachineUnlock.ContainsKey (EconomyManager.currentLevel)) {
					unlockedLvl = EconomyManager.currentLevel;
					EconomyManager.UnLockMachine (EconomyManager.data.MachineUnlock [EconomyManager.currentLevel]);
					Debug.Log ("Unlock Sprite" + EconomyManager.data.MachineUnlock [EconomyManager.currentLevel]);
					// The queued actions read currentLevel when they run, not when they are
					// queued.
					CommandQueue.AddAction (delegate(Action callBack) {
						
						MachineUnlock.Activate (EconomyManager.data.MachineUnlock [EconomyManager.currentLevel], callBack);
						Debug.Log ("Activate Sprite" + EconomyManager.data.MachineUnlock [EconomyManager.currentLevel]);
					});
				}
				CommandQueue.AddAction (delegate(Action callBack) {									
					GameController.ControllerInstance.ShowLevelUp (callBack);				
				});

			// The event reports the spins played on the level just cleared; the count starts again
			// after it.
			Analytics.CustomEvent (Constants.CustomEvents.LevelClear_IOS.ToString (),
				new Dictionary<string, object>{ { "Machine", GameController.ControllerInstance.MachineType },
					{ "Level", EconomyManager.currentLevel },{ "Spins",EconomyManager.saveData.lvlSpins }
				});				
			EconomyManager.saveData.lvlSpins = 0;
		}
	}
}
