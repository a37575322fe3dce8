// The scenes the game loads, as the Unity editor would have laid them out: the objects the code finds by name,
// with the project's scripts that belong on them. Scene 0 is the first scene ("Start"), 1 the lobby, 2 "GamePlay" (the
// machine), 3 the developers' tools.
using System;
using System.Linq;
using Game.SlotGame.Server;
using UnityEngine;

public static partial class Scenes
{
    // Each area of the game adds its own objects in its own file (Scenes.<Area>.cs), called once the scene's own
    // objects exist: scene is "Kept" (ui = the kept UI camera, made once), "Lobby" (ui = the lobby's Machines root) or
    // "GamePlay" (ui = the machine's UI camera).
    static partial void AddServerObjects(string scene, Transform ui);
    static partial void AddShopObjects(string scene, Transform ui);

    static void AddAreas(string scene, Transform ui)
    {
        AddServerObjects(scene, ui);
        AddShopObjects(scene, ui);
    }

    public static void Register()
    {
        PlayerLoop.AddScene("Start", Start);
        PlayerLoop.AddScene("Lobby", Lobby);
        PlayerLoop.AddScene("GamePlay", GamePlay);
        PlayerLoop.AddScene("Tools", ToolsScene.Build);
    }

    /// <summary>An object under a parent, with the given scripts.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] scripts)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in scripts) go.AddComponent(t);
        return go;
    }

    /// <summary>A label under a parent.</summary>
    static UILabel Label(string name, Transform parent)
    {
        return Make(name, parent, typeof(UILabel)).GetComponent<UILabel>();
    }

    /// <summary>A button that calls a method of a script when tapped; with passSelf, the button is the method's argument.</summary>
    static GameObject Button(string name, Transform parent, MonoBehaviour target, string method, bool passSelf = false)
    {
        GameObject go = Make(name, parent, typeof(UIButton));
        var call = new EventDelegate(target, method);
        if (passSelf) call.parameters[0].obj = go;
        go.GetComponent<UIButton>().onClick.Add(call);
        return go;
    }

    /// <summary>The first scene: makes the objects kept across scenes (once) and goes on to the lobby.</summary>
    static void Start()
    {
        if (GameObject.Find("DontDestroyOnLoad(Clone)") == null) Kept();
        Application.LoadLevelAsync("Lobby");
    }

    static void Lobby()
    {
        Transform tiles = Make("Machines", null).transform;
        foreach (MachineType machine in Enum.GetValues(typeof(MachineType)))
            if (machine > MachineType.None && machine < MachineType.Dummy2)
            {
                GameObject tile = Make("Machine" + (int)machine, tiles, typeof(LobbyMachines), typeof(BoxCollider));
                tile.GetComponent<LobbyMachines>().machineNumber = (int)machine;
                Label("Title", tile.transform).text = machine.ToString();
            }
        AddAreas("Lobby", tiles);
    }

    /// <summary>
    /// The kept root: its first child is the UI root and that one's first child the kept UI camera, under which
    /// the loading screen, the busy overlay and the popups sit (deals are put there too).
    /// </summary>
    static void Kept()
    {
        GameObject root = Make("DontDestroyOnLoad(Clone)", null);
        UnityEngine.Object.DontDestroyOnLoad(root);
        Transform ui = Make("Camera", Make("UI Root", root.transform).transform, typeof(Camera)).transform;

        // LoadingScreen puts the machine's splash under its parent's first child's first child: its own Splash.
        var loading = Make("LoadingScreen", Make("LoadingScreenPanel", ui).transform, typeof(LoadingScreen)).GetComponent<LoadingScreen>();
        Make("Splash", loading.transform);
        loading.CameraPosition = Make("Tips", loading.transform).transform;

        Make("MachineLoading", ui, typeof(MachineLoading));

        var popUp = Make("GeneralPopUp", ui, typeof(GeneralPopUp)).GetComponent<GeneralPopUp>();
        popUp.title = Label("Title", popUp.transform);
        popUp.message = Label("Message", popUp.transform);
        popUp.okLbl = Label("Label", Button("OkButton", popUp.transform, popUp, "OnButtonClick", true).transform);
        popUp.cancelLbl = Label("Label", Button("CancelButton", popUp.transform, popUp, "OnButtonClick", true).transform);

        var single = Make("GeneralPopUpSingle", ui, typeof(GeneralPopUpSingle)).GetComponent<GeneralPopUpSingle>();
        single.title = Label("Title", single.transform);
        single.message = Label("Message", single.transform);
        single.okLbl = Label("Label", Button("OkButton", single.transform, single, "OnButtonClick", true).transform);

        var audio = Make("Audiomanager", root.transform).AddComponent<Audiomanager>();
        audio._sfxitems = Enum.GetValues(typeof(SFX)).Cast<SFX>().Select(s => new SFXItem { _sfx = s, _audioClip = new AudioClip { name = s.ToString() } }).ToArray();
        audio._musicItems = Enum.GetValues(typeof(Music)).Cast<Music>().Select(m => new MusicItem { _music = m, _audioMusic = new AudioClip { name = m.ToString() } }).ToArray();
        Make("EconomyManager", root.transform, typeof(EconomyManager));
        Make("Logger", root.transform, typeof(Logger));
        Make("CoroutineStarter", root.transform, typeof(CoroutineStarter));
        Make("EventProcessor", root.transform, typeof(EventProcessor));
        AddAreas("Kept", ui);
    }

    /// <summary>
    /// The machine's scene. The reel prefab goes in at the top; the reel strips are driven from the main camera
    /// (ReelCamera), which also routes taps on the reels. The interface goes under the UI camera, the effects
    /// under the effects camera (ViewController's scene values of its hidden fields).
    /// </summary>
    static void GamePlay()
    {
        var camera = Make("ReelCamera", null, typeof(Camera), typeof(ReelCollider), typeof(DisableMainGameCameras));
        camera.tag = "MainCamera";
        Camera uiCamera = Make("UICamera", null, typeof(Camera)).GetComponent<Camera>();
        // The NGUI layer's mask: AnimatedText finds the UI camera by it.
        uiCamera.cullingMask = 32;
        var view = Make("ViewController", null, typeof(ViewControllerScript)).GetComponent<ViewControllerScript>();
        view.UICameraObj = uiCamera.gameObject;
        view.EffectsCameraObj = Make("EffectsCamera", null, typeof(Camera)).gameObject;
        Make("MiniGameController", null, typeof(MiniGameController));
        // Active at first: the win celebrations find it by name as they load, then show and hide it.
        Make("TransparentBgView", null);

        var stars = Make("StarAwardManager", null, typeof(StarAwardManager)).GetComponent<StarAwardManager>();
        stars.starPath = Make("StarPath", stars.transform, typeof(StarPathAnimator)).GetComponent<StarPathAnimator>();
        stars.starPath.star = Make("Star", stars.starPath.transform);
        AddAreas("GamePlay", uiCamera.transform);
    }
}
