/*
 * During free spins, this slides a Spine fairy along x from where it starts to finalPosX over
 * fairyMovementTime seconds of unscaled time. When the timer passes that time, it plays the
 * sprinkle animation once. After 1.2 s it sends one star path to each wild cell, and 1.2 s after
 * that it plays each cell's wild animation. Three seconds after the paths start, it shows or hides
 * paylines and invokes the stored callback. The free-spin-end event sets hideFairy, and Update
 * then slides the fairy back.
 */
using UnityEngine;
using System.Collections;

public class RandomWildAdditions : MonoBehaviour {

	public SkeletonAnimation fairy;
	public string idleAnimationName;
	public string sprinklingAnimName;
	public StarPathAnimator[] pathAnimator;
	public bool showFairy;
	public bool hideFairy;
	float timer;
	public float fairyMovementTime;
	public float finalPosX;
	float initialPosX;

	PoolManager pool;
	System.Action callBack;

	public void Awake(){
		// The fairy's position at Awake is the point it returns to when hidden.
		initialPosX = fairy.transform.position.x;
		EventManager.FreeSpinEndEvent += Reset;
	}

	public void ShowRandomWilds (PoolManager poolManager, System.Action callBack = null){
		// Stored so that ShowPaylines, which runs seconds later from a coroutine, can invoke it.
		this.callBack = callBack;
		if (pool == null)
			pool = poolManager;
		// Outside free spins, or while a glide is already running, the callback runs at once and
		// nothing animates.
		if(GameController.ControllerInstance.GameStates != GameStatesTypes.FreeSpin){
			if(callBack != null)
			callBack();
			return;
		}
		if(showFairy){
			if(callBack != null)
			callBack();
			return;
		}
		showFairy = true;
		PlayAnimation(idleAnimationName, true);
	}
	
	public void Update () {

		if(showFairy){
			timer += Time.unscaledDeltaTime;
			// The sprinkle starts on the frame the timer passes the limit, and that frame still
			// applies one more movement step.
			if(timer > fairyMovementTime){
				PlayAnimation(sprinklingAnimName, false);
				StartCoroutine(FireParticles(1.2f));
				// Subscribed on every sprinkle; the handler removes itself once it has run.
				fairy.state.Complete += state_Complete;
				showFairy = false;
			}
			Vector3 position = fairy.transform.position;
			// For example, with initialPosX 0, finalPosX 6, fairyMovementTime 2 and a 0.02 s
			// frame, each step is 0.06, so the fairy arrives after about 2 s.
			float distance = ((finalPosX - initialPosX)*Time.unscaledDeltaTime)/fairyMovementTime;
			position.x = Mathf.MoveTowards(position.x, finalPosX, distance);
			fairy.transform.position = position;
		}

		if(hideFairy){
			timer += Time.unscaledDeltaTime;
			if(timer > fairyMovementTime){
				hideFairy = false;
				timer = 0;
			}
			
			Vector3 position = fairy.transform.position;
			float distance = ((finalPosX - initialPosX)*Time.unscaledDeltaTime)/fairyMovementTime;
			position.x = Mathf.MoveTowards(position.x, initialPosX, distance);
			fairy.transform.position = position;
		}
	}

	void state_Complete(Spine.AnimationState state, int trackIndex, int loopCount){
		// On the first completed sprinkle loop, the handler detaches and the fairy goes back to
		// looping idle.
		if(loopCount == 1){
			fairy.state.Complete -= state_Complete;
			ResetAnimation();
			PlayAnimation(idleAnimationName, true);
		}
	}
	
	void PlayAnimation(string animationName, bool isLoop){
		fairy.loop = isLoop;
		fairy.AnimationName = animationName;
	}
	
	void ResetAnimation(){
		fairy.loop = false;
		fairy.AnimationName = string.Empty;
		fairy.Reset();
	}

	IEnumerator FireParticles(float delay){
		yield return new WaitForSeconds(delay);

		int rowCount = Model.Machine.SlotMachineBase.rowCount;
		int columnCount = Model.Machine.SlotMachineBase.columnCount;
		
		int count = 0;
		
		for(int j=0;j<columnCount;j++){
			for(int i=0;i<rowCount;i++){
				// Any symbol id at or above randomWildId counts as a wild cell, scanned column by
				// column.
				if(Model.Machine.SlotMachineBase.spinOutcomeSymbols[i,j]>=Model.Machine.SlotMachineBase.randomWildId){
					// Flat cell index (rowCount*j + i) into the position array; pathAnimator needs at
					// least as many entries as wild cells.
					int cellIndex = (rowCount*j) + i;
					
					// Each wild cell takes the next path animator in scan order.
					pathAnimator[count].PlayAnimationEndPoint(ReelSpinningManager.visibleSymbolsPosition[cellIndex], false);
					
					// Because of this delay, the wild animation starts 2.4 s after the sprinkle.
					StartCoroutine(PlayRandomWildAnimation(cellIndex, 1.2f));
					
					count++;
				}
			}
		}
		StartCoroutine(ShowPaylines(3f));
	}
	
	IEnumerator PlayRandomWildAnimation(int symbolNumber, float delay){
		yield return new WaitForSeconds(delay);
		// symbolPointer maps the flat cell index to the symbol script shown in that cell.
		pool.symbolScripts[pool.symbolPointer[symbolNumber]].PlayRandomWildAnimation();
	}

	IEnumerator ShowPaylines(float delay){
		yield return new WaitForSeconds(delay);
		// After a minigame2 win, paylines are hidden and coin totals are left alone, but the
		// callback below still runs.
		if(Model.Machine.SlotMachineBase.minigame2Winned){
			EventManager.HidePaylines();
		}
		else{
			EventManager.ShowPaylines();
			EventManager.ChangeWinningCoins(Model.Machine.SlotMachineBase.FreeSpinWinnedCoins);
			EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0, 20);
			GameController.ControllerInstance.UpdateData(false, 0);
		}
		
		if(callBack != null)
			callBack();
	}
	
	void Reset(){
		timer = 0;
		// The timer restarts so that the return glide also lasts fairyMovementTime.
		hideFairy = true;
	}
	
	void OnDestroy(){
		EventManager.FreeSpinEndEvent -= Reset;
	}
}
