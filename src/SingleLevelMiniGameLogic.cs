/*
 * Draws bonuses from a probability table without repeating an entry. CalculateBonus copies the
 * caller's list, drops the entries drawn before, and picks from the rest with a draw scaled to
 * their remaining total. Drawn positions build up in IndexList across calls until ClearList
 * empties it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SingleLevelMiniGameLogic : MonoBehaviour {
	// Members//
	public ReadDataFromExcel ReadDataFromExcelRef;
	private List<KeyValueObject> BonusProb_PairObjlist;
	private List<int> IndexList = new List<int>();
	private int RandomRange;
	private KeyValueObject KeyValueObject;

	/// <summary>
	/// Removes the recorded entries from the working copy, sorts the rest by ascending probability,
	/// and sets RandomRange one past their total in hundredths. For example, remaining
	/// probabilities summing to 0.80 give 81, so draws run 1 to 80.
	/// </summary>
	public void ProbabilityRange () {
		
		for (int i = 0; i < IndexList.Count; i++) {
			if (i > 0 && IndexList [i] == IndexList [i - 1])
			{
				BonusProb_PairObjlist.RemoveAt (IndexList[i]);
			}
			else
			{
				BonusProb_PairObjlist.RemoveAt (IndexList[i] - i);
			}
		}
		
		BonusProb_PairObjlist.Sort (new KeyComparer());
		
		double sum = 0;
		
		for (int i = 0 ; i < BonusProb_PairObjlist.Count ; i++) {
			sum = sum + BonusProb_PairObjlist[i].Probability;
		}
		
		sum = Math.Round(sum, 2) * 100;
		RandomRange = (int)Math.Round(sum + 1);
	}

	private float repeate;

    public int CalculateBonus (System.Random rnd, List<KeyValueObject> list) {
        
        BonusProb_PairObjlist = new List<KeyValueObject>(list);
        ProbabilityRange();
        double sum = 0;
        
        // Rounded as MiniGameLogic rounds its draw, so a float-scaled 0.57000005 still falls in a bucket summing to 0.57.
        double RandomNumber = Math.Round(rnd.Next(1, RandomRange) * 0.01f, 2);
        
        for (int i = 0; i < BonusProb_PairObjlist.Count; i++)
        {
            sum = sum + BonusProb_PairObjlist[i].Probability;
            sum = Math.Round(sum, 2);
            
            if (RandomNumber <= sum)
            {
              
                int bonus = BonusProb_PairObjlist[i].Bonus;

                KeyValueObject = BonusProb_PairObjlist[i];


                // Records the entry's position in the caller's list and keeps the list sorted,
                // because the removal loop subtracts i to allow for entries already removed.
                IndexList.Add(list.IndexOf(KeyValueObject));
                IndexList.Sort ();
                return bonus;
            }
        }
        // Reached when no entries remain: RandomRange is then 1, the draw is 0.01, and the loop
        // has nothing to check.
        return -1;
    } //CalculateBonus
    
    public void ClearList () {
        IndexList.Clear ();
    }
}
