/*
 * Animates one slot-machine reel: it builds a column of symbol objects under a scene object,
 * scrolls them one gap per step while spinning, and settles the visible rows with a damped spring
 * once an outcome is available. Initialize must run first, because it fills SymbolsReel,
 * initialPos and maxDistance. StartSpinning then sets the flags that OnPreRender reads, while
 * Update advances UniversalTimer, the clock every phase uses. Each reel marks itself in the shared
 * SpinningManagerAbstract.initialSpinCompleted array and broadcasts AnticipationSpin, which can
 * lengthen the spin of reels that have not settled. Until SetDirection is called, direction is 0
 * and the symbols never move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model.Machine;

public class ReelSpinningIndividual : MonoBehaviour {
	
	//Identify my Reel
	public int reelID;
	public bool underSpin;
	/// <summary>
	/// Set once per spin, when the stop spring passes 0.3 timer units; after that AnticipationSpin
	/// leaves this reel alone.
	/// </summary>
	private bool initialSpinCompleted;
	private GameObject reelParent;
	private GameObject[] SymbolsReel = null;
	private PoolManager pool ;
	
	private float gap;
	
	//Linear Tween
	private float timeStep ;
	private float duration;
	private int nSteps;
	/// <summary>
	/// Grows by Time.deltaTime * timeStep each frame and is only reset to 0 when the stop spring
	/// begins.
	/// </summary>
	private float UniversalTimer;
	 
	/// <summary>
	/// Y of the top slot; a wrapped symbol is placed at direction * maxDistance.
	/// </summary>
	private float maxDistance;
	private Vector3[] initialPos;
	
	/// <summary>
	/// Timer value at which the current one-gap step ends.
	/// </summary>
	private float actualDuration;
	
	//Stop Spin
	private bool stopSpin = false;
	private bool displayOutcomeSymbols = false;

	//reels are asynchronous
	public bool isOutcomeAvailable=false;
	/// <summary>
	/// Sign of the motion: with 1 the symbols move down and the bottom one wraps to the top.
	/// </summary>
	private int direction;
	private int currentStep =0;
	private int viewSymbolCount = 0;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
	/// disabled reel.
	/// </summary>
	private void OnEnable()
	{
		EventManager.ShowOutcomeSymbolsEvent += HideReel;
		EventManager.AnticipationSpinEvent += AnticipationSpin;
	}
	
	private void OnDisable()
	{
		EventManager.ShowOutcomeSymbolsEvent -= HideReel;
		EventManager.AnticipationSpinEvent -= AnticipationSpin;
	}
	
	public void Initialize(int id,ReelSpinningManager spinningManager) {
		pool = GameController.ControllerInstance.pool;
		reelID = id;
		gap = ReelSpinningManager.gap;
		timeStep = ReelSpinningManager.timeStep;
		duration = ReelSpinningManager.duration;
		// id is 1-based, which is why the group table is read at column id-1.
		CalculateNSteps(id);

		reelParent = GameObject.Find("Reel"+id);

		for(int i = 0; i < SlotMachineBase.groupMemberCountPerReel.GetLength(0); i++) {
			viewSymbolCount+= SlotMachineBase.groupMemberCountPerReel[i, id-1];
		}
		
		// +5 for random symbol generation buffer
		viewSymbolCount += spinningManager.symbolCount - SlotMachineBase.groupMemberCountPerReel.GetLength(0)+5;
		SymbolsReel = new GameObject[viewSymbolCount];
		ShowReel();
		
		int[] _preEmpting = new int[SlotMachineBase.groupMemberCountPerReel.GetLength(0)];
		for(int i = 0 ; i < _preEmpting.Length ; i ++)
		{
			_preEmpting[i] = SlotMachineBase.groupMemberCountPerReel[i, id-1];
		}
		
		for(int i = 0; i < viewSymbolCount; i++){
			int index = UnityEngine.Random.Range(0,spinningManager.symbolCount);
			if(GameController.ControllerInstance.MachineType == MachineType.Pirate && reelID == 3){
				int[] pirateSymbols = new int[]{0,9};
				index = pirateSymbols[UnityEngine.Random.Range(0,2)];
			}
			// An index below the group count is a grouped symbol, placed as a block of consecutive
			// slots when it fits. Later members of the block get the prefab only if
			// individualGroup is set, and otherwise an empty placeholder. A block of 3 starting at
			// i=5 fills slots 5–7, and the loop resumes at 8.
			if(index < _preEmpting.Length) 
			{
				if(_preEmpting[index] != 0 && (i + _preEmpting[index])<= SymbolsReel.Length){
					InstantiateReelSymbols(spinningManager.symbolPrefabs[index],i,false);
					for(int k = 1; k < _preEmpting[index]; k++){				
						if(SlotMachineBase.individualGroup[index]){
							InstantiateReelSymbols(spinningManager.symbolPrefabs[index],i+k,false);
						}
						else
							InstantiateReelSymbols(null,i+k,false);
					}
					i+=_preEmpting[index]-1;
				}
				// to set Emplty symbol where it show blank elsewhere in reel
				else 
				{
					if(_preEmpting[index] == 0)
					{
						InstantiateReelSymbols(spinningManager.symbolPrefabs[index],i,false);
					}
					else
					{
						index = UnityEngine.Random.Range(_preEmpting.Length,spinningManager.symbolCount);
						InstantiateReelSymbols(spinningManager.symbolPrefabs[index],i,false);
					}
				}
			}
			else
			{
				InstantiateReelSymbols(spinningManager.symbolPrefabs[index],i,false);
			}
		}
		
		InitialSymbolPositionsSetup();
	}
	
	/// <summary>
	/// The formula reduces to minimumSteps + id*(gapMargin - k), with k 9 for free spins and fast
	/// autospins and 4 otherwise. With minimumSteps 20, gapMargin 6 and id 2, that gives 24 steps
	/// normally and 14 when fast, so each later reel spins longer.
	/// </summary>
	private void CalculateNSteps(int id)
	{
		if((GameController.ControllerInstance.GameStates == GameStatesTypes.FreeSpin) || (GameController.ControllerInstance.GameStates == GameStatesTypes.AutoSpin && Game.SlotGame.Server.PlayerLocalData.FastSpin))
			nSteps = ReelSpinningManager.minimumSteps - 9 + (id * ReelSpinningManager.gapMargin - 9 * (id-1));
		else
			nSteps = ReelSpinningManager.minimumSteps - 4 + (id * ReelSpinningManager.gapMargin - 4 * (id-1));
	}
	
	private void InstantiateReelSymbols(GameObject symbolPrefab, int index, bool isEmpty)
	{
		if(symbolPrefab != null)
		{
			if(!isEmpty)
			{
				SymbolsReel[index] = Instantiate(symbolPrefab,Vector3.zero,Quaternion.identity) as GameObject; 
			}
		}
		else
		{
			// A null prefab yields an empty GameObject, which keeps the slot occupied so that
			// positioning code can index it.
			SymbolsReel[index] = new GameObject();
		}
		SymbolsReel[index].transform.parent = reelParent.transform;
		SymbolsReel[index].transform.localScale = Vector3.one;
	}
	
	private void ChangeSymbolSprites(Sprite iSprite,int index, bool isEmpty)
	{
		SymbolsReel[index].GetComponent<SpriteRenderer>().sprite = iSprite;
		SymbolsReel[index].SetActive(true);
	}
	
	public void ReSetupReel(ReelSpinningManager spinningManager)
	{
	}
	
	private void InitialSymbolPositionsSetup()
	{
		// Centres the column on 0. With gap 1, 17 slots and rowCount 3, the value is 18, then 9
		// after halving, then 8, so the slots sit at 8 down to -8. An odd viewSymbolCount +
		// rowCount first removes one gap.
		float maxPosition = gap * SymbolsReel.Length + gap;
		if((viewSymbolCount + SlotMachineBase.rowCount) % 2 != 0)
			maxPosition -= gap;
		
		maxPosition /= 2.0f;
		maxPosition -= gap;
		maxDistance = maxPosition;
		
		for(int i=0; i < SymbolsReel.Length;i++){			
			Vector3 pos = Vector3.zero;
			pos.y = maxPosition - gap * i;
			SymbolsReel[i].transform.localPosition = pos;
		}
		
		initialPos = new Vector3[SymbolsReel.Length];
		for(int i=0; i < initialPos.Length;i++)
			initialPos[i] = SymbolsReel[i].transform.localPosition;
		
		// The first step then ends one duration after the current timer value.
		actualDuration = duration + UniversalTimer;
	}
	
	void HideReel(object args)
	{
		// The event payload is the zero-based reel index, unboxed as int.
		if((int)args == (reelID - 1))
			reelParent.SetActive(false);
	}
	
	void ShowReel()
	{
		// A sticky-wild column keeps this reel hidden.
		if(SlotMachineBase.stickyWildColumn != null && SlotMachineBase.stickyWildColumn[reelID-1])
			reelParent.SetActive(false);
		else
			reelParent.SetActive(true);
	}
	
	private void OnPreRender () {
		if(underSpin)
		{
			// displayOutcomeSymbols makes ShowOutcomeSymbols fire only on the first stopping frame
			// of each spin.
			if(!stopSpin)
				Spinning();
			else
			{
				if(displayOutcomeSymbols)
				{
					displayOutcomeSymbols = false;
					PoolManager.showAwardStar = true;
					EventManager.ShowOutcomeSymbols(reelID -1);
				}
				SpinningStopEffect();
			}
		}
	}
	
	/// <summary>
	/// nSteps and timeStep are recomputed because the game state may have changed and anticipation
	/// may have altered them on the previous spin.
	/// </summary>
	public void StartSpinning(ReelSpinningManager spinningManager) {
		
		ShowReel();
		CalculateNSteps(reelID);
		timeStep = ReelSpinningManager.timeStep; 
		actualDuration = UniversalTimer + duration;
		currentStep = 0;
		stopSpin = false;
		underSpin = true;
		initialSpinCompleted = false;
		displayOutcomeSymbols = true;	//New functionality of setting reel value
		Audiomanager.Audio.isDoubleClickOnSpin = false;
	}

	/// <summary>
	/// Same reset as StartSpinning after a delay, except that isDoubleClickOnSpin is left
	/// unchanged.
	/// </summary>
	private IEnumerator DelayedStart(float time,ReelSpinningManager spinningManager)
	{
		yield return new WaitForSeconds(time);
		ShowReel();
		CalculateNSteps(reelID);
		timeStep = ReelSpinningManager.timeStep; 
		actualDuration = UniversalTimer + duration;
		currentStep = 0;
		stopSpin = false;
		underSpin = true;
		initialSpinCompleted = false;
		displayOutcomeSymbols = true;	//New functionality of setting reel value
	}
	
	/// <summary>
	/// Has an effect only once the outcome is available. It then places the stop 5 + reelID steps
	/// ahead, so reel 1 runs 6 more steps and reel 3 runs 8, which staggers the stops.
	/// </summary>
	public void StopSpinning(){
		if(isOutcomeAvailable)
			nSteps = currentStep + 5 +reelID; 
	}

	/// <summary>
	/// Counts special symbols landed on settled reels and the unsettled reels able to show each
	/// one. When any of the three types has landed twice, and a type has landed + possible ≥ 3 and
	/// can appear on this reel, the reel gets 15 extra steps and a faster timer. For example, two
	/// scatters landed plus this reel gives 3. Every broadcast before this reel settles can add
	/// another 15.
	/// </summary>
	private void AnticipationSpin()
	{
		int[] landedCount = new int[SlotMachineBase.specialSymbolCount.GetLength(0)];
		int[] spinningCount = new int[SlotMachineBase.specialSymbolCount.GetLength(0)];
		bool anticipate = false;
		if(!initialSpinCompleted)
		{
			int [] rowStart = SlotMachineFactory.GetRowStartIndex(GameController.ControllerInstance.MachineType);

			for (int i = 0; i < SlotMachineBase.columnCount; i++)
			{
				// rowStart and rowCountirregular give each column's row range within
				// spinOutcomeSymbols.
				int rowLength = rowStart[i] + SlotMachineBase.rowCountirregular[i];
				if(SpinningManagerAbstract.initialSpinCompleted[i])
				{
					for (int j = rowStart[i]; j < rowLength; j ++)
					{
						int symbol = SlotMachineBase.spinOutcomeSymbols[j, i];
						if(symbol == SlotMachineBase.scatterId) // christmaswild
						{
							landedCount[0]++;
							if(landedCount[0] >= 2)
								anticipate = true;
						}
						else if (symbol == SlotMachineBase.bonusId) // christmasScatter
						{
							landedCount[1]++;

							if(landedCount [1] >= 2)
								anticipate = true;
						}
						else if (symbol == SlotMachineBase.bonusId2) // christmassFreespin
						{
							landedCount[2]++;

							if(landedCount [2] >= 2)
								anticipate = true;
						}
					}
				}
				else
				{
					for (int j = 0; j < SlotMachineBase.specialSymbolCount.GetLength(0); j ++)
					{
						if(SlotMachineBase.specialSymbolCount[j,i] > 0)
							spinningCount[j]++;
					}
				}
			}
			if(anticipate)
			{
				StartCoroutine(Audiomanager.Audio.CompleteReelSoundStop(0.3f));
				if(!Audiomanager.Audio.isDoubleClickOnSpin)
					Audiomanager.Audio.PlaySfx(SFX.Snare2);
				for(int i =0; i < SlotMachineBase.specialSymbolCount.GetLength(0); i ++)
				{
					if( (spinningCount[i] + landedCount[i]) >= 3 && SlotMachineBase.specialSymbolCount[i, reelID-1] > 0)
					{
						timeStep = ReelSpinningManager.timeStep + 0.2f;
						nSteps += 15;
						break;
					}
				}
			}
		}
	}

	private void Spinning() {
		
		if(UniversalTimer <= actualDuration) {
			
			// The first argument is the time elapsed since the step began, so pos runs from 0 to
			// gap. Halfway through a step the symbols are offset by gap/2.
			float pos = LinearTween(UniversalTimer - actualDuration + duration, gap, 0, duration);
			for(int i =0 ;i < SymbolsReel.Length; i++) {
				Vector3 posVector = Vector3.zero;
				posVector.y = -direction * pos + initialPos[i].y;
				SymbolsReel[i].transform.localPosition = posVector;				
			}
			
		} else {
			
			currentStep++;
			
			// If the step budget runs out with no outcome, the reel keeps going in blocks of 5
			// steps.
			if(currentStep >= nSteps) {
				//Stop Spin
				if(isOutcomeAvailable)
				{
					stopSpin = true;
					// Resetting the timer starts the spring curve at 0.
					UniversalTimer = 0;
					isOutcomeAvailable = false;
				}
				else
					nSteps+=5;
			}
			
			//Put Symbols back to start
			for(int i=0;i < SymbolsReel.Length; i++)
			{
				Vector3 pos = Vector3.zero;
				pos.y = -direction * gap + initialPos[i].y;
				SymbolsReel[i].transform.localPosition = pos;				
			}
			
			//Set Last Symbol to First
			SymbolsReel[SymbolsReel.Length - 1].transform.localPosition = new Vector3(0, direction * maxDistance, 0);
			// Rotating the array keeps index 0 as the top symbol, whichever way the reel moves.
			if(direction == 1)
			{
				GameObject wrappedSymbol = 	SymbolsReel[SymbolsReel.Length - 1];
				for(int i = SymbolsReel.Length - 1; i >= 1; i --)
				{		
					SymbolsReel[i] = SymbolsReel[i-1];
				}				
				SymbolsReel[0] = wrappedSymbol;
			}
			else
			{
				GameObject wrappedSymbol = 	SymbolsReel[0];
				for(int i = 0; i < SymbolsReel.Length - 1; i ++)
				{		
					SymbolsReel[i] = SymbolsReel[i+1];
				}	
				SymbolsReel[SymbolsReel.Length - 1] = wrappedSymbol;
			}

			actualDuration = UniversalTimer + duration;
			
			//Update the pos
			for(int i =0;i < initialPos.Length; i++)
				initialPos[i] = SymbolsReel[i].transform.localPosition;
			
		}
		
	}
	
	private void SpinningStopEffect() {
		
		int rowCount =SlotMachineBase.rowCount;
		// The spring is -sin(5t)·e^-t over 0..0.6: about -0.74 at 0.3 and -0.08 at 0.6.
		float pos = springTween(0, UniversalTimer);
		
		// Pool positions are reset whenever the offset is within 0.1, which happens in the first
		// frames and near the end.
		if(Mathf.Abs (pos) < .1f){
			pool.ResetPositions(reelID);
			pos = 0;
		}
		
		//Stop Reel
		
		if(UniversalTimer >= .6f) { 
			underSpin = false;
			PoolManager.showAwardStar = false;
			EventManager.SingleReelStopped(reelID - 1);
			if(!Audiomanager.Audio.isDoubleClickOnSpin)
				Audiomanager.Audio.PlaySfx(SFX.SingleReelStop2);
			if(GameController.ControllerInstance.MachineType == MachineType.Geisha || GameController.ControllerInstance.MachineType == MachineType.Gold)
				pool.ShowExpandingWild(reelID - 1);
		}
		// Settling reels tell the others, so reels still spinning can extend themselves.
		if(UniversalTimer >= .3f && !initialSpinCompleted)
		{
			initialSpinCompleted = true;
			SpinningManagerAbstract.initialSpinCompleted[reelID-1] = true;
			EventManager.AnticipationSpin();
		}
		for(int i =0 ; i < rowCount; i ++) {
			Vector3 position = Vector3.zero;
			position.y = direction*pos;
			//offseting movement
			SymbolsReel[i].transform.localPosition = position;
			//save Final position
			int cellIndex = (rowCount*(reelID -1)) + i;
			pool.SetSingleSymbolPosition(cellIndex,position);
		}
	}

	private void Update()
	{
		UniversalTimer+= Time.deltaTime*(timeStep );
	}

	public void SetDirection(int _direction)
	{
		direction = _direction;
	}
	
	/// <summary>
	/// Returns b + (p-b)·t/d, which is p·t/d when b is 0.
	/// </summary>
	private float LinearTween(float t, float p, float b, float d) {
		float differenceInPosition = p - b;
		t/=d;
		b = b + (differenceInPosition * Mathf.Pow(t,1));
		return b;
	}
	
	float springTween(float start, float value)
	{
		value = Mathf.Clamp(value, 0.0f, .6f);
		value = (-Mathf.Sin(5.0f * value) * Mathf.Exp(-1.0f * value));
		return(start + value);
	}
	
	/// <summary>
	/// Mathf.Lerp clamps value to the range 0..1.
	/// </summary>
	float linear(float start, float end, float value) {
		return Mathf.Lerp(start, end, value);
	}
}
