// The scenes the game loads, as the Unity editor would have laid them out: the objects the code finds by name,
// with the project's scripts that belong on them. Scene 0 is the lobby, scene 1 "GamePlay" (the machine).
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        PlayerLoop.AddScene("Lobby", Lobby);
        PlayerLoop.AddScene("GamePlay", GamePlay);
    }

    /// <summary>An object under a parent, with the given scripts.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] scripts)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in scripts) go.AddComponent(t);
        return go;
    }

    static void Lobby()
    {
        // The objects kept across scenes are made once, on the first visit to the lobby.
        if (GameObject.Find("DontDestroyOnLoad(Clone)") == null) Kept();
        Transform tiles = Make("Machines", null).transform;
        foreach (MachineType machine in Enum.GetValues(typeof(MachineType)))
            if (machine > MachineType.None && machine < MachineType.Dummy2)
                Make("Machine" + (int)machine, tiles, typeof(LobbyMachines), typeof(BoxCollider)).GetComponent<LobbyMachines>().machineNumber = (int)machine;
    }

    static void Kept()
    {
        GameObject root = Make("DontDestroyOnLoad(Clone)", null);
        UnityEngine.Object.DontDestroyOnLoad(root);
        var audio = Make("Audiomanager", root.transform).AddComponent<Audiomanager>();
        audio._sfxitems = Enum.GetValues(typeof(SFX)).Cast<SFX>().Select(s => new SFXItem { _sfx = s, _audioClip = new AudioClip { name = s.ToString() } }).ToArray();
        audio._musicItems = Enum.GetValues(typeof(Music)).Cast<Music>().Select(m => new MusicItem { _music = m, _audioMusic = new AudioClip { name = m.ToString() } }).ToArray();
        Make("EconomyManager", root.transform, typeof(EconomyManager));
        Make("Logger", root.transform, typeof(Logger));
        Make("CoroutineStarter", root.transform, typeof(CoroutineStarter));
    }

    static void GamePlay()
    {
        var camera = Make("ReelCamera", null, typeof(Camera));
        camera.tag = "MainCamera";
        Make("ViewController", null, typeof(ViewControllerScript));
        Make("MiniGameController", null, typeof(MiniGameController));
        Make("TransparentBgView", null).SetActive(false);
    }
}
