/*
 * Loads a slot machine's graphics asset bundle and its math bundle from local files, then feeds
 * their contents to GameController. LoadBundleFromFileAsync turns the paths into file URLs, reads
 * the graphics bundle bytes and waits on LoadBundleFromMemory. That coroutine opens the bundle
 * and, through CheckBundle and GetBundleInfo, parses its JSON info asset into ReelName,
 * MiniGameSceneName and DialogueBoxes. Only then does LoadMachine run, reading those fields and
 * the still-open assetBundle. It hands over the math model, reel, mini-game and UI in that order,
 * then unloads the graphics bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Helpers;
using Network.Data;
using UnityEngine;

public class BundleManager
{
    private string bundleinfofilename = "BundleInfo";
    public string MiniGameSceneName;
    private string ReelName;

    /// <summary>
    /// Asset names of dialogue prefabs, filled by ReadFile and loaded from assetBundle in
    /// LoadMachine.
    /// </summary>
    private BetterList<string> DialogueBoxes = new BetterList<string>();

    private string bundlePath;
    public bool is_Finished;

    /// <summary>
    /// Graphics bundle opened by LoadBundleFromMemory; it must stay loaded until LoadMachine has
    /// pulled the reel, mini-game and dialogue assets from it.
    /// </summary>
    public AssetBundle assetBundle = null;
    private string jsonstring;

    public float progress = 0;

    private string filePrefix = "file://";
    
    public BetterList<UnityEngine.Object> dialoguesgameobjects = new BetterList<UnityEngine.Object>();
    public BundleManager()
    {

    }

    public IEnumerator LoadBundleFromFileAsync(
        string graphicsName, string mathModelPath, string miniGameMathsPath, bool emptyMiniGame
    )
    {

        if (!graphicsName.Contains(filePrefix))
        {
            graphicsName = filePrefix + graphicsName;
        }

        if (!mathModelPath.Contains(filePrefix))
        {
            mathModelPath = filePrefix + mathModelPath;
        }

        // With emptyMiniGame set, the mini-game path is neither checked nor changed, so it may be
        // null.
        if (!emptyMiniGame && !miniGameMathsPath.Contains(filePrefix))
        {
            miniGameMathsPath = filePrefix + miniGameMathsPath;
        }

        yield return new WaitForSeconds(0.1f);

        WWW graphicBundle = new WWW(graphicsName);

        yield return graphicBundle;

        // Waiting on this nested coroutine means the info fields are parsed before LoadMachine
        // reads them; the WWW is disposed only after its bytes were handed over.
        yield return CoroutineStarter.Instance.StartCoroutine(
            LoadBundleFromMemory(graphicBundle.bytes));
        graphicBundle.Dispose();

        yield return CoroutineStarter.Instance.StartCoroutine(
            LoadMachine(mathModelPath, miniGameMathsPath, emptyMiniGame)
        );

    }

    public IEnumerator LoadBundleFromMemory(byte[] buffer)
    {
        progress = 0f;
        AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromMemoryAsync(buffer);

        while (!bundleRequest.isDone)
        {
            // Request progress from 0 to 1 is scaled and rounded up, so 0.421 becomes 43.
            progress = Mathf.CeilToInt(bundleRequest.progress * 100);
            yield return new WaitForSeconds(0.1f);
        }
        yield return bundleRequest;
        if (bundleRequest.isDone)
        {
            assetBundle = bundleRequest.assetBundle;
            yield return CoroutineStarter.Instance.StartCoroutine(CheckBundle());
        }
    }
    private IEnumerator CheckBundle()
    {
        if (assetBundle == null) yield break;
        progress = 100f;
        GetBundleInfo();
        yield break;
    }

    public void GetBundleInfo()
    {
        // Expects the bundle to contain a TextAsset under bundleinfofilename; is_Finished is set
        // only after ReadFile has filled the fields.
        this.jsonstring = (assetBundle.LoadAsset(bundleinfofilename) as TextAsset).text;
        ReadFile(jsonstring);
        is_Finished = true;
    }

    public void ReadFile(string jsonText)
    {
        // The JSON must hold string fields Reel and MiniGame and an array DialogueBoxes of asset
        // names.
        JSONObject file = new JSONObject(jsonText, -2);
        this.ReelName = file.GetField("Reel").str;
        this.MiniGameSceneName = file.GetField("MiniGame").str;

        Debug.Log("MiniGameSceneName : " + MiniGameSceneName);

        DialogueBoxes.Clear();
        JSONObject dialogueBoxNames = file.GetField("DialogueBoxes");
        for (int i = 0; i < dialogueBoxNames.Count; i++)
        {
            DialogueBoxes.NewAdd(dialogueBoxNames[i].str);
        }
    }
    public IEnumerator LoadMachine(string mainMathPath, string miniMathPath, bool emptyMiniGame)
    {
        WWW www = new WWW(mainMathPath);
        yield return www;

        AssetBundleCreateRequest bundleRequest
            = AssetBundle.LoadFromMemoryAsync(www.bytes);

        yield return bundleRequest;
        www.Dispose();

        AssetBundle bundle = bundleRequest.assetBundle;

        MathModelServerData mathData = bundle.mainAsset as MathModelServerData;

        // Unloading with false frees the math bundle but keeps mathData, already loaded from it,
        // usable.
        bundle.Unload(false);

        GameController.ControllerInstance.SetMathModelNetwork(mathData);

        ReelData reelData = new ReelData();
        reelData.reel = assetBundle.LoadAsset(ReelName) as GameObject;

        yield return CoroutineStarter.Instance.StartCoroutine(
            GameController.SetSlotMachineView(reelData));

        MiniGameServerData bonusGameData = new MiniGameServerData();

        // Mini-game math text is fetched only when there is a mini-game; otherwise
        // miniGameMathText stays null while the scene name and prefab are still set.
        if (!emptyMiniGame)
        {

            WWW miniMath = new WWW(miniMathPath);
            yield return miniMath;
            bonusGameData.miniGameMathText = miniMath.text;
            miniMath.Dispose();

        }
        bonusGameData.miniGameSceneName = MiniGameSceneName;
        bonusGameData.bundleData = assetBundle.LoadAsset(MiniGameSceneName) as GameObject;

        yield return CoroutineStarter.Instance.StartCoroutine(
            GameController.SetMiniGame(bonusGameData));

        InGameUIServerData inGameUI = new InGameUIServerData();

        UnityEngine.Object[] sharedUIObjects = Resources.LoadAll("Machines/Common/NGUI");
        inGameUI.EffectObjectsArray = Resources.LoadAll("Machines/Common/UI");

        dialoguesgameobjects.Clear();
        for (int i = 0; i < DialogueBoxes.Count; i++)
        {
            dialoguesgameobjects.Add(assetBundle.LoadAsset(DialogueBoxes[i]));
        }

        // Dialogue objects come first, then the shared NGUI objects: with 3 dialogues and 5 shared
        // objects, indices 0–2 hold dialogues and 3–7 the shared set.
        inGameUI.UIObjectsArray = new UnityEngine.Object[sharedUIObjects.Length + dialoguesgameobjects.Count];

        int idx = 0;
        for (int i = 0; i < DialogueBoxes.Count; i++)
        {
            inGameUI.UIObjectsArray[idx] = dialoguesgameobjects[i];
            idx++;
        }

        for (int i = 0; i < sharedUIObjects.Length; i++)
        {
            inGameUI.UIObjectsArray[idx] = sharedUIObjects[i];
            idx++;
        }

        yield return CoroutineStarter.Instance.StartCoroutine(
            GameController.SetInGameUI(inGameUI));
        
        // Releases the graphics bundle while keeping assets already loaded from it, so any further
        // LoadAsset on assetBundle needs a freshly loaded bundle.
        Unload(false);
    }

    public void Unload(bool value)
    {
        assetBundle.Unload(value);
    }

    private void CheckFileExists(string path)
    {
        if (!File.Exists(path))
        {
            throw new Exception("Cannot find file at the path: " + path);
        }
        bundlePath = path;
    }
}
