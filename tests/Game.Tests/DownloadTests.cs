using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Game.SlotGame.Server;
using ParsersClasses;
using SlotNetwork;
using SlotsServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Machines downloaded from the stand-in game server (with the SLOTS_SERVER setting the game loads machines online), as a
/// player gets them from the lobby: the download under the tile's bar, the version file, opening from the files, an
/// update, broken downloads and their retry, removal by a long press, and machine 1's files shipped in StreamingAssets.
/// </summary>
public class DownloadTests : MachineTest
{
    const int M = 3;
    GameServer server;
    readonly string setting = Environment.GetEnvironmentVariable("SLOTS_SERVER");

    public DownloadTests()
    {
        GameController.downloaders.Clear();
        StartServer();
        LobbyWith(M);
    }

    public override void Dispose()
    {
        API.Disconnect(true);
        server.Stop();
        Environment.SetEnvironmentVariable("SLOTS_SERVER", setting);
        Constants.IsProduction = setting == null;
        GameController.downloaders.Clear();
        base.Dispose();
    }

    void StartServer()
    {
        server = new GameServer();
        server.Start(0, 0, 0);
        Environment.SetEnvironmentVariable("SLOTS_SERVER", server.Setting);
        Constants.IsProduction = false;
    }

    static readonly string[] Types = { "GRAPHIC_ASSET", "MATH_MODEL_ASSET", "MINI_GAME_ASSET" };

    static LobbyMachines Tile() { return Find("Machine" + M).GetComponent<LobbyMachines>(); }

    string Local(string name) { return Path.Combine(dataPath, name); }

    string VersionFile { get { return File.ReadAllText(Local(M + ".json")).Trim(); } }

    SlotVersion Record(int machine = M) { return new SlotVersionFileParser(File.ReadAllText(Local(machine + ".json"))).getSlotbyMachineNumber(machine); }

    static string[] Current(SlotVersion v) { return new[] { v.currentassetversion, v.currentmathmodelversion, v.CurrentMiniMathModel }; }

    /// <summary>The files of the machine the server lists now, graphics first (a machine without a bonus game has two).</summary>
    string[] Served { get { return Types.Select(t => server.MachineAsset(M, t)?.Name).Where(n => n != null).ToArray(); } }

    /// <summary>The current names the version file must give for the files the server lists ("" for no bonus table).</summary>
    string[] Expected { get { return Served.Select(Path.GetFileNameWithoutExtension).Concat(new[] { "" }).Take(3).ToArray(); } }

    static string Popup { get { return GeneralPopUpSingle.instance.gameObject.activeSelf ? GeneralPopUpSingle.instance.message.text : null; } }

    /// <summary>A tap on the tile: its bar shows while the files come and hides at the end.</summary>
    static void Download()
    {
        Tap("Machine" + M);
        Assert.True(PlayerLoop.RunUntil(() => Tile().progressBarActivated, 1));
        Assert.True(PlayerLoop.RunUntil(() => !Tile().progressBarActivated, 10));
    }

    /// <summary>When the downloaded files other than the graphics were written.</summary>
    DateTime[] Written() { return Served.Skip(1).Select(n => File.GetLastWriteTimeUtc(Local(n))).ToArray(); }

    [Fact]
    public void AMachineNotOnDiskDownloadsUnderItsBarThenOpensAndPlaysFromTheFiles()
    {
        // Another tile tapped just before: its download ends while this tile's new downloader waits.
        EconomyManager.UnLockMachine((MachineType)(M - 1));
        Tap("Machine" + (M - 1));
        Download();
        Assert.Equal(Expected, Current(Record()));
        Assert.All(Served, f => Assert.True(File.Exists(Local(f))));

        Tap("Machine" + M);
        Ready();
        Assert.Equal((MachineType)M, Machine.MachineType);
        Spin();
    }

    [Fact]
    public void ANewerVersionOnTheServerIsTheOnlyFileFetchedOnTheNextOpen()
    {
        Download();
        DateTime[] kept = Written();
        server.Publish(M, "GRAPHIC_ASSET");

        Download();
        Assert.Equal($"Graphics{M}_v2", Record().currentassetversion);
        Assert.Equal(Expected, Current(Record()));
        Assert.Equal(kept, Written());
        Tap("Machine" + M);
        Ready();
    }

