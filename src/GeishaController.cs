/*
 * Geisha machine controller. Before each free spin it hides the sticky expanding wilds, then picks
 * a math model and wild layout from the number of free spins left. After that it hands over to the
 * base free spinner.
 */
using UnityEngine;
using System.Collections;

public class GeishaController : Controller
{
	#region Overriden Methods
	public override void FreeSpinner ()
	{
		// The spin state stays None through the two one-second pauses and returns to Idle just
		// before base.FreeSpinner runs.
		ChangeSpinState(SpinStatesTypes.None);
		CoroutineStarter.Instance.StartCoroutine(GeishaFreeSpins());
	}

	IEnumerator GeishaFreeSpins()
	{
		PoolManager pool=spinningManager.transform.parent.GetComponentInChildren<PoolManager>();
		pool.HideStickyExpandingWild(-1);
		yield return new WaitForSeconds(1);
		// The number of spins left selects the layout. For example, with 4 left, model 2 is set up
		// and a wild shows at index 3. With 5 left the model is unchanged, and counts outside 1 to
		// 5 leave every wild hidden.
		switch(Model.Machine.SlotMachineBase.CurrentFreeSpins)
		{
		case 5:
			pool.ShowStickyExpandingWild(1);
			break;
		case 4:
			currentMachine.Setup(mathData,2);
			pool.ShowStickyExpandingWild(3,false);
			break;
		case 3:
			currentMachine.Setup(mathData,3);
			pool.ShowStickyExpandingWild(1);
			pool.ShowStickyExpandingWild(3,false);
			break;
		case 2:
			currentMachine.Setup(mathData,4);
			pool.ShowStickyExpandingWild(0);
			pool.ShowStickyExpandingWild(4,false);
			break;
		case 1:
			currentMachine.Setup(mathData,3);
			pool.ShowStickyExpandingWild(1);
			pool.ShowStickyExpandingWild(3,false);
			break;
		}
		
		yield return new WaitForSeconds(1);
		ChangeSpinState(SpinStatesTypes.Idle);
		base.FreeSpinner();
	}

	protected override void OnFreeSpinsWin ()
	{
		base.OnFreeSpinsWin ();
		// Whatever the base call set, Geisha free spins run at multiplier 1.
		Model.Machine.SlotMachineBase.Multiplier=1;
	}

	protected override void SetFreeSpinVariables (int choice)
	{
		// The choice is ignored: free spins always start on model 1, with a wild shown at index 1.
		currentMachine.Setup(mathData,1);
		EconomyManager.saveData.freeSpinMathModel=1;
		pool.ShowStickyExpandingWild(1);
	}
	protected override void PlayReelSound ()
	{
		Audiomanager.Audio.PlayMusic (Music.FairySpin2);
	}
	#endregion
}
