using UnityEngine;


namespace Game.SlotGame.Server {
    /// <summary>
    /// API routes.
    /// </summary>
    public class APIRoutes
    {
        /// <summary>
        /// The RE_CONNECT .
        /// </summary>
        public const string RE_CONNECT = "gate.gateHandler.getConnector";
      
        /// <summary>
        /// The RE_JOIN_MACHINE .
        /// </summary>
        public const string RE_JOIN_MACHINE = "connector.entryHandler.joinMachine";
       
        /// <summary>
        /// The RE_ENTER .
        /// </summary>
        public const string RE_ENTER = "connector.entryHandler.enter";
       
        /// <summary>
        /// The RE_BROADCAST .
        /// </summary>
        public const string RE_BROADCAST = "poker.pokerHandler.general";

        /// <summary>
        /// The RE_SPIN .
        /// </summary>
        public const string RE_SPIN = "slot.slotHandler.spin";

        /// <summary>
        /// The RE_SPIN_STATUS .
        /// </summary>
        public const string RE_SPIN_STATUS = "slot.slotHandler.spinStatus";

        /// <summary>
        /// The RE_STAND_UP .
        /// </summary>
        public const string RE_STAND_UP = "connector.entryHandler.standUp";

        /// <summary>
        /// The RE_LEVEL_UPDATED .
        /// </summary>
        public const string RE_LEVEL_UPDATED = "connector.entryHandler.levelUpdated";

        /// <summary>
        /// The ON_MULTIPLE_LOGIN.
        /// </summary>
        public const string ON_MULTIPLE_LOGIN = "multipleLogin";

        /// <summary>
        /// The ON_LB_UPDATE.
        /// </summary>
        public const string ON_LB_UPDATE = "customLeaderBoard";

        /// <summary>
        /// The ON_GAME_OVER .
        /// </summary>
        public const string ON_GAME_OVER = "gameOver";

        /// <summary>
        /// The ON_BROADCAST_RE .
        /// </summary>
        public const string ON_BROADCAST_RE = "generalProgress";
   
        /// <summary>
        /// The ON_GAME_STARTED .
        /// </summary>
        public const string ON_GAME_STARTED = "gameStarted";

        /// <summary>
        /// The ON_JACKPOT .
        /// </summary>
        public const string ON_JACKPOT = "jackpot";

        /// <summary>
        /// The ON_JACKPOT_WINNER .
        /// </summary>
        public const string ON_JACKPOT_WINNER = "jackpotWinner";

        /// <summary>
        /// The ON_SERVER_MAINTAINENCE .
        /// </summary>
        public const string ON_SERVER_MAINTAINENCE = "serverMaintenace";

        /// <summary>
        /// The ON_SERVER_CLOSED 
        /// </summary>
        public const string ON_SERVER_CLOSED = "kickPlayer";

        /// <summary>
        /// The ON_CALCULATION_TIME.
        /// </summary>
        public const string ON_CALCULATION_TIME = "calculationTime";

    }
}
