/*
 * Simulates a bonus wheel 100000 times and logs the running total. Start pairs each value with its
 * probability in RoundOneList, then calls Value every 0.01 seconds after a one-second wait. Each
 * call adds one CalculateBonus result until the counter reaches the limit and the repeat is
 * cancelled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Game.SlotGame.Server;

public struct BonusProbabilityPair {
	public int bonusValue;
	public float probability;
}


public class TestingWheel : MonoBehaviour {

	
	/// <summary>
	/// These are parallel arrays: Values[i] pairs with Probability[i], and each holds eight
	/// entries.
	/// </summary>
	int[] Values =				{10000, 5000, 2500, 1000, 	750, 	500, 	250,	150};
	float[] Probability =		{0.03f,	0.06f,	0.15f,	0.15f,	0.15f,	0.15f,	0.15f,	0.16f};

	float RepeateNo;


	System.Random rnd;

	public List<KeyValueObject> RoundOneList = new List<KeyValueObject>();

	double TotalValue;
	// Use this for initialization
	void Start () {
	
		rnd = new System.Random ();

		for (int i = 0; i < Probability.Length; i++) {
			RoundOneList.Add(new KeyValueObject(Probability[i],Values[i]));

		}


		InvokeRepeating ("Value", 1, 0.01f);
	} 

	void Value ()
	{
		if (RepeateNo >= 100000) {
			CancelInvoke ("Value");
			return;
		}
		RepeateNo++;
		TotalValue +=	CalculateBonus();
		Debug.Log("Value" + TotalValue + "No" + RepeateNo);
	}

	public int CalculateBonus(){
		RoundOneList.Sort(new KeyComparer());
		double cumulativeProbability = 0;
		// The roll is 0.01 to 1.00 in steps of 0.01. The eight probabilities sum to 1.00, and the
		// running sum is rounded to two places each step to keep float error off those boundaries.
		// The result is the first entry, in KeyComparer order, whose cumulative probability
		// reaches the roll; -1 is returned only if none does.
		double rolledProbability = ((rnd.Next(1,101))*0.01f);

		for (int i = 0; i < RoundOneList.Count; i ++)
		{		
			cumulativeProbability += RoundOneList[i].Probability;
			cumulativeProbability = Math.Round(cumulativeProbability, 2);
			if((rolledProbability) <= cumulativeProbability)
			{
				return RoundOneList[i].Bonus;
			}
		}

		return -1;
	}


}
