/*
 * Takes raw JSON replies from the Pomelo client, reads their route, and either handles login steps
 * at once or wraps the reply in an APIOperationData and queues it on EventProcessor for
 * APIOperations. Login has two steps. The gate reply (RE_CONNECT) gives a host, a port and a user;
 * the handler replaces the client, then requests RE_ENTER with the user's tokens, and that reply
 * comes back into ResponseHandler. The enter reply registers broadcasts and queues the
 * login-success items. userProfileData carries the user from the first step to the second. After
 * each connect, enter or join reply, API.RequestsCount goes down by one and never below zero.
 */
using UnityEngine;
using System;
using SimpleJson;
using System.Collections.Generic;
using Game.SlotGame.Server.Exceptions;
using UnityEngine.Analytics;

namespace Game.SlotGame.Server {
    /// <summary>
    /// API response handler.
    /// </summary>
    public static class APIResponseHandler
    {
        /// <summary>
        /// The user profile data.
        /// </summary>
        public static JsonObject userProfileData;

        public static Action<JsonObject> Handler
        {
            // Exposes ResponseHandler as a delegate for callers outside this class.
            get { return ResponseHandler; }
        }

        /// <summary>
        /// Handles the server response.
        /// </summary>
        /// <param name="dataReceived"></param>
        private static void ResponseHandler(JsonObject dataReceived)
        {

            // Starts empty so the catch and the counter step below still work when reading "route"
            // throws; an empty route leaves the counter unchanged.
            string route = string.Empty;
            APIOperationData APIData;

            
            try
            {
                Logger.UnityLog(" Response : " + dataReceived.ToString());

                route = dataReceived["route"].ToString();                

                switch (route)
                {
                    case APIRoutes.RE_CONNECT:

                        OnSignInAndConnectResponse(dataReceived);
                        break;

                    // Both routes are handled as OP_JOIN_REQUEST, so APIOperations parses them the
                    // same way.
                    case APIRoutes.RE_JOIN_MACHINE:
                    case APIRoutes.RE_LEVEL_UPDATED:

                        APIData = new APIOperationData(route, dataReceived, Operations.OP_JOIN_REQUEST);
                        EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation,APIData);
                        break;

                    // Broadcast replies, stand-up replies and unknown routes are dropped here.
                    case APIRoutes.RE_BROADCAST:
                        break;

                    case APIRoutes.RE_ENTER:

                        OnNewConnectionResponse(dataReceived);
                        break;

                    case APIRoutes.RE_SPIN_STATUS:

                        APIData = new APIOperationData(route, dataReceived, Operations.OP_SPIN_STATUS);
                        EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation, APIData);
                        break;

                    case APIRoutes.RE_STAND_UP:

                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // The error is not thrown again, so the counter step below still runs for a failed
                // reply.
                SlotExceptionHandler.Handle(e, "Response : " + route, dataReceived.ToString(), false);
            }

            // For example, a count of 1 becomes 0, and 0 stays 0. A connect reply that went
            // through a failure path in OnSignInAndConnectResponse was already decremented there,
            // so 2 becomes 1 there and 0 here.
            switch (route)
            {

                case APIRoutes.RE_CONNECT:
                case APIRoutes.RE_ENTER:
                case APIRoutes.RE_JOIN_MACHINE:

                    if (API.RequestsCount > 0)
                        API.RequestsCount--;
                    if (API.RequestsCount <= 0)
                        API.RequestsCount = 0;
                    
                    break;
            }
        }

