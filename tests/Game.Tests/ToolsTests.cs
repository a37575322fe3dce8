using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The developer tools and test scripts of src/ in the example's tools scene: the simulators' printed totals, the
/// table readers' lists, the tile-game prototype, the OnGUI buttons pressed by a tap and the small scripts.
/// </summary>
public class ToolsTests : GameTest
{
    readonly List<string> log = new List<string>();

    public ToolsTests()
    {
        Application.logMessageReceived += Keep;
    }

    public override void Dispose()
    {
        Application.logMessageReceived -= Keep;
        base.Dispose();
    }

    void Keep(string text, string stack, LogType type) { log.Add(text); }

    static void LoadTools()
    {
        if (PlayerLoop.SceneIndex("Tools") < 0) Scenes.Register();
        PlayerLoop.LoadScene(PlayerLoop.SceneIndex("Tools"));
    }

    static T Tool<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }

    /// <summary>The numbers of the log lines matching a pattern (its first group).</summary>
    List<float> Logged(string pattern)
    {
        return log.Select(l => Regex.Match(l, pattern)).Where(m => m.Success).Select(m => float.Parse(m.Groups[1].Value)).ToList();
    }

    [Fact]
    public void TheStartLoadsTheToolsSceneAndTheSmallScriptsRun()
    {
        string first = Environment.GetEnvironmentVariable("SLOTS_FIRST_SCENE");
        Environment.SetEnvironmentVariable("SLOTS_FIRST_SCENE", "Tools");
        try { Program.Main(new[] { "quit" }); }
        finally { Environment.SetEnvironmentVariable("SLOTS_FIRST_SCENE", first); }

        Assert.Equal("Tools", Application.loadedLevelName);
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Tool<ArrayTesting>().arrayX);
        // RotationMatrix turns the quad's corners a quarter turn about z: (0.5, -0.5) goes to (0.5, 0.5).
        Vector3 corner = Tool<RotationMatrix>().GetComponent<MeshFilter>().mesh.vertices[1];
        Assert.Equal(0.5f, corner.x, 4);
        Assert.Equal(0.5f, corner.y, 4);
    }

    [Fact]
    public void TheTestDownloaderFetchesItsBundleFromTheStandInServerThroughTheHostsSetting()
    {
        string saved = System.IO.Path.Combine(Application.streamingAssetsPath, "ExportService.unity3d");
        System.IO.File.Delete(saved);
        var server = new SlotsServer.GameServer();
        server.Start(0, 0, 0);
        string hosts = Environment.GetEnvironmentVariable("UNITY_HOSTS");
        Environment.SetEnvironmentVariable("UNITY_HOSTS", "assets.slots.example=127.0.0.1:" + server.ApiPort);
        try
        {
            LoadTools();
            PlayerLoop.Run(0.2f);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_HOSTS", hosts);
            server.Stop();
        }
        Assert.NotEmpty(System.IO.File.ReadAllBytes(saved));
    }

    [Fact]
    public void TheFairySimulatorTotalsFollowItsTable()
    {
        LoadTools();
        // A table a hand can follow: each pick draws one result for sure; pick 2 draws result 10 (+2 picks, pays 0), so
        // every round takes six picks paying 1, 0, 2, 3, 4 and 5: 15 a round.
        int[] sure = { 0, 10, 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12 };
        IEnumerable<string> rows = Enumerable.Range(0, 13).Select(r => string.Join("\t", sure.Select(s => s == r ? "1" : "0")))
            .Concat(Enumerable.Range(0, 13).Select(r => string.Join("\t", Enumerable.Repeat(r < 10 ? r + 1 : 0, 13))));
        Tool<FairyMiniGameLogic>().Load_GameData(new TextAsset(string.Join("\n", rows)));

        PlayerLoop.Run(0.2f);

        List<float> totals = Logged(@"^Total(\d+)$");
        Assert.Equal(10, totals.Count);
        Assert.Equal(Enumerable.Range(1, 10).Select(n => 15f * n), totals);
        Assert.Equal(Enumerable.Range(1, 10).Select(n => (float)n), Logged(@"^sixth(\d+)$"));
    }

    [Fact]
    public void TheGeishaAndWheelSimulatorsTotalTheirDraws()
    {
        LoadTools();
        PlayerLoop.Run(2f);

        // Geisha splits each drawn step count into fan numbers that add up to it exactly.
        List<float> steps = Logged(@"^amopunt won in geisha (\d+)$"), totals = Logged(@"^RepeateNo \d+ ,total (\d+)$");
        Assert.True(steps.Count > 20);
        Assert.All(steps, s => Assert.Contains((int)s, new[] { 5, 6, 7, 8, 11, 15, 17, 20, 25, 30, 35, 40, 47 }));
        Assert.Equal(steps.Select((s, i) => steps.Take(i + 1).Sum()), totals);
        // The wheel adds one of its values each draw.
        List<float> wheel = Logged(@"^Value(\d+)No\d+$");
        Assert.True(wheel.Count > 20);
        Assert.All(wheel.Zip(wheel.Skip(1), (a, b) => b - a), v => Assert.Contains((int)v, new[] { 10000, 5000, 2500, 1000, 750, 500, 250, 150 }));
    }

    [Fact]
    public void TheTableReadersFillTheListsFromTheirTextAssets()
    {
        LoadTools();
        PlayerLoop.Frame();

        // GameDataTest: fifteen picks of fifteen places; a place's prize moves one place on each pick.
        var reader = Tool<ReadDataFromExcel>();
        Assert.All(new[] { reader.RoundOneList, reader.RoundEightList, reader.RoundFifteenList }, l => Assert.Equal(15, l.Count));
        Assert.Equal(new[] { 1, 2, 0, 3, 4, 5, 0, 6, 8, 10, 0, 12, 15, 20, 25 }, reader.RoundOneList.Select(k => k.Bonus));
        Assert.Equal(25, reader.RoundFifteenList[0].Bonus);
        Assert.Equal(0.1f, reader.RoundFifteenList[0].Probability);
        // LoadData hands MiniGame1 to the Rich Spirit game: level 2 pays 2, 4, 6, 8 or 0.
        var richSpirit = GameObject.Find("LoadData").GetComponentInChildren<MiniGameRichSprite>(true);
        Assert.Equal(new[] { 2, 4, 6, 8, 0 }, richSpirit.RoundTwoList.Select(k => k.Bonus));
        Assert.Equal(new[] { 0.3f, 0.25f, 0.19f, 0.1f, 0.16f }, richSpirit.RoundTwoList.Select(k => k.Probability));
        // It then says the bonus game is loaded, which no machine hears here.
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }

    [Fact]
    public void ATileTapLightsItsFrameAndTheSimulationAccountsForEveryGame()
    {
        LoadTools();
        PlayerLoop.Run(1f);
        var view = Tool<MiniGameNgui>();
        Assert.True(view.BonusStartDialogBox.activeSelf);
        Assert.All(Tool<MultipleLevel>().LevelTileTransform, t => Assert.True(t.localScale.x <= 1f));

        Program.Run("tap FirstLionPic");
        PlayerLoop.Run(0.2f);
        Assert.True(Tool<CommonBehaviour>().Frames[0].activeSelf);
        Assert.False(GameObject.Find("FirstLionPic").GetComponent<BoxCollider2D>().enabled);

        // Each game ends once: on its third losing pick, or after all fifteen picks, whatever the fifteenth drew.
        PlayerLoop.Run(1f);
        List<float> ended = Logged(@"^(?:first|second|third|forth|fifth|sixth|seven|eight|ninth|ten|eleven|twelve|thirteen|forteen|fifteen) (\d+) , ")
            .Concat(Logged(@"^Repeat(\d+)$")).OrderBy(n => n).ToList();
        Assert.True(ended.Count > 50);
        Assert.Equal(Enumerable.Range(1, ended.Count).Select(n => (float)n), ended);
        Assert.NotEmpty(Logged(@"^Repeat(\d+)$"));
        // Every pick draws a prize of the table, none below 0, so no round's running total goes down.
        var rounds = log.Select(l => Regex.Match(l, @"^(\w+)Round(-?\d+)$")).Where(m => m.Success).GroupBy(m => m.Groups[1].Value, m => int.Parse(m.Groups[2].Value));
        Assert.All(rounds, r => Assert.Equal(r.OrderBy(v => v), r));
    }

    [Fact]
    public void TappingAnOnGuiButtonPressesIt()
    {
        LoadTools();
        PlayerLoop.Frame();
        // Show brings back the object of the Test1 that started last.
        GameObject cube = GameObject.Find("Cube2");
        cube.SetActive(false);
        Program.Run("tap Show");
        Assert.True(cube.activeSelf);

        var shuffle = Tool<ShuffleTest>();
        Program.Run("tap Reset");
        List<int> reel = shuffle.reel.ToList();
        Assert.Equal(72, reel.Count);
        Program.Run("tap Shuffle");
        List<int> shuffled = shuffle.reel;
        Assert.Equal(reel, shuffled.OrderBy(s => s).ToList());
        Assert.NotEqual(reel, shuffled);
        // The wilds come in stacks of three, and the specials lie at least a window (three rows) apart.
        Assert.All(Regex.Matches(string.Concat(shuffled.Select(s => s == 0 ? '0' : '.')), "0+"), m => Assert.Equal(0, m.Length % 3));
        List<int> specials = shuffled.Select((s, i) => s >= 99 ? i : -1).Where(i => i >= 0).ToList();
        Assert.All(specials.Zip(specials.Skip(1), (a, b) => b - a), gap => Assert.True(gap >= 3));
    }

    [Fact]
    public void KeyEPlaysTheSpineEntryWhoseEndShowsTheIdle()
    {
        LoadTools();
        PlayerLoop.Frame();
        var spine = Tool<SpineAnimatorCtrlVer3>();
        // Key I plays the idle only once an entry has played.
        Program.Run("tap I");
        Assert.False(spine.IdleAnimCtrl.gameObject.activeSelf);
        Program.Run("tap E");
        Assert.Equal("Entry", spine.EntryAnimCtrl.AnimationName);
        PlayerLoop.Run(1f);
        Assert.False(spine.EntryAnimCtrl.gameObject.activeSelf);
        Assert.Equal("Animation", spine.IdleAnimCtrl.AnimationName);
    }

    [Fact]
    public void TheTableReadersReadDecimalPointsOnACommaDecimalDevice()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            LoadTools();
            PlayerLoop.Frame();
            Assert.Equal(0.1f, Tool<ReadDataFromExcel>().RoundFifteenList[0].Probability);
            // A reader left at its first table (MiniGame1) reads the Rich Spirit weights.
            var miniGame1 = new GameObject("MiniGame1Reader", typeof(ReadDataFromExcel)).GetComponent<ReadDataFromExcel>();
            Assert.Equal(new[] { 0.3f, 0.25f, 0.19f, 0.1f, 0.16f }, miniGame1.RoundTwoList.Select(k => k.Probability));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void EveryPrizeOfATileRoundCanBeDrawn()
    {
        LoadTools();
        PlayerLoop.Frame();
        // Twenty-nine prizes a hundredth likely each: 0.29 in all, whose hundredths (28.999...) the range must keep.
        var logic = Tool<SingleLevelMiniGameLogic>();
        List<KeyValueObject> round = Enumerable.Range(1, 29).Select(b => new KeyValueObject(0.01f, b)).ToList();
        var rnd = new System.Random(1);
        var drawn = new HashSet<int>();
        for (int n = 0; n < 1000; n++)
        {
            drawn.Add(logic.CalculateBonus(rnd, round));
            logic.ClearList();
        }
        Assert.Equal(Enumerable.Range(1, 29), drawn.OrderBy(b => b));
    }

    [Fact]
    public void AShuffleKeepsTheReelsSymbolsWithBothWildKindsAndOnAReelWithoutWildStacks()
    {
        LoadTools();
        PlayerLoop.Frame();
        var shuffle = Tool<ShuffleTest>();
        // Nudged wilds as well as the scene's grouped ones; then reel 0, whose two wilds are not stacked.
        shuffle.isNudgeWild = true;
        foreach (int column in new[] { 1, 0 })
        {
            shuffle.columnNumber = column;
            Program.Run("tap Reset");
            List<int> reel = shuffle.reel.ToList();
            Program.Run("tap Shuffle");
            Assert.Equal(reel, shuffle.reel.OrderBy(s => s));
        }
    }

    [Fact]
    public void AReloadedToolsSceneStartsOnlyItsOwnTileGame()
    {
        LoadTools();
        PlayerLoop.Frame();
        // The player closes the bonus dialog and level 1 is done; then the scene loads again.
        GameObject level1 = GameObject.Find("Level1"), dialog = Tool<MiniGameNgui>().BonusStartDialogBox;
        level1.SetActive(false);
        dialog.SetActive(false);
        LoadTools();
        PlayerLoop.Frame();

        Assert.True(Tool<MiniGameNgui>().BonusStartDialogBox.activeSelf);
        // The new scene's start reaches none of the objects the old one left.
        Assert.False(level1.activeSelf);
        Assert.False(dialog.activeSelf);
    }
}
