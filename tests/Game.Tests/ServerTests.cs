/*
 * Every test gets its own GameServer, started on port zero so free ports are taken; the real
 * address reaches the game through SLOTS_SERVER and the gate port through GatePort. The
 * constructor and Dispose bracket each test, and the order in Dispose matters: the player-facing
 * statics are cleared and the environment restored before the machine's events are dropped. Tests
 * drive the game with PlayerLoop frames and taps on named objects. They then check both the labels
 * on screen and the server's own record of the signed-in player, found through its login token.
 * Server pushes arrive outside the frame loop, so Until polls them against a real-time deadline.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Game.SlotGame.Server;
using Game.SlotGame.Server.Exceptions;
using Model.Machine;
using pomeloUnityClient;
using SimpleJson;
using SlotsServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The game from the example's scenes against the stand-in game server, started here on free loopback ports with the
/// SLOTS_SERVER setting pointing at it: signing in (as a guest at start, with Facebook), the save sync, the server's
/// live messages, tournaments, jackpots, friends and gifts, error reports, maintenance, and the game without a server.
/// </summary>
public class ServerTests : MachineTest
{
    readonly GameServer server = new GameServer();
    /// <summary>
    /// The value from before the test, put back in Dispose; its absence also decides IsProduction
    /// there.
    /// </summary>
    readonly string setting = Environment.GetEnvironmentVariable("SLOTS_SERVER");
    /// <summary>
    /// Saved because a test switches CurrentCulture to de-DE, and that would leak into later tests'
    /// number formatting.
    /// </summary>
    readonly CultureInfo culture = CultureInfo.CurrentCulture;

    public ServerTests()
    {
        server.Start(0, 0, 0);
        Environment.SetEnvironmentVariable("SLOTS_SERVER", server.Setting);
        // Non-production is set for the test's run; the game reads the server address from
        // SLOTS_SERVER.
        Constants.IsProduction = false;
        NewGuest();
        // In local mode machines are downloaded from the server, into this test's folder.
        SlotNetwork.FilePath.versioncontrolpath = SlotNetwork.FilePath.persistentpath = dataPath + "/";
    }

    public override void Dispose()
    {
        CultureInfo.CurrentCulture = culture;
        // The client disconnects before the server stops, and the environment variable is restored
        // only after both.
        API.Disconnect(true);
        server.Stop();
        Environment.SetEnvironmentVariable("SLOTS_SERVER", setting);
        // The production flag is true only when no SLOTS_SERVER existed before this test.
        Constants.IsProduction = setting == null;
        // Cleared again on the way out, so a test of another class starts from the same blank
        // guest.
        NewGuest();
        base.Dispose();
        // Nulled after base.Dispose so the next test loads a fresh save rather than this test's.
        EconomyManager.saveData = null;
    }

    /// <summary>The game's statics outlive the engine's reset: each test starts as a new guest, and leaves none behind.</summary>
    static void NewGuest()
    {
        ProfileManager.profiles.Clear();
        ProfileManager.MyProfile = null;
        PlayerLocalData.LoginTypeProp = LoginType.GUEST;
        PlayerLocalData.DeviceID = "";
        PlayerLocalData.Fb_id = "";
        PlayerLocalData.IsRegistered = false;
        AndroidUtility.updateRequired = false;
    }

    /// <summary>The game from its first scene, until it has signed in.</summary>
    static void Start()
    {
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        // Fails the test if sign-in takes more than 10 seconds of game time.
        Assert.True(PlayerLoop.RunUntil(() => API.state == OnlineState.LOGGED_IN, 10));
        // Half a second more of frames, so the test acts after sign-in has finished processing.
        PlayerLoop.Run(0.5f);
    }

    /// <summary>Signed in, in machine 1.</summary>
    static void StartInMachine()
    {
        Start();
        Tap("Machine1");
        PlayerLoop.Run(8);
    }

    /// <summary>Runs the game until a push from the server has had its effect (pushes come in on their own time).</summary>
    static void Until(Func<bool> condition)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(5);
        // The condition is checked before any frame, so a condition that already holds returns at
        // once.
        while (!condition())
        {
            // The deadline is wall-clock time: 5 seconds after the call, the next unmet check
            // fails the test.
            Assert.True(DateTime.UtcNow < end);
            PlayerLoop.Frame();
            // A one-millisecond pause each loop gives the network work outside the frame loop time
            // to run.
            Thread.Sleep(1);
        }
    }

    SlotsServer.Player Me
    {
        // Throws if no profile is signed in yet, so only use it after Start.
        get { return server.FindPlayer(ProfileManager.MyProfile.LoginToken); }
    }

    /// <summary>A player who already has an account on the server.</summary>
    SlotsServer.Player Account(string name, string fbId = null)
    {
        // The id is one more than the current count, which keeps ids distinct while players are
        // only added. A null fbId makes a non-Facebook account.
        SlotsServer.Player player = new SlotsServer.Player { Id = server.Players.Count + 1, Name = name, FbId = fbId };
        server.Players.Add(player);
        return player;
    }

    [Fact]
    public void GuestSignsInAtStartAndEverySaveGoesUp()
    {
        Start();
        Assert.Equal(Me.DeviceId, PlayerLocalData.DeviceID);
        // A new guest's first save already reached the server, with ten million coins.
        Assert.Equal("10000000", Me.Save["total_coins"]);

        EconomyManager.totalCoins = 12345;
        EconomyManager.celebrationReward[0] = 3000000000;
        EconomyManager.SaveDataToFile();
        // A tenth of a second of frames is enough for the save to be sent and stored.
        PlayerLoop.Run(0.1f);
        Assert.Equal("12345", Me.Save["total_coins"]);
        // A celebration reward past the int range is saved whole, on the device and on the server.
        Assert.StartsWith("3000000000,", PlayerPrefs.GetString("Data_celebrationReward"));
        Assert.StartsWith("3000000000,", Me.Save["reward"]);
    }

    [Fact]
    public void FacebookSignInReplacesTheGuestSaveWithTheAccounts()
    {
        SlotsServer.Player account = Account("Cleo", "100000000000001");
        // The server keeps the number as text with a dot. Under de-DE, 4321.5 would print locally
        // as "4321,5".
        account.Save["total_coins"] = "4321.5";
        // On a device that writes decimals with a comma the server's numbers keep their value both ways.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Start();
        // A free-spin round left unfinished on this device stays the device's.
        EconomyManager.saveData.totalFreeSpins = 7;
        EconomyManager.saveData.freeSpinsWinnedCoins = 5000;
        EconomyManager.SaveDataToFile();

        Tap("GiftsButton");
        Assert.NotNull(Find("FBLoginRequiredPopUp"));
        Tap("FacebookLoginButton");
        Assert.True(PlayerLoop.RunUntil(() => PlayerLocalData.LoginTypeProp == LoginType.FACEBOOK && API.state == OnlineState.LOGGED_IN, 10));
        Assert.Same(account, Me);
        // The Facebook account's save replaced the guest's coins, parsed with the dot despite the
        // comma culture.
        Assert.Equal(4321.5, EconomyManager.totalCoins);
        Assert.Equal(7, EconomyManager.saveData.totalFreeSpins);
        Assert.Equal(5000, EconomyManager.saveData.freeSpinsWinnedCoins);
        EconomyManager.SaveDataToFile();
        PlayerLoop.Run(0.1f);
        // Written back with the dot, not "4321,5".
        Assert.Equal("4321.5", Me.Save["total_coins"]);
    }

    [Fact]
    public void PushesShowAsTheGameShowsThem()
    {
        SlotsServer.Player other = Account("Cleo");
        Start();
        server.AwardJackpot("Major", other.LoginToken);
        Until(() => Find("OtherMajorJackpot") != null);
        Assert.Equal("Cleo", Text("OtherMajorJackpot/Name"));
        // The other player's jackpot notice goes away by itself within four seconds.
        PlayerLoop.Run(4);
        Assert.Null(Find("OtherMajorJackpot"));

        server.AnnounceMaintenance();
        Until(() => Find("GeneralPopUpSingle") != null);
        Assert.StartsWith("Server will go under maintenance", Text("GeneralPopUpSingle/Message"));
        Tap("GeneralPopUpSingle/OkButton");

        // Kicking every connection shows the maintenance message and leaves the game logged out.
        server.KickAll();
        Until(() => Find("GeneralPopUp") != null);
        Assert.StartsWith("Server under maintenance", Text("GeneralPopUp/Message"));
        Assert.Equal(OnlineState.LOGGED_OUT, API.state);
    }

    [Fact]
    public void SigningInOnAnotherDeviceLogsThisOneOut()
    {
        Start();
        // The other device: the same guest through the gate, then into the connector.
        PomeloClient gate = new PomeloClient("127.0.0.1:" + server.GatePort), connector = null;
        gate.init();
        // Same device id as the running game, so the server treats this as the same player
        // entering again.
        gate.request("gate.gateHandler.getConnector", new JsonObject { ["login_type"] = "GUEST", ["device_id"] = PlayerLocalData.DeviceID }, reply =>
        {
            connector = new PomeloClient("127.0.0.1:" + reply["port"]);
            connector.init();
            // The connector is only assigned inside this callback. The wait below ends after the
            // popup shows, which comes after the enter.
            connector.request("connector.entryHandler.enter", new JsonObject { ["login_token"] = ProfileManager.MyProfile.LoginToken }, entered => { });
        });
        Until(() => Find("GeneralPopUpSingle") != null);
        Assert.Equal("Multiple Login", Text("GeneralPopUpSingle/Title"));
        Assert.Equal(OnlineState.LOGGED_OUT, API.state);
        gate.disconnect();
        connector.disconnect();
    }

    [Fact]
    public void RequestsPastTheHundredAndTwentySeventhStillGetTheirReplies()
    {
        PomeloClient gate = new PomeloClient("127.0.0.1:" + server.GatePort);
        gate.init();
        int replies = 0;
        // 130 requests on one client go past the 127th named in the test. The count reaches
        // exactly 130 only if each request gets one reply.
        for (int i = 0; i < 130; i++)
            gate.request("gate.gateHandler.getConnector", new JsonObject { ["login_type"] = "GUEST", ["device_id"] = "device" }, reply => replies++);
        Until(() => replies == 130);
        gate.disconnect();
    }

    [Fact]
    public void TournamentInAMachine()
    {
        // With 20 points needed and 10 earned per spin, the label reads 20, then 10, and after the
        // second spin the guest leads with 20.
        server.PointsRequired = 20;
        StartInMachine();
        Assert.NotNull(Find("TournamentStartScreen"));

        server.EndPhase();
        Until(() => Find("PointsToEnter") != null);
        Assert.Contains("20[-] PTS", Text("PointsToEnter"));
        Ready();
        Spin();
        PlayerLoop.Run(0.5f);
        Assert.Contains("10[-] PTS", Text("PointsToEnter"));
        Ready();
        Spin();
        PlayerLoop.Run(2);
        Assert.Equal("Guest", Text("Top1/Name"));
        Assert.Equal("20", Text("Top1/Points"));

        // Ending the phase with the guest on top awards the prize; collecting it adds 550000 once
        // and marks the server's entry.
        server.EndPhase();
        Until(() => Find("TournamentWin") != null);
        Assert.Equal("550000", Text("TournamentWin/Prize"));
        double coins = EconomyManager.totalCoins;
        Tap("WinCollectButton");
        PlayerLoop.Run(1);
        Assert.Equal(coins + 550000, EconomyManager.totalCoins);
        Assert.True(server.TournamentUsers.Single().Status);
        // The countdown to the next one.
        Assert.NotNull(Find("StartTournamentTime"));
    }

    [Fact]
    public void JackpotTickerAndTheOwnWinCollectedOnce()
    {
        StartInMachine();
        Assert.Equal("100K", Text("MiniJackpotLabel"));
        Ready();
        Spin();
        // One spin raises the mini ticker from 100K to 101K.
        Assert.Equal("101K", Text("MiniJackpotLabel"));

        // Won while playing: shown back in the lobby.
        server.AwardJackpot("Min", ProfileManager.MyProfile.LoginToken);
        Until(() => Text("MiniJackpotLabel") == "100K");
        Assert.Null(Find("MiniJackpotWin"));
        Ready();
        Tap("LobbyButton");
        // Confirms leaving the machine.
        Tap("OkButton");
        Assert.True(PlayerLoop.RunUntil(() => Find("MiniJackpotWin") != null, 5));
        Assert.Equal("101000", Text("MiniJackpotWin/Amount"));
        double coins = EconomyManager.totalCoins;
        Tap("MiniJackpotCollectButton");
        // A second tap must not credit the jackpot again; the coins rise by 101000 only.
        Tap("MiniJackpotCollectButton");
        PlayerLoop.Run(2);
        Assert.Equal(coins + 101000, EconomyManager.totalCoins);

        // After a reconnect the server must not offer the collected win again, and the coins stay
        // as they were.
        API.Request(APIRoutes.RE_CONNECT);
        Assert.True(PlayerLoop.RunUntil(() => API.state == OnlineState.LOGGED_IN, 10));
        PlayerLoop.Run(1);
        Assert.Null(Find("MiniJackpotWin"));
        Assert.Equal(coins + 101000, EconomyManager.totalCoins);
    }

    /// <summary>Signed in with Facebook, the gifts dialog open on a gift of the given type from the friend Cleo.</summary>
    SlotsServer.Player GiftFromCleo(string type)
    {
        SlotsServer.Player friend = Account("Cleo", "100000000000009");
        // Set before Start so the game signs in as this Facebook user, not as a guest. The friend
        // has a different id.
        PlayerLocalData.LoginTypeProp = LoginType.FACEBOOK;
        PlayerLocalData.Fb_id = "100000000000001";
        Start();
        // Added after sign-in; opening the gifts dialog afterwards is what fetches it.
        server.Gifts.Add(new Gift { Id = 1, From = friend, To = Me, Type = type });
        Tap("GiftsButton");
        PlayerLoop.Run(0.5f);
        return friend;
    }

    [Fact]
    public void FacebookFriendsSendAndCollectGifts()
    {
        SlotsServer.Player friend = GiftFromCleo("coins");
        Assert.Equal("Cleo", Text("SendGiftGrid/0/FriendName"));
        // The send button in the first friend row; the server records a "freespins" gift to Cleo.
        Tap("0/ButtonParent/SendFreeSpinsButton");
        PlayerLoop.Run(0.5f);
        Assert.Equal("You have sent freespins!!", Text("GiftResult"));
        Assert.Contains(server.Gifts, g => g.From == Me && g.To == friend && g.Type == "freespins");

        Assert.Equal("Cleo sent you 100000 coins", Text("ReceivedGiftGrid/0/GiftLabel"));
        double coins = EconomyManager.totalCoins;
        Tap("CollectGiftButton");
        PlayerLoop.Run(0.5f);
        Assert.Equal(coins + 100000, EconomyManager.totalCoins);
        // Collecting confirms the gift on the server as well as crediting 100000 coins.
        Assert.True(server.Gifts[0].Confirmed);
    }

    [Fact]
    public void CollectedFreeSpinsGiftIsPlayedInTheFirstMachine()
    {
        GiftFromCleo("freespins");
        Tap("CollectGiftButton");
        // Collecting a free-spins gift opens Cleopatra with 10 free spins; one spin leaves 9.
        PlayerLoop.Run(8);
        Assert.Equal(MachineType.Cleopatra, Machine.MachineType);
        Assert.Equal("10", Text("FreeSpinLabel"));
        Ready();
        Spin();
        Assert.Equal(9, Machine.currentfreeSpinsRewardedCount);
    }

    [Fact]
    public void LoggedErrorIsReportedToTheServer()
    {
        Start();
        // A logged error reaches the server as a bug report of type "Error", message first.
        Debug.LogError("Reel stuck");
        PlayerLoop.Run(0.1f);
        Assert.Contains(server.BugReports, r => r.Type == "Error" && r.Exception.StartsWith("Reel stuck"));

        // An operation that fails on the null it carries is handled as a server error, and reported.
        EventProcessor.instance.QueueEvent(APIOperations.InvokeOperation, new APIOperationData("dummy", null, Operations.OP_SERVER_ERROR));
        PlayerLoop.Run(0.1f);
        Assert.Contains(server.BugReports, r => r.Type == "OP_SERVER_ERROR");
    }

    [Fact]
    public void UnderMaintenanceTheGameStartsOffline()
    {
        // Maintenance from the first request: the game never signs in and shows the maintenance
        // popup at start.
        server.UnderMaintenance = true;
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        PlayerLoop.Run(1);
        Assert.StartsWith("Server under maintenance", Text("GeneralPopUp/Message"));
        Assert.Equal(OnlineState.LOGGED_OUT, API.state);
    }

    [Fact]
    public void AServerAskingForAnUpdateKeepsTheGameOffline()
    {
        server.UpdateRequired = true;
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        PlayerLoop.Run(1);
        Assert.StartsWith("Update is required", Text("GeneralPopUp/Message"));
        // The update flag is set, yet machines still open and play; the jackpot ticker reads
        // "Offline mode".
        Assert.True(AndroidUtility.updateRequired);
        Tap("Machine1");
        PlayerLoop.Run(8);
        Assert.Equal("Offline mode", Text("MiniJackpotLabel"));
    }

    [Fact]
    public void JackpotPushReachesTheTickerAgainAfterAReconnect()
    {
        StartInMachine();
        // The connection drops: what API does when its pomelo client reports the loss.
        SlotExceptionHandler.Handle("Connection Lost !", false);
        PlayerLoop.Run(0.1f);
        // The lost connection shows on the ticker, and the connect button brings the jackpot value
        // back.
        Assert.Equal("Connection Issue", Text("MiniJackpotLabel"));

        Tap("ConnectButton");
        Assert.True(PlayerLoop.RunUntil(() => Text("MiniJackpotLabel") == "100K", 5));
    }

    [Fact]
    public void WithoutAServerTheGamePlaysOffline()
    {
        // Stopped before the game loads, so no connection attempt can succeed.
        server.Stop();
        Open();
        // No server popup appears; offline play is shown only on the ticker and the connectivity
        // label.
        Assert.Null(Find("GeneralPopUp"));
        Assert.Equal(OnlineState.LOGGED_OUT, API.state);
        Assert.Equal("No Internet", Text("MiniJackpotLabel"));
        Assert.StartsWith("Internet", Text("Connectivity"));

        double coins = EconomyManager.totalCoins;
        Ready();
        Spin();
        // An offline spin still settles locally: coins fall by the total bet and rise by the win.
        Assert.Equal(coins - BetHandler.totalBet + SlotMachineBase.winnedCoins, EconomyManager.totalCoins);
        // The settled total is written straight to PlayerPrefs, formatted with the current
        // culture.
        Assert.Equal(EconomyManager.totalCoins.ToString(), PlayerPrefs.GetString("Data_totalCoins"));
    }
}
