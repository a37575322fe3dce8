/*
 * Runs server results on the game side: each queued APIOperationData carries an operation code, a
 * route and a payload, and Operation switches on the code. It parses the payload into data
 * objects, raises ServerEvents, updates login state and local player data, and shows pop-ups.
 * APIResponseHandler queues these items on EventProcessor through InvokeOperation, so they run
 * later, not inside the network reply. After the switch, any one-shot callback stored for the
 * item's route in API.routesCallBacks is taken out and called with the payload. Any exception
 * inside the try goes to SlotExceptionHandler along with the operation name and the payload text.
 */
using UnityEngine;
using Game.SlotGame.Server.Exceptions;
using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine.Analytics;

namespace Game.SlotGame.Server {
    /// <summary>
    /// API operations.
    /// </summary>
    public static class APIOperations
    {
        private static object lockObject = new object();

        /// <summary>
        /// Gets the invoke operation.
        /// </summary>
        /// <value>The invoke operation.</value>
        public static Action<object> InvokeOperation
        {
            get
            {
                // Hands out the private Operation as a plain delegate so callers can queue it with
                // EventProcessor.QueueEvent together with an APIOperationData argument.
                return Operation;
            }
        }

        private static bool IsOnlinePlaying()
        {
            return true;
        }


        /// <summary>
        /// Handle the operation depending on the type
        /// </summary>
        /// <param name="data"></param>
        private static void Operation(object data)
        {
            // Set to true only in the OP_JOIN_REQUEST catch below, and passed to
            // SlotExceptionHandler if a later step in the same call throws.
            bool isJObject = false;

            // The cast runs before the try, so an argument of any other type throws out of
            // Operation and does not reach SlotExceptionHandler.
            APIOperationData APIData = (APIOperationData)data;

            try
            {
                
                switch (APIData.operation)
                {
                    case Operations.OP_LB_UPDATE:

                        // The payload is turned back into text and parsed by LeaderBoardData; the
                        // event is raised with a null sender.
                        LeaderBoardData lbData = new LeaderBoardData(APIData.data.ToString());
                        ServerEvents.TriggerLBUpdate(null, lbData);
                        break;

                    case Operations.OP_GAME_OVER:

                        TournamentResultData resultData = new TournamentResultData(APIData.data.ToString());
                        ServerEvents.TriggerTournamentOver(resultData);
                        break;

                    case Operations.OP_HIDE_LOADING:
                        break;

                    case Operations.OP_API_REQUEST:

                        // This operation's payload must be a string, or the cast throws into the
                        // catch below.
                        API.Request((string)APIData.data);
                        break;

                    case Operations.OP_LOGIN_SUCCESSFUL:

                        // APIResponseHandler queues two login items on success: first the enter
                        // route carrying the stored user profile, then the connect route carrying
                        // the enter reply. Only the first passes this test and moves the state to
                        // LOGGED_IN. Failure items use the connect route with null data, so they
                        // skip this block and only reach the route-callback step.
                        if (APIData.route == "connector.entryHandler.enter" && API.state == OnlineState.LOGGING_IN)
                        {
                            API.state = OnlineState.LOGGED_IN;
                            ProfileManager.AddProfile(APIData.data.ToString());
                            

                            if (PlayerLocalData.LoginTypeProp == LoginType.GUEST)
                            {
                                // On the first guest login the device_id from the payload is kept
                                // and the player is marked registered; later guest logins skip
                                // this. Every guest login then pushes local data to the server.
                                if (!PlayerLocalData.IsRegistered)
                                {
                                    PlayerLocalData.DeviceID = ((JsonObject)APIData.data)["device_id"].ToString();
                                    PlayerLocalData.IsRegistered = true;
                                }
                                Debug.Log("reenter");
                                HttpAPI.UpdateServerWithLocalData();
                            }
                            else if (PlayerLocalData.LoginTypeProp == LoginType.FACEBOOK)
                            {
                                // For LoginType.FACEBOOK the server data overwrites the local
                                // profile. If both coins and XP are zero or less, the economy goes
                                // back to defaults. Unless FirstFBSync is set, those defaults are
                                // also saved and a coin-change event is raised.
                                ProfileManager.MyProfile.UpdateLocalWithServerData(APIData.data.ToString());
                                if (ProfileManager.MyProfile.SavedData.totalCoins <= 0 && ProfileManager.MyProfile.SavedData.totalXp <= 0)
                                {
                                    EconomyManager.SetDefaultData();
                                    if (!ProfileManager.MyProfile.FirstFBSync)
                                    {
                                        EconomyManager.SaveDataToFile();
                                        EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0, 50);
                                    }
                                }
                            }

                            // Each flag opens its window only a day after its stored stamp, and
                            // both kinds of announcement draw on one shared budget. Example with a
                            // budget of 2 and results [mine, other, other]: mine leaves 1 and
                            // stamps MineMajJackpotTime. The first other leaves 0, closes the
                            // other window and stamps OtherMajJackpotTime. Both flags are now
                            // false, so the loop stops. A win by this player while its own window
                            // is closed can still be announced through the other branch.
                            HttpAPI.JackpotStatus("Major", (jackpotResults) =>
                            {
                                int announcementsLeft = Constants.MajorJackpotsInADay;

                                // True when at least one full day has passed since the last
                                // stamp, which is when announcing is allowed again.
                                bool canAnnounceMyMajJackpot = (DateTime.Now.Subtract(PlayerLocalData.MineMajJackpotTime).TotalDays >= 1);
                                bool canAnnounceOtherMajJackpots = (DateTime.Now.Subtract(PlayerLocalData.OtherMajJackpotTime).TotalDays >= 1);
                                
                                if (jackpotResults != null)
                                {
                                    foreach (JackpotResultData jackpot in jackpotResults)
                                    {
                                        if (canAnnounceMyMajJackpot && jackpot.PlayerWon)
                                        {
                                            announcementsLeft--;
                                            canAnnounceMyMajJackpot = false;
                                            PlayerLocalData.MineMajJackpotTime = DateTime.Now;

                                            ServerEvents.TriggerMajorJackpotWinner(jackpot);
                                        }
                                        else if (canAnnounceOtherMajJackpots && announcementsLeft > 0)
                                        {
                                            announcementsLeft--;
                                            if (announcementsLeft <= 0)
                                            {
                                                canAnnounceOtherMajJackpots = false;
                                                PlayerLocalData.OtherMajJackpotTime = DateTime.Now;
                                            }
                                            ServerEvents.TriggerMajorJackpotWinner(jackpot);
                                        }
                                        if (!canAnnounceMyMajJackpot && !canAnnounceOtherMajJackpots)
                                            break;
                                    }
                                }
                            });

                            // Same logic as the Major block, using MinJackpotsInADay and the two
                            // Mini time stamps.
                            HttpAPI.JackpotStatus("Min", (jackpotResults) =>
                            {
                                int announcementsLeft = Constants.MinJackpotsInADay;

                                bool canAnnounceMyMinJackpot = (DateTime.Now.Subtract(PlayerLocalData.MineMiniJackpotTime).TotalDays >= 1);
                                bool canAnnounceOtherMinJackpots = (DateTime.Now.Subtract(PlayerLocalData.OtherMiniJackpotTime).TotalDays >= 1);

                                if (jackpotResults != null)
                                {
                                    foreach (JackpotResultData jackpot in jackpotResults)
                                    {
                                        if (canAnnounceMyMinJackpot && jackpot.PlayerWon)
                                        {
                                            announcementsLeft--;
                                            canAnnounceMyMinJackpot = false;
                                            PlayerLocalData.MineMiniJackpotTime = DateTime.Now;

                                            ServerEvents.TriggerMajorJackpotWinner(jackpot);
                                        }
                                        else if (canAnnounceOtherMinJackpots && announcementsLeft > 0)
                                        {
                                            announcementsLeft--;
                                            if (announcementsLeft <= 0)
                                            {
                                                canAnnounceOtherMinJackpots = false;
                                                PlayerLocalData.OtherMiniJackpotTime = DateTime.Now;
                                            }
                                            ServerEvents.TriggerMajorJackpotWinner(jackpot);
                                        }
                                        if (!canAnnounceMyMinJackpot && !canAnnounceOtherMinJackpots)
                                            break;
                                    }
                                }
                            });

                        }
                        break;

                    case Operations.OP_SERVER_ERROR:
                        // The text "update", in any letter case, means a forced update. The
                        // pop-up's Offline button drops back to guest login, and its Update button
                        // opens the store page. The break skips the disconnect and the bug report
                        // below.
                        if (APIData.data.ToString().ToLower() == "update")
                        {
                            ServerEvents.TriggerConnectionBreak();

                            GeneralPopUp.ShowPopUp("Warning", "Update is required to enjoy \n\n online features.", "Offline", "Update", () =>
                            {
                                PlayerLocalData.LoginTypeProp = LoginType.GUEST;
                                GeneralPopUp.instance.SetActive(false);

                            }, () =>
                            {
                                GeneralPopUp.instance.SetActive(false);

                                Application.OpenURL("market://details?id=com.zenvazo.cleopatraslots");

                            });
                            break;
                        }

                         // For any other server error the client disconnects and raises the
                         // connection-break event. The error is reported unless its text is
                         // exactly "Connection Lost !".
                         API.Disconnect();
                        ServerEvents.TriggerConnectionBreak();
                        if (APIData.data.ToString() != "Connection Lost !")
                            HttpAPI.ReportClientBug("OP_SERVER_ERROR", APIData.data.ToString());
                        break;

                    case Operations.OP_REPORT_SERVER:
                        HttpAPI.ReportClientBug("Report", APIData.data.ToString());
                        break;

                    case Operations.OP_BROADCAST_RE:

                        OnBroadCastReceived(APIData.data);
                        break;

                    case Operations.OP_JOIN_REQUEST:

                        // The join succeeds only when success reads "true" in any letter case; the
                        // join data and the leaderboard come from gameProgress. If success is
                        // false, no event is raised. If any key is missing or fails to parse,
                        // MachineJoined is raised with three nulls instead.
                        JsonObject json = (JsonObject)APIData.data;
                        try
                        {
                            if (json["success"].ToString().ToLower() == "true")
                            {
                                JoinData joinData = new JoinData(APIData.data.ToString());
                                LeaderBoardData lbData1 = new LeaderBoardData(APIDataParser.ParseString(json["gameProgress"]));

                                ServerEvents.TriggerMachineJoined(null, joinData, lbData1);
                            }
                            
                        }
                        catch (Exception)
                        {
                            isJObject = true;
                            ServerEvents.TriggerMachineJoined(null, null, null);
                        }

                        break;

                    case Operations.OP_GAME_STARTED:

                        ServerEvents.TriggerTournamentStarted();
                        break;

                    case Operations.OP_SPIN_STATUS:

                        JsonObject spinStatus = (JsonObject)APIData.data;

                        // Points are only sent out when the reply carries playerPoints; otherwise
                        // this operation raises nothing.
                        if (spinStatus.ContainsKey("playerPoints"))
                        {
                            int playerPoints = APIDataParser.ParseInt(spinStatus["playerPoints"]);
                            ServerEvents.TriggerPointsUpdate(null,playerPoints);
                        }
                        break;

                    case Operations.OP_JACKPOT:

                        // Each array entry is read again as a SimpleJson object. Its amount is
                        // shortened by GetKMBString, and it goes to the Min or Major update event;
                        // any other jackpot_type is ignored.
                        JSONObject jackpotsJSON = new JSONObject(APIData.data.ToString());

                        if (jackpotsJSON.Count > 0)
                        {
                            for (int i = 0; i < jackpotsJSON.Count; i++)
                            {
                                json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jackpotsJSON[i].ToString());
                                string amountText = StringHelper.GetKMBString(APIDataParser.ParseLong((json["amount"])));
                                string jackpotType = APIDataParser.ParseString((json["jackpot_type"]));

                                if (jackpotType == "Min")
                                {
                                    ServerEvents.TriggerMinorJackpotUpdate(amountText);
                                }
                                else if (jackpotType == "Major")
                                {
                                    ServerEvents.TriggerMajorJackpotUpdate(amountText);
                                }
                            }

                        }

                        break;

                    case Operations.OP_JACKPOT_WINNER:

                        // A winner event is raised only when winner_token parses to a non-null
                        // value; JackpotResultData then decides whether the winner is this player.
                        json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(APIData.data.ToString());
                        string winnerToken = APIDataParser.ParseString((json["winner_token"]));

                        if (winnerToken != null)
                        {
                            JackpotResultData jackpot = new JackpotResultData(json.ToString());
                            ServerEvents.TriggerMajorJackpotWinner(jackpot);
                        }
                        break;

                    case Operations.OP_MULTIPLE_LOGIN:

                        // The socket is closed before the pop-up appears. Pressing Ok drops back
                        // to guest login, shows MachineLoading and closes any open pop-ups.
                        API.Disconnect();

                        GeneralPopUpSingle.ShowPopUp("Multiple Login", "You have been logged in\n\n from another device.", "Ok", () =>
                        {

                            PlayerLocalData.LoginTypeProp = LoginType.GUEST;
                            MachineLoading.Activate(true);
                            AndroidUtility.instance.CloseAllPopUps();
                            GeneralPopUp.instance.SetActive(false);


                        });
                        break;
                    case Operations.OP_SERVER_MAINTENANCE:

                        // This is only a warning; the connection stays open.
                        GeneralPopUpSingle.ShowPopUp("Warning", "Server will go under maintenance\n\n after few minutes. \n\n Please save progress and Quit", "Ok", null);
                        break;

                    case Operations.OP_SERVER_CLOSED:
                         // Marking SERVER_Status as MAINTENANCE takes effect as soon as the
                         // message arrives. The Offline button switches to guest only when a scene
                         // other than index 0 is loaded and the login type is LoginType.FACEBOOK.
                         API.Disconnect();
                        HttpAPI.SERVER_Status = ServerStatus.MAINTENANCE;

                        GeneralPopUp.ShowPopUp("Warning", "Server under maintenance. \n\n Will be back soon, Play offline Mode", "Offline", "Exit", () =>
                        {

                            GeneralPopUp.instance.SetActive(false);

                            if (Application.loadedLevel != 0 && PlayerLocalData.LoginTypeProp == LoginType.FACEBOOK)
                            {
                                MachineLoading.Activate(true);
                                PlayerLocalData.LoginTypeProp = LoginType.GUEST;

                                AndroidUtility.instance.CloseAllPopUps();
                            }

                        }, () =>
                        {
                            Application.Quit();
                            GeneralPopUp.instance.SetActive(false);

                        });
                        break;

                    case Operations.OP_CALCULATION_TIME:

                        JsonObject jsonObj = (JsonObject)APIData.data;
                        // startsIn is read as an int and sent out unchanged.
                        ServerEvents.TriggerStartInEvent(APIDataParser.ParseInt(jsonObj["startsIn"]));

                        break;

                }

                // Runs after every operation, whether or not the switch matched. The callback is
                // removed before it is called, so it fires at most once even if it throws. The
                // payload is cast to JsonObject, and a null payload passes through as null.
                if (API.routesCallBacks.ContainsKey(APIData.route))
                {

                    CallBackData cb = new CallBackData();

                    cb.action = API.routesCallBacks[APIData.route];
                    API.routesCallBacks.Remove(APIData.route);
                    cb.data = (SimpleJson.JsonObject)APIData.data;

                    cb.action(cb.data);
                }

            }
            catch (Exception e)
            {
                // Convert.ToString gives "" for the items that carry null, such as the failed-login ones.
                SlotExceptionHandler.Handle(e, APIData.operation.ToString(), Convert.ToString(APIData.data), isJObject);
            }
        }

        private static void OnBroadCastReceived(object data)
        {
        }

    }
}
