// The project's own game-server status, parsed from the maintenance JSON's upper-cased "state".
namespace Game.SlotGame.Server
{
    /// <summary>
    /// NONE when the status could not be asked (no connection), RUNNING when the server plays,
    /// MAINTENANCE when it is down for maintenance (the "state" text or a kickPlayer push).
    /// </summary>
    public enum ServerStatus
    {
        NONE,
        RUNNING,
        MAINTENANCE,
    }
}