        /// <summary>
        /// Called when [sign in and connect response].
        /// </summary>
        /// <param name="response">The response.</param>
        private static void OnSignInAndConnectResponse(JsonObject response)
        {
            // The old client is closed first, even when the login then fails.
            if (API.POMELO_CLIENT != null)
            {
                API.POMELO_CLIENT.disconnect();
            }

            if (response.ContainsKey("loginSuccess"))
            {
                string success = response["loginSuccess"].ToString();

                // The comparison is exact and case-sensitive. A loginSuccess with any other value
                // queues nothing and reports nothing.
                if (success == "True")
                {
                    string host = response["host"].ToString();
                    string port = response["port"].ToString();
                    JsonObject reqData = new JsonObject();

                    string userText = response["user"].ToString();
                    var user = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(userText);

                    // Kept so OnNewConnectionResponse can queue it as the payload of the first
                    // login-success item.
                    userProfileData = user;

                    APIOperationData od;
                    // When an update is required, a login-success item with null data is queued.
                    // It does not pass the enter check in APIOperations, but it releases any
                    // callback waiting on the gate route. If neither this branch nor the
                    // LOGGING_IN branch applies, nothing more happens.
                    if (user["update_required"].ToString().ToLower() == "true")
                    {
                        AndroidUtility.updateRequired = true;

                        if (API.RequestsCount > 0)
                            API.RequestsCount--;

                        od = new APIOperationData(APIRoutes.RE_CONNECT, null, Operations.OP_LOGIN_SUCCESSFUL);
                        EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation, od);
                        SlotExceptionHandler.Handle("Update", false);
                    }
                    else if (API.state == OnlineState.LOGGING_IN)
                    {
                        // The new client connects to the host and port from the gate reply. Its
                        // push handlers are registered only when the enter reply arrives.
                        API.POMELO_CLIENT = new pomeloUnityClient.PomeloClient(host + ":" + port);
                        // The new connection has no push handlers yet: the enter reply registers them on it.
                        APIBroadcastsHandler.callBacksRegistered = false;
                        API.POMELO_CLIENT.init();
                        // A missing key in user throws here; the exception reaches the catch in
                        // ResponseHandler, and no enter request is sent.
                        reqData.Add("id", user["id"]);
                        reqData.Add("previous_login_token", user["previous_login_token"]);
                        reqData.Add("login_token", user["login_token"]);
                        reqData.Add("deviceChanged", user["device_changed"]);

                        if (API.POMELO_CLIENT != null)
                        {
                            // The reply comes back through ResponseHandler under the RE_ENTER
                            // route, which leads to OnNewConnectionResponse.
                            API.POMELO_CLIENT.request(APIRoutes.RE_ENTER, reqData, ResponseHandler);
                        }
                        else
                        {
                            if (API.RequestsCount > 0)
                                API.RequestsCount--;

                            od = new APIOperationData(APIRoutes.RE_CONNECT, null, Operations.OP_LOGIN_SUCCESSFUL);
                            EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation, od);
                            SlotExceptionHandler.Handle(null, " RE_ENTER Request", "Pomelo handshake failed", false);

                            Dictionary<string,object> parameters = new Dictionary<string, object>();
                            parameters.Add("Type", "RE_ENTER : Pomelo handshake failed");

                            Analytics.CustomEvent("LoginFailed", parameters);
                        }
                    }
                }
            }
            else
            {
                // A reply without loginSuccess counts as failed. It queues a null-data success
                // item so waiting route callbacks still run, then reports and logs the failure.
                if (API.RequestsCount > 0)
                    API.RequestsCount--;

                APIOperationData od1 = new APIOperationData(APIRoutes.RE_CONNECT, null, Operations.OP_LOGIN_SUCCESSFUL);
                EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation, od1);
                SlotExceptionHandler.Handle(null, "OnSignInAndConnectResponse", response.ToString(), false);
                
                Dictionary<string, object> _parameters = new Dictionary<string, object>();
                _parameters.Add("Type", "OnSignInAndConnectResponse");
                
                Analytics.CustomEvent("LoginFailed", _parameters);
            }
        }

        /// <summary>
        /// Called when [new connection response].
        /// </summary>
        /// <param name="response">The response.</param>
        private static void OnNewConnectionResponse(JsonObject response)
        {
            // Both message and code must be present, or this throws into ResponseHandler's catch.
            // The reply is refused if the message is exactly "User is already logged in" or the
            // code is "500".
            if (response["message"].ToString() != "User is already logged in" && response["code"].ToString() != "500")
            {

                APIBroadcastsHandler.RegisterBroadcasts();

                // The order matters: the enter-route item carries the user profile and moves the
                // state to LOGGED_IN in APIOperations. The connect-route item then releases any
                // callback waiting on the gate route.
                APIOperationData od = new APIOperationData(APIRoutes.RE_ENTER, userProfileData, Operations.OP_LOGIN_SUCCESSFUL);
                EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation, od);

                od = new APIOperationData(APIRoutes.RE_CONNECT, response, Operations.OP_LOGIN_SUCCESSFUL);
                EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation, od);

            }
            else
            {
                // On refusal nothing is queued, so the login state is left as it was.
                SlotExceptionHandler.Handle(null, "OnNewConnectionResponse", response.ToString(), false);
                
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("Type", "OnNewConnectionResponse");

                Analytics.CustomEvent("LoginFailed", parameters);
            }
        }

    }
}
