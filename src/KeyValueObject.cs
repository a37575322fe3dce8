using UnityEngine;

/// <summary>
/// One row of a bonus-game table: the probability of the row and the bonus (multiplier, steps or
/// coins) it awards.
/// </summary>
[System.Serializable]
public class KeyValueObject
{
    [SerializeField]
    private float probability;
    [SerializeField]
    private int bonus;

    public KeyValueObject(float probability, int bonus)
    {
        this.probability = probability;
        this.bonus = bonus;
    }

    public float Probability
    {
        get { return probability; }
    }

    public int Bonus
    {
        get { return bonus; }
    }
}
