using System;
using Game.SlotGame.Server;
using Game.SlotGame.Server.Exceptions;
using SimpleJson;
using SlotsServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The game against the stand-in game server, started here on free loopback ports with the SLOTS_SERVER setting
/// pointing at it: the guest sign-in and the save sync, a push, an error report, and the game without a server.
/// </summary>
public class ServerTests : GameTest
{
    readonly GameServer server = new GameServer();
    readonly string setting = Environment.GetEnvironmentVariable("SLOTS_SERVER");

    public ServerTests()
    {
        server.Start(0, 0, 0);
        Environment.SetEnvironmentVariable("SLOTS_SERVER", server.Setting);
        Constants.IsProduction = false;
        NewGuest();
        PlayerLoop.AddScene("Lobby", () =>
        {
            new GameObject("EconomyManager").AddComponent<EconomyManager>();
            new GameObject("Logger").AddComponent<Logger>();
            new GameObject("InGameJackpot").AddComponent<InGameJackpot>();
        });
        PlayerLoop.LoadScene(0);
    }

    public override void Dispose()
    {
        API.Disconnect(true);
        server.Stop();
        Environment.SetEnvironmentVariable("SLOTS_SERVER", setting);
        Constants.IsProduction = setting == null;
        NewGuest();
        EconomyManager.saveData = null;
        base.Dispose();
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
    }

    /// <summary>Signs in as the game does, then lets the uploads and pushes that follow arrive.</summary>
    static void SignIn()
    {
        JsonObject entered = null;
        API.Request("gate.gateHandler.getConnector", reply => entered = reply);
        Assert.True(PlayerLoop.RunUntil(() => entered != null, 10));
        PlayerLoop.Run(0.1f);
    }

    static string MiniJackpot
    {
        get { return InGameJackpot.instance.MiniJackpotLabel.text; }
    }

    [Fact]
    public void GuestSignInAndEverySaveUploadTheLocalSave()
    {
        SignIn();
        Assert.Equal(OnlineState.LOGGED_IN, API.state);
        SlotsServer.Player player = server.FindPlayer(ProfileManager.MyProfile.LoginToken);
        Assert.Equal(player.DeviceId, PlayerLocalData.DeviceID);
        Assert.Equal("10000000", player.Save["total_coins"]);

        EconomyManager.totalCoins = 12345;
        EconomyManager.SaveDataToFile();
        PlayerLoop.Run(0.1f);
        Assert.Equal("12345", player.Save["total_coins"]);
    }

    [Fact]
    public void ReturningFacebookPlayerGetsTheAccountsSave()
    {
        PlayerLocalData.LoginTypeProp = LoginType.FACEBOOK;
        PlayerLocalData.Fb_id = "100000000000001";
        SignIn();
        EconomyManager.totalCoins = 4321;
        EconomyManager.SaveDataToFile();
        PlayerLoop.Run(0.1f);

        // Played offline for a while: saved on the device only.
        API.Disconnect();
        EconomyManager.totalCoins = 5;
        EconomyManager.SaveDataToFile();

        SignIn();
        Assert.Equal(4321, EconomyManager.totalCoins);
    }

    [Fact]
    public void JackpotPushReachesTheTickerAgainAfterAReconnect()
    {
        SignIn();
        // The connection drops: what API does when its pomelo client reports the loss.
        SlotExceptionHandler.Handle("Connection Lost !", false);
        PlayerLoop.Run(0.1f);
        Assert.Equal(" 0", MiniJackpot);

        SignIn();
        Assert.Equal("100K", MiniJackpot);
    }

    [Fact]
    public void LoggedErrorIsReportedToTheServer()
    {
        Debug.LogError("Reel stuck");
        PlayerLoop.Run(0.1f);
        Assert.Contains(server.BugReports, r => r.Type == "Error" && r.Exception.StartsWith("Reel stuck"));
    }

    [Fact]
    public void WithoutAServerTheGamePlaysOffline()
    {
        server.Stop();
        Assert.False(API.IsInternetAvailable());
        API.Request("gate.gateHandler.getConnector", reply => { });
        PlayerLoop.Run(0.1f);
        Assert.Equal(OnlineState.LOGGED_OUT, API.state);
        Assert.Equal("No Internet", MiniJackpot);

        EconomyManager.totalCoins = 777;
        EconomyManager.SaveDataToFile();
        Assert.Equal("777", PlayerPrefs.GetString("Data_totalCoins"));
    }
}
