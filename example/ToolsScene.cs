// The tools scene ("Tools"): the developer tools and test scripts of src/ on objects, as their makers laid them out
// to run them in the editor. The bonus-maths simulators start on their own and log their totals; the table readers
// read their TextAssets from Resources; the tile-game prototype starts on load and a tap on a tile starts
// CommonBehaviour's simulation; the OnGUI buttons (Show, Shuffle, Reset) are pressed with `tap LABEL`, the Spine
// test's keys with `tap E` and `tap I`.
using System.Linq;
using UnityEngine;

public static class ToolsScene
{
    public static void Build()
    {
        Scenes.Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";

        // Simulators that run their rounds from Start.
        Scenes.Make("FairyMiniGameLogic", null, typeof(FairyMiniGameLogic)).GetComponent<FairyMiniGameLogic>().txtAsset = Resources.Load<TextAsset>("FairyMiniGame");
        Scenes.Make("GeishaMiniGameLogic", null, typeof(GeishaMiniGameLogic));
        Scenes.Make("TestingWheel", null, typeof(TestingWheel));

        // The fifteen-round table (GameDataTest) for CommonBehaviour's simulation, and its draw logic.
        var reader = Scenes.Make("ReadDataFromExcel", null, typeof(ReadDataFromExcel)).GetComponent<ReadDataFromExcel>();
        reader.MiniGameNo = 2;
        var singleLevel = Scenes.Make("SingleLevelMiniGameLogic", null, typeof(SingleLevelMiniGameLogic)).GetComponent<SingleLevelMiniGameLogic>();
        singleLevel.ReadDataFromExcelRef = reader;

        // The tile ("lion picture") game prototype: its view, level 1, and level 2 with CommonBehaviour.
        var view = Scenes.Make("MiniGameNgui", null, typeof(MiniGameNgui)).GetComponent<MiniGameNgui>();
        view.PhotoEffectSprite = Scenes.Make("PhotoEffect", view.transform, typeof(TweenAlpha)).GetComponent<TweenAlpha>();
        view.PhotoEffectSprite.enabled = false;
        view.Frames = Frames(view.transform);
        view.BonusStartDialogBox = Scenes.Make("BonusStartDialogBox", view.transform);
        view.BonusStartDialogBox.SetActive(false);

        var level1 = Scenes.Make("Level1", null, typeof(MultiLevel)).GetComponent<MultiLevel>();
        level1.LevelTileTransform = Tiles(level1.transform, "Tile1", "Tile2", "Tile3", "Tile4", "Tile5");
        level1.LevelTileImgs = level1.LevelTileTransform.Select(t => new Sprite { name = t.name }).ToArray();

        GameObject level2Object = Scenes.Make("Level2", null, typeof(CommonBehaviour), typeof(MultipleLevel));
        var common = level2Object.GetComponent<CommonBehaviour>();
        common.ReadDataFromExcelRef = reader;
        common.SingleLevelMiniGameLogicRef = singleLevel;
        common.Frames = Frames(level2Object.transform);
        var level2 = level2Object.GetComponent<MultipleLevel>();
        level2.LevelTileTransform = Tiles(level2Object.transform, "FirstLionPic", "SecondLionPic", "ThirdLionPic", "ForthLionPic", "FifthLionPic");
        level2.LevelTileImgs = level2.LevelTileTransform.Select(t => new Sprite { name = t.name }).ToArray();

        // Starts the tile game when it is enabled (after the game's objects have subscribed).
        Scenes.Make("NewBehaviourScript", null, typeof(NewBehaviourScript));

        // LoadData hands its table to the bonus game listening: here the Rich Spirit game (which hides itself until
        // started), whose table MiniGame1 is.
        GameObject feed = Scenes.Make("LoadData", null, typeof(LoadData));
        feed.GetComponent<LoadData>().txt = Resources.Load<TextAsset>("MiniGame1");
        Scenes.Make("MiniGameRichSprite", feed.transform, typeof(MiniGameRichSprite));

        // The Spine test: key E plays the entry skeleton, whose end shows the idle one; key I plays the idle once an
        // entry has played.
        var spine = Scenes.Make("MySpineCtrl", null, typeof(MySpineCtrl));
        var spineCtrl = Scenes.Make("SpineAnimatorCtrlVer3", spine.transform, typeof(SpineAnimatorCtrlVer3)).GetComponent<SpineAnimatorCtrlVer3>();
        spineCtrl.EntryAnimCtrl = Scenes.Make("EntrySkeleton", spineCtrl.transform, typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
        spineCtrl.IdleAnimCtrl = Scenes.Make("IdleSkeleton", spineCtrl.transform, typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
        spineCtrl.IdleAnimCtrl.gameObject.SetActive(false);

        // The small test scripts.
        Scenes.Make("Cube1", null, typeof(Test1));
        Scenes.Make("Cube2", null, typeof(Test1));
        Scenes.Make("Test2", null, typeof(Test2));
        var shuffle = Scenes.Make("ShuffleTest", null, typeof(ShuffleTest)).GetComponent<ShuffleTest>();
        shuffle.columnNumber = 1;
        shuffle.rowCount = 3;
        shuffle.nGroupSymbols = 5;
        shuffle.isGroupWild = true;
        Scenes.Make("ArrayTesting", null, typeof(ArrayTesting)).GetComponent<ArrayTesting>().arrayX = new[] { 3, 1, 4, 1, 5 };
        Scenes.Make("UnitySpriteTesting", null, typeof(UnitySpriteTesting));
        GameObject quad = Scenes.Make("Quad", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(RotationMatrix));
        quad.GetComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
        quad.GetComponent<RotationMatrix>().eulerAngles = new Vector3(0f, 0f, 90f);
        Scenes.Make("DownloadingTesting", null, typeof(DownloadingTesting));
    }

    /// <summary>Five hidden frames, one for each lion picture.</summary>
    static GameObject[] Frames(Transform parent)
    {
        return Enumerable.Range(1, 5).Select(i =>
        {
            GameObject frame = Scenes.Make("Frame" + i, parent);
            frame.SetActive(false);
            return frame;
        }).ToArray();
    }

    /// <summary>Tiles side by side: sprites with a 2D collider, as the levels' raycasts expect.</summary>
    static Transform[] Tiles(Transform parent, params string[] names)
    {
        return names.Select((n, i) =>
        {
            GameObject tile = Scenes.Make(n, parent, typeof(SpriteRenderer), typeof(BoxCollider2D));
            tile.transform.localPosition = new Vector3(i * 1.5f - 3f, parent.name == "Level1" ? 2f : -2f, 0f);
            return tile.transform;
        }).ToArray();
    }
}
