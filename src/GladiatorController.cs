/*
 * Gladiator machine controller: on entering free spins it draws a random win multiplier from the
 * special math data's probability table.
 */
using UnityEngine;
using System;

public class GladiatorController : Controller
{

	#region Overridden Methods
	protected override void SetFreeSpinVariables (int choice)
	{
		currentMachine.Setup(mathData,1);
		EconomyManager.saveData.freeSpinMathModel=1;
		Model.Machine.SlotMachineBase.Multiplier=1;
		float sum=0;
		System.Random rand=new System.Random();
		// draw runs from 0.01 to 1.00. The first index where the running sum reaches draw wins, so
		// probabilities 0.5, 0.3, 0.2 with a draw of 0.62 give index 1. If the sum never reaches
		// draw, the multiplier stays 1.
		float draw=rand.Next(1,101)*0.01f;
		for(int i=0;i<Model.Machine.SlotMachineBase.currentMathData.specialMathData.multiplierRewardedProbability.Length;i++)
		{
			sum+=Model.Machine.SlotMachineBase.currentMathData.specialMathData.multiplierRewardedProbability[i];
			if(draw<=sum)
			{
				Model.Machine.SlotMachineBase.Multiplier=(int)Model.Machine.SlotMachineBase.currentMathData.specialMathData.multiplierRewarded[i];
				break;
			}
		}
	}
	protected override void PlayReelSound ()
	{
		Audiomanager.Audio.PlayMusic (Music.AncientSpin2);
	}
	#endregion
}
