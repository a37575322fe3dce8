/*
 * Runs one million simulated rounds, each picking a step count and splitting it into small parts.
 * Every call rebuilds and sorts the probability and step pairs, CalculateBonus picks a count from
 * them, and FanNumbers splits that count and adds it to GrandTotal. SelectStep carries the count
 * from CalculateBonus to FanNumbers, so the call order in Geisha matters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeishaMiniGameLogic : MonoBehaviour {

	/// <summary>
	/// Steps[i] pairs with probability[i]. The probabilities add up to 1.00, which matches the top
	/// of the draw range.
	/// </summary>
	private int[] Steps = new int[] { 5, 6, 7, 8, 11, 15, 17, 20, 25, 30, 35, 40, 47 };
	private float[] probability = new float[] { 0.24f, 0.22f, 0.2f, 0.14f, 0.07f, 0.04f, 0.02f, 0.02f, 0.01f, 0.01f, 0.01f, 0.01f, 0.01f };

	private List<KeyValueObject> StepsProb_PairObjlist;

	private KeyValueObject KeyValueObj;
		
	private int SelectStep;

	System.Random rnd = new System.Random ();

	List<int> fanNumbers = new List<int>();
	    
	private void Start () {
		InvokeRepeating ("Geisha", 1, 0.01f);
	}
	private float RepeateNo;
	private float GrandTotal;

	private void Geisha () {
		if (RepeateNo >= 1000000) {
			CancelInvoke ("Geisha");
		}
		RepeateNo++;
		ListSorting ();
		SelectStep = CalculateBonus ();
		FanNumbers ();
	}

	/// <summary>
	/// Draws 0.01 to 1.00 and returns the first sorted entry whose running total, rounded to two
	/// decimals, reaches the draw. In ascending order the totals run 0.01 to 0.05, 0.07, 0.09,
	/// 0.13, 0.20, 0.34 and 0.54, so a draw of 0.50 returns 7.
	/// </summary>
	public int CalculateBonus () {
		float sum = 0;

		float RandomNumber = rnd.Next (1, 101) * 0.01f;

		for (int i = 0; i < StepsProb_PairObjlist.Count; i++) {
			sum = sum + StepsProb_PairObjlist [i].Probability;
			float roundedSum = (float)System.Math.Round (sum, 2);

			if (RandomNumber <= roundedSum) {
				int steps = StepsProb_PairObjlist [i].Bonus;
				Debug.Log ("amopunt won in geisha " + steps);
				return steps;
			}
		}
		return -1;
	} //CalculateBonus

	public void ListSorting () {
		StepsProb_PairObjlist = new List<KeyValueObject> ();
		for (int i = 0; i < probability.Length; i++) {
			KeyValueObj = new KeyValueObject (probability [i], Steps [i]);
			StepsProb_PairObjlist.Add (KeyValueObj);
		}
		// Ties may land in any order. That changes which step a slice returns, but not how often
		// each step wins.
		StepsProb_PairObjlist.Sort (new KeyComparer ());
	}

	/// <summary>
	/// Allows a value while it appears at most once in fanNumbers, so each value can be inserted at
	/// most twice.
	/// </summary>
	private bool CheckValueForInsertion (int randomNo) {
		int count = 0;
		if (fanNumbers.Count == 0) {
			return true;
		}
		else {
			for (int i = 0; i < fanNumbers.Count; i++) {
				if (fanNumbers [i] == randomNo) {
					count++;
				}
			}

			if (count > 1) {
				return false;
			}
			else {
				return true;
			}
		}
	}

	/// <summary>
	/// Keeps drawing parts (1 to 5 when SelectStep is below 7, otherwise 1 to 7) until one would
	/// pass SelectStep, then closes the gap with the remainder, so the parts sum to SelectStep.
	/// Example for 8: 5 is kept, 6 would reach 11, so 3 is added.
	/// </summary>
	private void FanNumbers () {
		int sumWithLastDraw = 0;
		int sumOfFanObjArr = 0;
		fanNumbers.Clear ();
		System.Random rnd = new System.Random ();
		int randomNo = 0;
			
		while (true) {
			if (SelectStep < 7) {
				randomNo = rnd.Next (1, 6);
			}
			else {
				randomNo = rnd.Next (1, 8);
			}
				
			if (CheckValueForInsertion (randomNo) == true) {
				sumWithLastDraw = sumWithLastDraw + randomNo;
				if (sumWithLastDraw > SelectStep) {
					break;
				}
				sumOfFanObjArr = sumOfFanObjArr + randomNo;
				fanNumbers.Add (randomNo);
			}
		} //While Loop

		if (SelectStep != sumOfFanObjArr) {
			int LastFannumber = CalculateLastFanObjectNo (randomNo, sumOfFanObjArr);
			fanNumbers.Add (LastFannumber);
		}

		int roundTotal = 0;
		for (int i = 0; i < fanNumbers.Count; i++) {
			roundTotal = roundTotal + fanNumbers [i];
		}
		GrandTotal = GrandTotal + roundTotal;
		Debug.Log ("RepeateNo " + RepeateNo + " ,total " + GrandTotal);
	}

	/// <summary>
	/// Counts down from the overshooting draw until it fills the gap, which returns SelectStep
	/// minus sumOfFanObjArr.
	/// </summary>
	private int CalculateLastFanObjectNo (int lastRandomNo, int sumOfFanObjArr) {
		int startSum = sumOfFanObjArr;
		while (true) {
			lastRandomNo--;
			sumOfFanObjArr = sumOfFanObjArr + lastRandomNo;
			if (sumOfFanObjArr == SelectStep) {
				break;
			}
			sumOfFanObjArr = startSum;
		}
		return lastRandomNo;
	}
}

/// <summary>
/// Orders pairs by ascending probability, so the rarest steps are checked first.
/// </summary>
public class KeyComparer : IComparer<KeyValueObject> {
	public int Compare (KeyValueObject x, KeyValueObject y) {
		if (x.Probability < y.Probability) {
			return -1;
		}
		else if (x.Probability > y.Probability) {
			return 1;
		}
		else {
			return 0;
		}
	}
}
