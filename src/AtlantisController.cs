/*
 * Atlantis slot machine: the free-spin dialogue always gets -1 instead of the count, the fairy
 * spin music plays while reels spin, and the player's free-spin choice sets a spin count, math
 * model index and win multiplier.
 */
using UnityEngine;

public class AtlantisController : Controller
{
	protected override void ShowAnimalDialogueBox(int freeSpinCount)
	{
		base.ShowAnimalDialogueBox (-1);
	}

	protected override void PlayReelSound ()
	{
		Audiomanager.Audio.PlayMusic (Music.FairySpin);
	}
	
	protected override void SetFreeSpinVariables (int choice)
	{
		base.SetFreeSpinVariables (choice);
		
		Debug.Log("choice..."+choice);
		// Choice 1 gives 14 spins at multiplier 2, choice 2 gives 10 spins at 1, and choice 3
		// gives 7 spins at 4. Any other value leaves only what the base call set.
		if(choice==1)
		{
			Model.Machine.SlotMachineBase.CurrentFreeSpins=14;
			currentMachine.Setup(mathData,1);
			EconomyManager.saveData.freeSpinMathModel=1;
			Model.Machine.SlotMachineBase.Multiplier=2;
		}
		else if(choice==2)
		{
			Model.Machine.SlotMachineBase.CurrentFreeSpins=10;
			currentMachine.Setup(mathData,2);
			EconomyManager.saveData.freeSpinMathModel=2;
			Model.Machine.SlotMachineBase.Multiplier=1;
		}
		else if(choice==3)
		{
			Model.Machine.SlotMachineBase.CurrentFreeSpins=7;
			currentMachine.Setup(mathData,3);
			EconomyManager.saveData.freeSpinMathModel=3;
			Model.Machine.SlotMachineBase.Multiplier=4;
		}
	}

}
