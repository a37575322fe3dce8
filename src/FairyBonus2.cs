/*
 * Runs a pick-one-card on-reel bonus. When the on-reel bonus event fires, ShowBonusGame stores the
 * callback, places the cards over reel symbols named "WIN" and enables clicking. Update takes the
 * first click, CalculateValue draws that card's prize, and ShowRemainingValues fills in the other
 * cards before GiveRewards pays out and ResetGame clears the state. The ShowBonus flags are shared
 * by the draw and the reveal, so the unpicked cards show the prize kinds the pick did not get. The
 * stored callback is run either by ResetGame or by the static ReturnToGame, depending on whether a
 * cash win set minigame2Winned.
 */
using Model.Machine;
using static Network.Data.MathModelServerData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FairyBonus2 : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; ReturnToGame reaches the running bonus through it.
	/// </summary>
	public static FairyBonus2 instance;

	public FairySymbolBonus2[] symbols;
	public GameObject[] winText;

	int freeSpinWonned = 0;
	float cashAwarded = 0;
	bool bonusWonned = false;

	SpecialMathData maths;
	int currentIndex = 0;
	bool canPlay = false;

	/// <summary>
	/// One flag per prize kind (0 bonus, 1 cash, 2 free spins). Each is set to 1 once that kind
	/// appears on a card, and ResetGame clears them.
	/// </summary>
	int[] ShowBonus = new int[3];

	/// <summary>
	/// Continuation passed in with the bonus event. ResetGame or ReturnToGame invokes it and nulls
	/// it, whichever runs first while it is still set.
	/// </summary>
	System.Action callBak;

	void Awake()
	{
		// The subscription stays in place while Initiliaze keeps the object inactive, so the event
		// can reactivate it.
		EventManager.StartOnReelBonusEvent += ShowBonusGame;
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		//Just for debugging
		Logger.UnityLog ("Start");
		// Each card learns its array position, which Update later uses to index symbols and
		// winText.
		for (int i = 0; i < symbols.Length; i++) {
			symbols [i].SetIndex (i);
		}
	}

	/// <summary>
	/// Stores the math data used by every draw, hides the bonus until the event fires and reports
	/// the reel as loaded.
	/// </summary>
	public void Initiliaze(SpecialMathData data)
	{
		maths = data;
		gameObject.SetActive (false);
		EventManager.ReelLoaded ();
	}

	void Update()
	{
		// canPlay is true only between ShowBonusGame and the first valid click, so only one card
		// can be picked per bonus.
		if (!canPlay)
			return;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (ray, out hit)) {
			// Only a left click on a collider named "Bonus_Fairy" counts. Setting clicked makes
			// the reveal skip this card.
			if (Input.GetMouseButtonDown (0) && hit.collider.name == "Bonus_Fairy") {
				FairySymbolBonus2 symbol = hit.collider.GetComponent<FairySymbolBonus2>();
				currentIndex = symbol.index;
				CalculateValue ();
				symbol.clicked = true;
				canPlay = false;
				StartCoroutine (ShowRemainingValues ());
			}
		}
	}

	void ShowBonusGame(object data)
	{
		// The event payload must be an Action, or this cast throws.
		callBak = (System.Action)data;
		BottomPanelScript.ActiveFairyReelBonus ();
		gameObject.SetActive (true);
		PoolManager pool = transform.parent.GetComponentInChildren<PoolManager>();
		int indexCount = 0;
		// Walks the visible reel symbols in order and moves the next card onto each one named
		// "WIN". The number of WIN symbols must not exceed symbols.Length.
		for (int i = 0; i < pool.symbolPointer.Length; i++) {
			if (pool.symbolScripts [pool.symbolPointer [i]].thisTransform.name == "WIN") {
				symbols [indexCount].transform.position = pool.symbolScripts [pool.symbolPointer [i]].thisTransform.position;
				symbols [indexCount].ShowTransition ();
				indexCount++;
			}
		}
		canPlay = true;
	}

	void CalculateValue()
	{
		System.Random rand = new System.Random ();
		// The draw is a multiple of 0.001 in (0, 1], and the first prize whose running sum reaches
		// it is chosen. For example, probabilities 0.2, 0.5, 0.3 with a draw of 0.65 give sums 0.2
		// then 0.7, which selects index 1. If the sums never reach the draw, no prize is set.
		float draw = rand.Next (1, 1001) * 0.001f;
		float cumulative = 0;

		for (int i = 0; i < maths.choosingProbabilties.Length; i++) {
			cumulative += maths.choosingProbabilties [i];
			if (draw <= cumulative) {
				winText [currentIndex].SetActive (false);

				// Index i is matched against FairySymbolRevealEnum values, so choosingProbabilties
				// must be ordered the same way as that enum.
				switch (i) {
				case (int)FairySymbolRevealEnum.Bonus:
					symbols [currentIndex].ShowText ("Bonus", 0);
					ShowBonus [0] = 1;
					bonusWonned = true;
					break;
				case (int)FairySymbolRevealEnum.Reward:
					cashAwarded = CashCalculation(rand);
					symbols [currentIndex].ShowText (cashAwarded.ToString () + "x",1);
					ShowBonus [1] = 1;
					break;
				case (int)FairySymbolRevealEnum.Freespin:
					//Logic to calculate freespins
					freeSpinWonned = maths.freeSpinsRewarded [0];
					symbols [currentIndex].ShowText (freeSpinWonned.ToString (), 2);
					ShowBonus [2] = 1;
					break;
				}
				break;
			}
		}
	}

	float CashCalculation(System.Random rand)
	{
		float cash = 0;

		// Uses the same cumulative draw as CalculateValue. The chosen cashRewarded entry is later
		// multiplied by the total bet, and the method returns 0 if the sums fall short.
		float cashDraw = rand.Next (1, 1001) * 0.001f;
		float cumulativeCash = 0;
		for (int i = 0; i < maths.cashRewardedProbability.Length; i++) {
			cumulativeCash += maths.cashRewardedProbability [i];
			if (cashDraw <= cumulativeCash) {
				cash = maths.cashRewarded [i];
				break;
			}
		}
		return cash;
	}

	public IEnumerator ShowRemainingValues()
	{
		yield return new WaitForSeconds (1.5f); // shows bonus of clicked card and win for non clicked removed
		for (int i = 0; i < symbols.Length; i++) {
			if (!symbols [i].clicked) {
				winText [i].SetActive (false);
				symbols [i].Dimm ();
				int val = Random.Range (0, 3);
				// In array order, each unpicked card takes the first prize kind not yet shown.
				// Once all three flags are set, any further cards stay dimmed with no text.
				if (ShowBonus [0] == 0) {
					symbols [i].ShowText ("Bonus",0);
					ShowBonus [0] = 1;
				} else if (ShowBonus [1] == 0) {
					// This cash value comes from a fresh draw and is for display only; cashAwarded
					// is left unchanged.
					symbols [i].ShowText (CashCalculation (new System.Random ()).ToString () + "x",1);
					ShowBonus [1] = 1;
				} else if (ShowBonus [2] == 0) {
					symbols [i].ShowText (maths.freeSpinsRewarded [0].ToString (),2,true); // Logic to calculate freespins
					ShowBonus [2] = 1;
				}
			}
		}
		yield return new WaitForSeconds (1.5f);
		GiveRewards ();
	}

	void GiveRewards()
	{
		// Cleared first so that only a cash payout leaves it true. In that case ResetGame leaves
		// the callback for ReturnToGame.
		SlotMachineBase.minigame2Winned = false;

		// Checked in order: bonus game, then free spins, then cash. One pick sets at most one of
		// these.
		if (bonusWonned) {
			((FairyController)GameController.ControllerInstance).FairyBonusGame ();
		} else if (freeSpinWonned > 0) {
			((FairyController)GameController.ControllerInstance).FairyFreeSpins (freeSpinWonned);
		} else if (cashAwarded > 0) {
			SlotMachineBase.minigame2Winned = true;
			// Multiplier times the total bet, truncated to long. For example, 2.5x on a bet of 40
			// pays 100.
			long cashWon = (long)(cashAwarded * BetHandler.totalBet);
			OnReelExitDialogBox.Activate (cashWon);
			GameController.ControllerInstance.UpdateData (false, cashWon);
			EconomyManager.totalCoins += cashWon;
			EventManager.ChangeWinningCoins (cashWon);
			EventManager.ChangeTotalCoins (EconomyManager.totalCoins, 0, 50);
		}
		BottomPanelScript.DeactiveFairyReelBonus ();
		StartCoroutine (ResetGame());
	}

	/// <summary>
	/// Finishes a cash-win bonus. It clears the win flag, returns spinning to Idle, runs the stored
	/// callback once and resumes free spins if the game is in that state. Requires instance to be
	/// set.
	/// </summary>
	public static void ReturnToGame()
	{
		SlotMachineBase.minigame2Winned = false;
		GameController.ControllerInstance.spinStates = SpinStatesTypes.Idle;
		if (instance.callBak != null)
		{
			instance.callBak.Invoke();
			instance.callBak = null;
		}
		if (GameController.ControllerInstance.GameStates == GameStatesTypes.FreeSpin)
		{
			GameController.ControllerInstance.FreeSpinner();
		}
	}

	IEnumerator ResetGame()
	{
		// Moves the bonus off-screen during the wait, before it is hidden and returned to zero.
		transform.localPosition = new Vector3(1000, 1000, 0);
		freeSpinWonned = 0;
		bonusWonned = false;
		cashAwarded = 0;
		for(int i = 0; i < ShowBonus.Length; i++)
			ShowBonus[i] = 0;
		for (int i = 0; i < symbols.Length; i++) {
			symbols [i].ResetSymbols ();
			winText [i].SetActive (true);
			symbols[i].clicked = false;
		}
		yield return new WaitForSeconds (2);
		gameObject.SetActive (false);
		// On a cash win the callback is left for ReturnToGame.
		if (!SlotMachineBase.minigame2Winned && callBak != null)
		{
			callBak.Invoke();
			callBak = null;
		}
		transform.localPosition = Vector3.zero;
	}

	void OnDestroy()
	{
		EventManager.StartOnReelBonusEvent -= ShowBonusGame;
		instance = null;
	}
}
