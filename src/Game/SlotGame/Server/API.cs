// The project's own game-server façade: the pomelo connection (gate sign-in, connector requests), the login state,
// the pending-request count, per-route one-shot callbacks, the reachability check, and a kept MonoBehaviour for coroutines.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using SimpleJson;
using UnityEngine;
using Game.SlotGame.Server.Exceptions;

namespace Game.SlotGame.Server
{
    /// <summary>
    /// Sign-in: Request("gate.gateHandler.getConnector", cb) connects a new PomeloClient to the gate and asks it for a
    /// connector with the login data; the reply goes to APIResponseHandler, which connects to the connector and enters.
    /// Every reply goes to APIResponseHandler.Handler; a callback given to Request is kept in routesCallBacks under its
    /// route and APIOperations calls it once with the reply. Kept across scenes; made on first use when no scene placed one.
    /// </summary>
    public class API : MonoBehaviour
    {
        /// <summary>The LoadingIcon id of the blocking machine-loading spinner; its time-out drops the login to guest (GeneralPopUp).</summary>
        private const int SignInLoadingId = 5;

        /// <summary>How long the reachability check waits for the gate to accept a connection.</summary>
        private const int ProbeWaitMs = 2000;

        private static API current;
        private static pomeloUnityClient.PomeloClient pomeloClient;

        /// <summary>Forces 10 free spins once on the next stopped spin (Controller). A switch set on the scene's API object.</summary>
        public bool IsFreeSpinCheatActive;

        /// <summary>Toggles the mini-game win on every stopped spin (Controller). A switch set on the scene's API object.</summary>
        public bool IsMiniGameCheatActive;

        /// <summary>LOGGING_IN from the gate request until the enter reply is handled (LOGGED_IN); LOGGED_OUT after Disconnect.</summary>
        public static OnlineState state = OnlineState.LOGGED_OUT;

        /// <summary>Requests whose replies are still awaited; APIResponseHandler releases them, Disconnect clears them.</summary>
        public static int RequestsCount { get; set; }

        /// <summary>One-shot callbacks by route, run by APIOperations after the route's reply has been handled.</summary>
        public static Dictionary<string, Action<JsonObject>> routesCallBacks = new Dictionary<string, Action<JsonObject>>();

        public static API instance
        {
            get
            {
                if (current == null)
                {
                    new GameObject("API").AddComponent<API>();
                }
                return current;
            }
        }

        /// <summary>
        /// The live connection: the gate's while signing in, then the connector's. A client set here reports its own
        /// loss (not a disconnect() call) as a lost connection while it is still the live one.
        /// </summary>
        public static pomeloUnityClient.PomeloClient POMELO_CLIENT
        {
            get { return pomeloClient; }
            set
            {
                pomeloClient = value;
                if (value != null)
                {
                    value.On("disconnect", (msg) =>
                    {
                        if (pomeloClient == value)
                        {
                            OnConnectionLost();
                        }
                    });
                }
            }
        }

        void Awake()
        {
            if (current != null && current != this)
            {
                Destroy(gameObject);
                return;
            }
            current = this;
            DontDestroyOnLoad(gameObject);
            EventManager.StartSpinEvent += ReportSpin;
        }

        /// <summary>
        /// At start: the maintenance check, then the auto login with the stored login type (PlayerLocalData) while the
        /// server runs. Under maintenance the game says so as a kick does, and plays offline.
        /// </summary>
        void Start()
        {
            HttpAPI.ServerStatusAPI((status) =>
            {
                if (status == ServerStatus.MAINTENANCE)
                {
                    APIOperations.InvokeOperation(new APIOperationData("dummy", null, Operations.OP_SERVER_CLOSED));
                }
                else if (status == ServerStatus.RUNNING)
                {
                    Request(APIRoutes.RE_CONNECT);
                }
            });
        }

        /// <summary>Back in the lobby, the jackpot results that came while playing a machine are shown (JackpotResultHandler).</summary>
        void OnLevelWasLoaded(int level)
        {
            if (level == 1)
            {
                ServerEvents.TriggerMajorJackpotWinner(null);
            }
        }

        void OnDestroy()
        {
            if (current == this)
            {
                current = null;
                EventManager.StartSpinEvent -= ReportSpin;
            }
        }

        /// <summary>
        /// A spin started in a machine: the server counts it (the machine's tournament points, the jackpots) and the
        /// spinStatus reply brings the player's points (POINTS_UPDATE).
        /// </summary>
        private static void ReportSpin()
        {
            if (state == OnlineState.LOGGED_IN)
            {
                Request(APIRoutes.RE_SPIN);
                Request(APIRoutes.RE_SPIN_STATUS);
            }
        }

