/*
 * Base for payline matchers: subclasses implement StartMatching and use CalculateOutputValues to
 * read a run's payout from the payout table.
 */
using UnityEngine;

public abstract class AbstractMatcher
{
    protected PayoutCalculation payoutCalculator;

    public abstract void StartMatching(int[,] iOutcomePaylines,float currentBet, System.Random randomGenerator);

    public AbstractMatcher(PayoutCalculation payoutCalculator)
    {
        this.payoutCalculator = payoutCalculator;
    }
    public float CalculateOutputValues(int symbol, int runLength, float bet)
    {
        int coloumnLength = payoutCalculator.symbolPayoutGroup.GetLength(1);
        if (runLength == 0)
            return 0;

        // Table columns run longest first: with 5 columns, a run of 3 reads column 2.
        return payoutCalculator.symbolPayoutGroup[symbol, coloumnLength - runLength];
    }
}
