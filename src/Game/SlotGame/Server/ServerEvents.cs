/*
 * A static publish/subscribe hub for server and connection notifications. Subscribers attach
 * handlers to the public static events, and network code raises them through the matching Trigger
 * methods. C# only lets the declaring class invoke an event, so these triggers are how outside
 * code fires them. Every trigger checks for subscribers first, so raising an event nobody listens
 * to does nothing. Because the events are static, handlers stay attached until they are removed,
 * whichever instance added them.
 */
using System;



namespace Game.SlotGame.Server
{
    /// <summary>
    /// Events to handle network related subscription events.
    /// </summary>
    public static class ServerEvents
    {
        /// <summary>
        /// An event with no subscribers holds null, and invoking a null delegate throws
        /// NullReferenceException, so each Trigger method below tests for null before invoking.
        /// </summary>
        public static event Action TOURNAMENT_STARTED;
		public static event Action<int> POINTS_UPDATE;
        public static event Action<string> MINOR_JACKPOT_UPDATE;
        public static event Action<string> MAJOR_JACKPOT_UPDATE;
        public static event Action<JackpotResultData> MAJOR_JACKPOT_WINNER;
        public static event Action<LeaderBoardData> LB_UPDATE;
        /// <summary>
        /// Carries both the join details and a leaderboard snapshot in one callback, so listeners
        /// receive them together.
        /// </summary>
        public static event Action<JoinData, LeaderBoardData> MACHINE_JOINED;
        public static event Action<TournamentResultData> TOURNAMENT_OVER;
        public static event Action<int> REQUESTING_SERVER;
        public static event Action<int> TIMED_OUT;
        public static event Action CONNECTION_BREAK;
        public static event Action CONNECTION_JOINED;
        public static event Action<int> STARTS_IN;

        public static void TriggerStartInEvent(int time)
        {
            if (STARTS_IN != null)
                STARTS_IN(time);
        }

        public static void TriggerConnectionBreak()
        {
            if (CONNECTION_BREAK != null)
            {
                // The log entry is written only when some handler is attached, so a break with no
                // listeners leaves no log line here.
                Logger.UnityLog("Connection Break");
                CONNECTION_BREAK();
            }
        } // TriggerConnectionBreak

        public static void TriggerConnectionJoined()
        {
            if (CONNECTION_JOINED != null)
                CONNECTION_JOINED();
        }

        public static void TriggerTimedOut(int id)
        {
            if (TIMED_OUT != null)
                TIMED_OUT(id);
        }

        public static void TriggerRequestingServer(int id)
        {
            if (REQUESTING_SERVER != null)
                REQUESTING_SERVER(id);
        }

        public static void TriggerMajorJackpotWinner(JackpotResultData data)
        {
            if (MAJOR_JACKPOT_WINNER != null)
                MAJOR_JACKPOT_WINNER(data);
        }

       

        public static void TriggerMinorJackpotUpdate(string winAmount)
        {
            if (MINOR_JACKPOT_UPDATE != null)
                MINOR_JACKPOT_UPDATE(winAmount);
        }


        public static void TriggerMajorJackpotUpdate(string winAmount)
        {
            if (MAJOR_JACKPOT_UPDATE != null)
                MAJOR_JACKPOT_UPDATE(winAmount);
        }


        /// <summary>
        /// sender is accepted but not forwarded, so subscribers see only the join data and the
        /// leaderboard.
        /// </summary>
        public static void TriggerMachineJoined(object sender, JoinData data, LeaderBoardData lbData)
        {
            if (MACHINE_JOINED != null)
                MACHINE_JOINED(data, lbData);
        }

        /// <summary>
        /// As with the other triggers that take a sender, sender is dropped and only the
        /// leaderboard data reaches handlers.
        /// </summary>
        public static void TriggerLBUpdate(object sender, LeaderBoardData data)
        {
            if (LB_UPDATE != null)
                LB_UPDATE(data);
        }
        

        public static void TriggerTournamentOver(TournamentResultData data)
        {
            if (TOURNAMENT_OVER != null)
                TOURNAMENT_OVER(data);
        }

        public static void TriggerTournamentStarted()
        {
            if (TOURNAMENT_STARTED != null)
                TOURNAMENT_STARTED();
        }


        /// <summary>
        /// data is passed straight to POINTS_UPDATE handlers, and sender is ignored.
        /// </summary>
        public static void TriggerPointsUpdate(object sender, int data)
        {
            if (POINTS_UPDATE != null)
                POINTS_UPDATE(data);
        }

        
    }
}
