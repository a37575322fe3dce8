/*
 * Loads a machine from Resources without downloading. LoadMachine shows the loading screen, stops
 * the lobby music and starts LoadOfflineMachine. LoadOfflineMachine reads all prefabs, text assets
 * and math models from the machine's folder and hands the first math model to the controller. It
 * then passes the reel, the mini game and the UI objects to GameController in turn, waiting for
 * each to finish.
 */
using UnityEngine;
using System.Collections;
using Network.Data;
/// <summary>
/// This class loads the offline machines.
/// </summary>
public class OfflineMachineLoader:IMachineLoader {

	string path = "Machines/";

	#region IMachineLoader implementation

	public IEnumerator LoadMachine (MachineType iMachineType)
	{
		yield return new WaitForSeconds(0.1f);
		EventManager.ShowLoadingScreen(iMachineType);
		Audiomanager.Audio.StopMusic(Music.LobbyMusic);

		GameController.isShowingLoadingScreen=true;
		CoroutineStarter.Instance.StartCoroutine(LoadOfflineMachine(iMachineType));

		yield return null;
	}

	#endregion

	/// <summary>
	/// Loads the prefabs from Resources folders(Permanent/offline setup).
	/// </summary>
	/// <returns>The offline machine.</returns>
	/// <param name="machine">Machine type.</param>
	public IEnumerator LoadOfflineMachine(MachineType machine)
	{
		// The folder is named by the enum's numeric value, so a type with value 3 loads from
		// Machines/3.
		string machinePath = path + (int)machine;
		GameObject[] prefabs = Resources.LoadAll<GameObject>(machinePath);
		TextAsset[] miniGameText = Resources.LoadAll<TextAsset>(machinePath);
		MathModelServerData[] mathModel=Resources.LoadAll<MathModelServerData>(machinePath);

		GameObject reel = null;
		GameObject miniGame = null;
		System.Collections.Generic.List<GameObject>dialogueBoxes=new System.Collections.Generic.List<GameObject>();
		
		foreach (GameObject prefab in prefabs) {

			// Prefabs are sorted by name: names containing reel_ go to the reel, minigame_ to the
			// mini game, and any other name without "screen" to the dialogue boxes. If several
			// prefabs match reel_ or minigame_, the last one wins.
			if (prefab.name.ToLower().Contains("reel_")) {
					reel = prefab;
			} else if (prefab.name.ToLower().Contains("minigame_")) {
					miniGame = prefab;
			} else if (!prefab.name.ToLower().Contains("screen")) {
					dialogueBoxes.Add(prefab);
			}
		}

		// The folder must hold at least one math model, since indexing an empty array throws here.
		MathModelServerData mathData=mathModel[0];
		
		//Initializing The Math Model Class 
		GameController.ControllerInstance.SetMathModelNetwork(mathData);

		// *******Loading Reel*******
		ReelData reelData = new ReelData();
		reelData.reel = reel;
		yield return CoroutineStarter.Instance.StartCoroutine(GameController.SetSlotMachineView(reelData));

		// ***********Loading MiniGame*********
		MiniGameServerData bonusGameData = new MiniGameServerData ();
		// Only the first text asset is used. With none, the mini game math text is left unset.
		if(miniGameText.Length>0)
		{
			bonusGameData.miniGameMathText=miniGameText[0].text;
		}
		bonusGameData.miniGameSceneName=string.Empty;
		bonusGameData.bundleData=miniGame;
		yield return CoroutineStarter.Instance.StartCoroutine(GameController.SetMiniGame(bonusGameData));



		//***************UIDATA********************
		
		InGameUIServerData inGameUI=new InGameUIServerData();

		UnityEngine.Object[] sharedUIObjects=Resources.LoadAll("Machines/Common/NGUI");
		inGameUI.EffectObjectsArray=Resources.LoadAll("Machines/Common/UI");
		// Dialogue boxes fill UIObjectsArray first, followed by the shared NGUI objects. For
		// example, 4 boxes and 10 shared objects give 14 slots.
		inGameUI.UIObjectsArray=new Object[sharedUIObjects.Length+dialogueBoxes.Count];
		int idx=0;
		
		for(int i=0;i<dialogueBoxes.Count;i++)
		{
			inGameUI.UIObjectsArray[idx]=dialogueBoxes[i];
			idx=idx+1;
		}
		for(int i=0;i<sharedUIObjects.Length;i++)
		{
			inGameUI.UIObjectsArray[idx]=sharedUIObjects[i];
			idx=idx+1;
		}
		
		yield return CoroutineStarter.Instance.StartCoroutine(GameController.SetInGameUI(inGameUI));



	}
}
