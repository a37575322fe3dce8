// The project's own operation codes: what a queued APIOperationData asks APIOperations.Operation to do.
namespace Game.SlotGame.Server
{
    /// <summary>
    /// Operation codes for the queued server work. Pushes are mapped to them by APIBroadcastsHandler,
    /// replies by APIResponseHandler, failures by SlotExceptionHandler.
    /// </summary>
    public enum Operations
    {
        /// <summary>A push that is not dispatched (unknown route, or paused).</summary>
        OP_BROADCAST_RE,
        OP_LB_UPDATE,
        OP_JACKPOT,
        OP_GAME_OVER,
        OP_GAME_STARTED,
        OP_JACKPOT_WINNER,
        OP_MULTIPLE_LOGIN,
        OP_SERVER_MAINTENANCE,
        OP_SERVER_CLOSED,
        OP_CALCULATION_TIME,
        OP_HIDE_LOADING,
        /// <summary>Sends the pomelo request whose route is the item's data.</summary>
        OP_API_REQUEST,
        OP_LOGIN_SUCCESSFUL,
        OP_SERVER_ERROR,
        OP_REPORT_SERVER,
        OP_JOIN_REQUEST,
        OP_SPIN_STATUS,
    }
}
