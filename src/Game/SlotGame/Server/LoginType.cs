namespace Game.SlotGame.Server
{
    /// <summary>
    /// How the player signed in. Stored by name in PlayerPrefs, so the names must not change.
    /// </summary>
    public enum LoginType
    {
        GUEST,
        FACEBOOK,
    }
}
