using UnityEngine;
using System.Collections;
using Network.Data;

/// <summary>
/// This class loads the machines online and downloads them when needed.
/// </summary>
public class OnlineMachineLoader:IMachineLoader 
{
	#region IMachineLoader implementation

	/// <summary>
	/// Finds or creates this machine's downloader. If the machine is not yet on disk and a download
	/// starts, it stops there; otherwise it loads the local files.
	/// </summary>
	public IEnumerator LoadMachine (MachineType iMachineType)
	{
		bool downloaded=MachineDownLoader.IsMachineDownloaded((int)iMachineType);
		int machineIndex=(int)iMachineType;
		int downloaderIndex=-1;
		bool containsDownloader=false;

		for(int i=0;i<GameController.downloaders.Count;i++)
		{
			if(GameController.downloaders[i].machineNumber==machineIndex)
			{
				downloaderIndex=i;
				containsDownloader=true;
				break;
			}
		}

		if(!containsDownloader)
		{
			// The short wait after creating a downloader gives it time before it is used. Its index is found
			// after the wait, as another tap may remove a downloader meanwhile; if this one is gone, a second tap
			// on the tile has already used it.
			MachineDownLoader downloader=new MachineDownLoader(machineIndex);
			GameController.downloaders.Add (downloader);
			yield return new WaitForSeconds(0.2f);
			downloaderIndex=GameController.downloaders.IndexOf(downloader,0);
			if(downloaderIndex==-1)
				yield break;
		}

		if (downloaded==false) 
		{
			// A false return falls through and loads the machine as if it were already downloaded.
			if(GameController.downloaders[downloaderIndex].DownloadMachine())
			{
				EventManager.Downloading((int)iMachineType,true);
				yield break;
			}
		}

		EventManager.ShowLoadingScreen(iMachineType);
		Audiomanager.Audio.StopMusic(Music.LobbyMusic);
		GameController.isShowingLoadingScreen=true;
		LoadDownloadedMachine(iMachineType);
		
		yield return null;
	}

	#endregion

	/// <summary>
	/// Loads the machine fetched from online to the game.
	/// </summary>
	/// <param name="machine">Machine type.</param>
	private void LoadDownloadedMachine(MachineType machine)
	{
		int i=-1;
		
		for(int j=0;j<GameController.downloaders.Count;j++)
		{
			if(GameController.downloaders[j].machineNumber==(int)machine)
			{
				i=j;
				break;
			}
		}

		if(GameController.downloaders[i].ExtractMachine())
		{
			bool emptyMiniGame=false;
			//Loads the Bundle of Machine.
			string kBundlePath=GameController.downloaders[i].GetBundlePath()+".unity3d";
			
			//Loads the Main Math of Machine.
			string kMainMathPath=GameController.downloaders[i].GetMainMathPath()+".unity3d";
			
			//Loads the Mini Game Math of Machine.
			string kMiniGameMathPath=GameController.downloaders[i].GetMiniGameMathPath();
			// An empty mini game math path sets emptyMiniGame to true, and only a
			// non-empty path gets the .txt suffix.
			if (string.IsNullOrEmpty(kMiniGameMathPath)) {
				emptyMiniGame=true;
			}else {
				kMiniGameMathPath+=".txt";
			}
			// The downloader is removed after its paths are read, so the next load of this machine
			// creates a new one. Sorting first does not affect the search, which matches by
			// machine number.
			GameController.downloaders.Sort();
			int k;
			for(k=0;k<GameController.downloaders.Count;k++)
			{
				if(GameController.downloaders[k].machineNumber==(int)machine)
				{
					GameController.downloaders.RemoveAt(k);
					break;
				}
			}
			
			BundleManager kBundleManager= new BundleManager();
			CoroutineStarter.Instance.StartCoroutine(kBundleManager.LoadBundleFromFileAsync(kBundlePath,kMainMathPath,kMiniGameMathPath,emptyMiniGame));
		}
	}
}
