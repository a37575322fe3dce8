/// <summary>
/// What a Fairy on-reel bonus pick reveals; the values index the choosing probabilities.
/// </summary>
public enum FairySymbolRevealEnum
{
    Bonus = 0,
    Reward = 1,
    Freespin = 2
}