        /// <summary>Sends a request without a callback, e.g. Request("connector.entryHandler.standUp", new object[0]).</summary>
        public static void Request(string route, params object[] args)
        {
            Request(route, (Action<JsonObject>)null, args);
        }

        /// <summary>
        /// Sends a request; callBack (if any) gets the reply once. For the gate route an optional bool says whether the
        /// sign-in shows the blocking loading spinner (default true). A MachineType argument goes out as "machine_id".
        /// Connector routes are sent only while logged in.
        /// </summary>
        public static void Request(string route, Action<JsonObject> callBack, params object[] args)
        {
            if (route == APIRoutes.RE_CONNECT)
            {
                if (callBack != null)
                {
                    routesCallBacks[route] = callBack;
                }
                SignIn(args.Length == 0 || !(args[0] is bool) || (bool)args[0]);
                return;
            }

            if (state != OnlineState.LOGGED_IN || pomeloClient == null)
            {
                Logger.UnityLog("Not connected, request dropped : " + route);
                return;
            }

            if (callBack != null)
            {
                routesCallBacks[route] = callBack;
            }

            JsonObject msg = new JsonObject();
            if (args.Length > 0 && args[0] is MachineType)
            {
                msg["machine_id"] = (int)(MachineType)args[0];
            }

            // Of the connector replies only joinMachine's is counted down by APIResponseHandler.
            if (route == APIRoutes.RE_JOIN_MACHINE)
            {
                RequestsCount++;
            }
            pomeloClient.request(route, msg, APIResponseHandler.Handler);
        }

        /// <summary>
        /// Drops any live connection, connects to the gate and asks it for a connector with the stored login data.
        /// The server answers with loginSuccess, host, port and user (the profile, with device_id and the tokens).
        /// </summary>
        private static void SignIn(bool showLoading)
        {
            if (pomeloClient != null)
            {
                pomeloClient.disconnect();
            }
            state = OnlineState.LOGGING_IN;

            // Two replies are awaited: the gate's and the connector enter reply it leads to. APIResponseHandler
            // counts both down (twice on its failure paths, where no enter request follows).
            RequestsCount += 2;
            if (showLoading)
            {
                ServerEvents.TriggerRequestingServer(SignInLoadingId);
            }

            JsonObject msg = new JsonObject();
            msg["login_type"] = PlayerLocalData.LoginTypeProp.ToString();
            msg["device_id"] = PlayerLocalData.DeviceID;
            msg["login_token"] = ProfileManager.MyProfile != null ? ProfileManager.MyProfile.LoginToken : null;
            msg["fb_id"] = PlayerLocalData.Fb_id;
            msg["name"] = PlayerLocalData.Name;
            msg["email"] = PlayerLocalData.Email;
            msg["image_url"] = PlayerLocalData.PicUrl;

            POMELO_CLIENT = new pomeloUnityClient.PomeloClient(Constants.GATE_SERVER_URL + ":" + Constants.GATE_SERVER_PORT);
            pomeloClient.init();
            pomeloClient.request(APIRoutes.RE_CONNECT, msg, APIResponseHandler.Handler);
        }

        /// <summary>
        /// Closes the connection and logs out; pending requests are given up. clearCallBacks also forgets the route
        /// callbacks (after a time-out), so a late reply reaches no caller.
        /// </summary>
        public static void Disconnect(bool clearCallBacks = false)
        {
            if (pomeloClient != null)
            {
                pomeloClient.disconnect();
                pomeloClient = null;
            }
            state = OnlineState.LOGGED_OUT;
            RequestsCount = 0;
            if (clearCallBacks)
            {
                routesCallBacks.Clear();
            }
        }

        /// <summary>
        /// Whether the game server can be reached: logged in, or the gate accepts a connection. When it can't and
        /// showPopup is set, the player is told to check the connection.
        /// </summary>
        public static bool IsInternetAvailable(bool showPopup = false)
        {
            bool available = state == OnlineState.LOGGED_IN || CanReachGate();
            if (!available && showPopup)
            {
                GeneralPopUpSingle.ShowPopUp("Warning", "No Internet Connection \n\n Please check internet connection", "Ok");
            }
            return available;
        }

        /// <summary>Opens and closes a connection to the gate, sending nothing.</summary>
        private static bool CanReachGate()
        {
            try
            {
                using (TcpClient probe = new TcpClient())
                {
                    return probe.ConnectAsync(Constants.GATE_SERVER_URL, int.Parse(Constants.GATE_SERVER_PORT)).Wait(ProbeWaitMs) && probe.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The live connection dropped or could not be made: handled as a server error (disconnect, CONNECTION_BREAK);
        /// this exact text is not reported as a client bug.
        /// </summary>
        private static void OnConnectionLost()
        {
            SlotExceptionHandler.Handle("Connection Lost !", false);
        }
    }
}
