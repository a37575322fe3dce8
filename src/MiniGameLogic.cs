using UnityEngine;
using System;
using System.Collections.Generic;

public class MiniGameLogic
{
    private KeyValueObject KeyValueObj;
    private double[] cumulativeProbabilities;
    private double randomNo;
    private BonusProbabilityPair BonusProbPairObj;
    private List<KeyValueObject> BonusProb_PairObjlist;///< To Contain list of Probability Multiplier pair.
    private List<int> IndexList = new List<int>(); ///< To Contail Indexes of Numbers in each round.
    private int RandomRange = 101;///< To Change the range of the Random No.
    private void Start()
    {

    }
    /// <summary>
    /// This function calculates Multiplier.
    /// </summary>
    /// <param name="list"></param>
    /// <param name="rnd"></param>
    /// <returns></returns>
    public int CalculateBonus(List<KeyValueObject> list, System.Random rnd)
    {
        // Sorting puts the entries in KeyComparer order, so the cumulative walk below depends on
        // that order, and the caller's list is reordered in place.
        list.Sort(new KeyComparer());
        double sum = 0;
        // Draws a whole percent from 1 to 100 and scales it to 0.01..1.00, so a table whose
        // probabilities sum to 1.00 always yields a pick. Rounded like the sums below, so a
        // float-scaled 0.07000000029 still falls in a bucket summing to 0.07.
        double random = System.Math.Round(rnd.Next(1, 101) * 0.01f, 2);

        for (int i = 0; i < list.Count; i++)
        {
            sum = sum + list[i].Probability;
            // Rounding each running sum to two places keeps float error from leaving the last
            // bucket just under the largest draw. For example, 0.1+0.2 gives 0.30 rather than
            // 0.30000000000000004.
            sum = System.Math.Round(sum, 2);
            if (random <= sum)
            {
                return list[i].Bonus;
            }
        }
        // Returned only when the probabilities sum to less than the draw, so the caller must treat
        // -1 as "no pick", not as a multiplier.
        return -1;
    }
    /// <summary>
    /// Used To calculate Pharaoh Bonus Multiplier
    /// </summary>
    /// <param name="list"></param>
    /// <param name="rnd"></param>
    /// <returns></returns>
    public int CalculatePharaohBonus(List<KeyValueObject> list, System.Random rnd)
    {
        // Works on a copy, so ProbabilityRange can remove already-won entries without touching the
        // caller's list.
        BonusProb_PairObjlist = new List<KeyValueObject>(list);
        ProbabilityRange();
        double sum = 0;
        // The upper bound shrinks to the remaining probability mass. For example, if 0.40 is left,
        // RandomRange is 41 and the draw is 0.01..0.40, so it always lands in a remaining bucket.
        double random = (double)rnd.Next(1, RandomRange) * 0.01f;
        // When no probability mass remains, Next(1,1) returns 1, so the draw is forced to 0
        // instead.
        if (RandomRange <= 1)
            random = 0;
        for (int i = 0; i < BonusProb_PairObjlist.Count; i++)
        {
            sum = sum + BonusProb_PairObjlist[i].Probability;
            sum = System.Math.Round(sum, 2);
            if (random <= sum)
            {
                int multiplier = BonusProb_PairObjlist[i].Bonus;
                KeyValueObj = BonusProb_PairObjlist[i];
                // The index is taken from the unmodified list, so IndexList always refers to
                // original positions, not positions in the shrunken copy.
                IndexList.Add(list.IndexOf(KeyValueObj));
                // ProbabilityRange relies on ascending order to shift later indexes as earlier
                // entries are removed.
                IndexList.Sort();
                return multiplier;
            }
        }
        return -1;
    }
    /// <summary>
    /// Used To calculate Fairy Bonus Multiplier
    /// </summary>
    /// <param name="list"></param>
    /// <param name="rnd"></param>
    /// <returns></returns>
    public int[] CalculateFairyBonus(List<KeyValueObject> list, System.Random rnd)
    {
        BonusProb_PairObjlist = new List<KeyValueObject>(list);
        ProbabilityRange();
        double sum = 0;
        double random = (double)rnd.Next(1, RandomRange) * 0.01f;
        if (RandomRange <= 1)
            random = 0;
        for (int i = 0; i < BonusProb_PairObjlist.Count; i++)
        {
            sum = sum + BonusProb_PairObjlist[i].Probability;
            sum = System.Math.Round(sum, 2);
            // Rounds the draw as well, so a float-scaled value such as 0.07000000029 still matches
            // a bucket summing to 0.07.
            random = System.Math.Round(random, 2);
            if (random <= sum)
            {
                int multiplier = BonusProb_PairObjlist[i].Bonus;
                KeyValueObj = BonusProb_PairObjlist[i];
                IndexList.Add(list.IndexOf(KeyValueObj));
                IndexList.Sort();
                // The second element is the position in the caller's list, so the view can tell
                // which option was taken.
                return new int[2] { multiplier, list.IndexOf(KeyValueObj) }; ;
            }
        }
        // Returns null instead of -1, so callers must null-check before indexing.
        return null;
    }
    /// <summary>
    /// Set the Probability Range
    /// </summary>
    public void ProbabilityRange()
    {
        int i = 0;
        for (i = 0; i < IndexList.Count; i++)
        {
            if (i > 0 && IndexList[i] == IndexList[i-1])
            {
                BonusProb_PairObjlist.RemoveAt(IndexList[i]);
                continue;
            }
            // Subtracting i compensates for the i entries already removed from earlier positions.
            // For example, with indexes {1,3}, 1 is removed first and the original 3 is then at
            // position 2.
            BonusProb_PairObjlist.RemoveAt(IndexList[i]-i);
        }
        BonusProb_PairObjlist.Sort(new KeyComparer());
        double sum = 0;
        for (int j = 0; j < BonusProb_PairObjlist.Count; j++)
        {
            sum = sum + BonusProb_PairObjlist[j].Probability;
        }
        // Converts the remaining probability to whole percent. For example, a sum of 0.35 gives 35
        // and RandomRange becomes 36.
        sum = System.Math.Round(sum, 2)*100;
        RandomRange = (int)System.Math.Round(sum +1);
    }
    /// <summary>
    /// Must be called between rounds. Otherwise won indexes and the shrunken range carry over into
    /// the next draw.
    /// </summary>
    public void ClearList()
    {
        RandomRange = 101;
        IndexList.Clear();
    }
    /// <summary>
    /// This function calculates Multiplier.
    /// </summary>
    /// <param name="probabilities"></param>
    /// <param name="bonus"></param>
    /// <param name="rnd"></param>
    /// <returns></returns>
    public int CalculateBonus(float[] probabilities, int[] bonus, System.Random rnd)
    {
        // Fills cumulativeProbabilities and randomNo as a side effect, and the checks below read
        // both.
        CalculateCumultive(probabilities, rnd);


        // Assumes at least four probabilities and five bonus entries. Any draw above the fourth
        // cumulative sum falls to bonus[4].
        if (cumulativeProbabilities[0] >= randomNo)
        {
            return bonus[0];
        }
        else if (cumulativeProbabilities[0] < randomNo && cumulativeProbabilities[1] >= randomNo)
        {
            return bonus[1];
        }
        else if (cumulativeProbabilities[1] < randomNo && cumulativeProbabilities[2] >= randomNo)
        {
            return bonus[2];
        }
        else if (cumulativeProbabilities[2] < randomNo && cumulativeProbabilities[3] >= randomNo)
        {
            return bonus[3];
        }
        else if (cumulativeProbabilities[3] < randomNo)
        {
            return bonus[4];
        }
        return -1;
    }
    /// <summary>
    /// This function calculates Cumultive Probability
    /// </summary>
    /// <param name="probabilities"></param>
    /// <param name="rnd"></param>
    private void CalculateCumultive(float[] probabilities, System.Random rnd)
    {
        double sum = 0;
        // Same 0.01..1.00 whole-percent draw as CalculateBonus, with the value stored in a field
        // for the caller to read.
        randomNo = System.Math.Round(rnd.Next(1, 101) * 0.01f, 2);
        Debug.Log("randomNoother" + randomNo);


        cumulativeProbabilities = new double[probabilities.Length];
        for (int i = 0; i < probabilities.Length; i++)
        {
            sum = sum+(probabilities[i]);
            // Rounding each stored sum to two places matches the two-decimal precision of the
            // draw.
            sum = System.Math.Round(sum,2);
            cumulativeProbabilities[i] = (sum);
        }
    }
}