    [Fact]
    public void ADownloadBrokenByTheServerGoingWarnsRecordsNothingAndALaterRetryWorks()
    {
        // Unreachable at the tap: a warning, and the next tap asks the server again.
        server.Stop();
        Tap("Machine" + M);
        Assert.True(PlayerLoop.RunUntil(() => Popup != null, 1));
        Tap("OkButton");
        StartServer();
        Tap("Machine" + M);
        // The server goes once its asset list has come, before the files.
        Assert.True(PlayerLoop.RunUntil(() => GameController.downloaders.Count > 0 && GameController.downloaders[0].serverJson?.assetversion != null, 2));
        server.Stop();
        Assert.True(PlayerLoop.RunUntil(() => !Tile().progressBarActivated, 5));
        Assert.StartsWith("Download Failed", Popup);
        Assert.Equal("", VersionFile);

        Tap("OkButton");
        StartServer();
        // A retry after more than the ten seconds a download may go without progress.
        PlayerLoop.Run(11);
        Download();
        Assert.Equal(Expected, Current(Record()));
        Assert.All(Served, f => Assert.True(File.Exists(Local(f))));
        Tap("Machine" + M);
        Ready();
    }

    [Fact]
    public void AFileMissingOnTheServerWarnsIsNotNamedInTheVersionFileAndIsTheOnlyOneFetchedOnRetry()
    {
        MachineFile graphics = server.MachineAsset(M, "GRAPHIC_ASSET");
        byte[] bytes = graphics.Bytes;
        graphics.Bytes = null;

        Download();
        Assert.StartsWith("Download Failed", Popup);
        Assert.DoesNotContain("Graphics", VersionFile);
        DateTime[] kept = Written();

        Tap("OkButton");
        graphics.Bytes = bytes;
        PlayerLoop.Run(11);
        Download();
        Assert.Equal(Expected, Current(Record()));
        Assert.Equal(kept, Written());
    }

    [Fact]
    public void GraphicsNeedThreeTimesTheirSizeFree()
    {
        // As large as the free space: it would fit, but not three times.
        server.MachineAsset(M, "GRAPHIC_ASSET").Size = (long)(AndroidUtility.GetFileSize() * 1024 * 1024);

        Download();
        Assert.Contains("Not enough space", Popup);
        Assert.Equal("", VersionFile);
        Assert.Empty(Directory.GetFiles(dataPath, "*.unity3d"));
    }

    [Fact]
    public void ALongPressOnTheTileRemovesTheDownloadedMachine()
    {
        Download();
        Program.Hold(Find("Machine" + M));
        Assert.All(Served, f => Assert.False(File.Exists(Local(f))));
        Assert.False(File.Exists(Local(M + ".json")));
    }

    [Fact]
    public void MachineOnePlaysFromItsShippedFilesWhenTheServerCannotBeReached()
    {
        // The files shipped in StreamingAssets are the server's version 1 of machine 1, built from its Resources.
        foreach (string type in Types)
        {
            MachineFile file = server.MachineAsset(1, type);
            byte[] shipped = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, file.Name));
            if (type == "MINI_GAME_ASSET") Assert.Equal(file.Bytes, shipped);
            else Assert.Equal(Entries(file.Bytes), Entries(shipped));
        }
        server.Stop();

        Tap("Machine1");
        Ready();
        Assert.Equal(new[] { "Graphics1_v1", "m1_v1", "Mini1_v1" }, Current(Record(1)));
        Assert.Empty(Directory.GetFiles(dataPath, "*1_v1*"));
        Spin();
    }

    /// <summary>A bundle's files and their content.</summary>
    static string[] Entries(byte[] bytes)
    {
        using var zip = new ZipArchive(new MemoryStream(bytes));
        return zip.Entries.Select(e => e.FullName + ":" + new StreamReader(e.Open()).ReadToEnd()).ToArray();
    }
}
