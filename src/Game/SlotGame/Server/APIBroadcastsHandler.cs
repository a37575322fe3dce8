/*
 * Subscribes one handler to a fixed set of server push routes on the shared Pomelo client and
 * turns each incoming broadcast into an APIOperationData queued on EventProcessor.
 * RegisterBroadcasts must run before any broadcast can reach BroadcastHandler, and the
 * callBacksRegistered flag makes later calls do nothing. BroadcastHandler reads the message's
 * route and maps it to an Operations value. It then wraps the body with that value and queues
 * APIOperations.InvokeOperation. A route that maps to OP_BROADCAST_RE is parsed but never queued;
 * this covers unknown routes, and leaderboard or jackpot updates while isPaused is set.
 */
using System;
using Game.SlotGame.Server;
using UnityEngine;
using ParsersClasses;
using SimpleJson;

namespace Game.SlotGame.Server
{
    public static class APIBroadcastsHandler
    {
        /// <summary>
        /// Set on the first RegisterBroadcasts call and not cleared in this class, so the routes
        /// are subscribed once per run even if registration is requested again.
        /// </summary>
        public static bool callBacksRegistered = false;
        /// <summary>
        /// While true, customLeaderBoard and jackpot broadcasts are dropped instead of queued, and
        /// every other route is still forwarded. Nothing in this class sets it.
        /// </summary>
        public static bool isPaused = false;

        /// <summary>
        /// Registers all the callbacks to be received from the server
        /// </summary>
        ///     
        public static void RegisterBroadcasts()
        {
            if (!callBacksRegistered)
            {
                callBacksRegistered = true;

                API.POMELO_CLIENT.On("customLeaderBoard", BroadcastHandler);
                API.POMELO_CLIENT.On("gameOver", BroadcastHandler);
                API.POMELO_CLIENT.On("gameStarted", BroadcastHandler);
                API.POMELO_CLIENT.On("jackpot", BroadcastHandler);
                API.POMELO_CLIENT.On("jackpotWinner", BroadcastHandler);
                API.POMELO_CLIENT.On("multipleLogin", BroadcastHandler);
                // This string must match the case label in BroadcastHandler character for
                // character, spelling included. Otherwise the broadcast falls through to the
                // default branch and is dropped.
                API.POMELO_CLIENT.On("serverMaintenace", BroadcastHandler);
                API.POMELO_CLIENT.On("kickPlayer", BroadcastHandler);
                API.POMELO_CLIENT.On("calculationTime", BroadcastHandler);
            }
        }
        
        /// <summary>
        /// Handles all the broadcasts which were registered with pomelo
        /// MUST BE THE ONLY PLACE EVENTS CALL QUEUED INVOCKE OPERATION WITH A FORMAT OF (APIOperationData) as second parameter
        /// Add any other call back which needs to be handled by broadcast here
        /// </summary>
        /// <param name="dataReceived"></param>

        private static void BroadcastHandler(JsonObject dataReceived)
        {
            string route = string.Empty;
            try
            {
                Logger.UnityLog("Broadcast Received : " + dataReceived);
                // Assigned before the switch so the catch block can name the failing route. If
                // reading route itself throws, the error is reported with an empty route.
                route = dataReceived["route"].ToString();
                APIOperationData dataToParse = null;

                // OP_BROADCAST_RE doubles as the do-not-forward marker. The default branch keeps
                // it, so a route with no case here never reaches QueueEvent.
                Operations opToUse = Operations.OP_BROADCAST_RE;
                switch (route)
                {
                    case "customLeaderBoard":
                        if (isPaused)
                        {
                            opToUse = Operations.OP_BROADCAST_RE;
                        }
                        else
                        {
                            opToUse = Operations.OP_LB_UPDATE;
                        }
                        break;
                    case "jackpot":
                        if (isPaused)
                        {
                            opToUse = Operations.OP_BROADCAST_RE;
                        }
                        else
                        {
                            opToUse = Operations.OP_JACKPOT;
                        }
                        break;
                    case "gameOver":
                        opToUse = Operations.OP_GAME_OVER;
                        break;
                    case "gameStarted":
                        opToUse = Operations.OP_GAME_STARTED;
                        break;
                    case "jackpotWinner":
                        opToUse = Operations.OP_JACKPOT_WINNER;
                        break;
                    case "multipleLogin":
                        opToUse = Operations.OP_MULTIPLE_LOGIN;
                        break;
                    case "serverMaintenace":
                        opToUse = Operations.OP_SERVER_MAINTENANCE;
                        break;
                    case "kickPlayer":
                        // kickPlayer is reported to the game as OP_SERVER_CLOSED, not as an
                        // operation of its own name.
                        opToUse = Operations.OP_SERVER_CLOSED;
                        break;
                    case "calculationTime":
                        opToUse = Operations.OP_CALCULATION_TIME;
                        break;

                    default:
                        break;
                };

                dataToParse = new APIOperationData(route, dataReceived["body"], opToUse);
                // The operation is handed to EventProcessor's queue rather than run by calling
                // InvokeOperation inside this callback.
                if (opToUse != Operations.OP_BROADCAST_RE)
                {
                    EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation, dataToParse);
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing route or body key in the message, goes to
                // SlotExceptionHandler with the route and the raw message instead of propagating
                // back into the Pomelo client.
                Exceptions.SlotExceptionHandler.Handle(e, "Broadcast" + " : " + route, dataReceived.ToString(), false);
            }
        }
    }
}
