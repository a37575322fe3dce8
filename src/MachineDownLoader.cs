/*
 * Brings one slot machine's three parts up to the server's versions: a graphics bundle, a main
 * math bundle and a mini-game math text file. The constructor loads the machine's version file
 * into slotVersion and starts the server request in NetworkStatus. DownloadMachine reads that
 * answer, skips machine 1 while it still runs its bundled versions, and starts the DownloadFile
 * coroutine if IsUpdateAvailable says so. DownloadFile fetches the server list again, checks its
 * file names and hands each missing part to a FileDownLoader coroutine. Once the four flags on fld
 * are all set, AllProcessFinished clears wholeprocess and drops this object from
 * GameController.downloaders.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Game.SlotGame.Server;
using System.IO;

using SlotNetwork;
using ParsersClasses;


[Serializable]
public class MachineDownLoader: IComparable<MachineDownLoader>
{
	/// <summary>
	/// Built with this object; AllProcessFinished polls its four flags, and this class sets them
	/// itself for parts that need no download.
	/// </summary>
	public FileDownLoader fld;

	/// <summary>
	/// Parsed from this machine's version file; holds the installed name lists and the current name
	/// of each part.
	/// </summary>
	public ParsersClasses.SlotVersionFileParser slotVersion;
	/// <summary>
	/// Assigned in DownloadFile or isFirstMachineWithFirstVersion; it stays null when the network
	/// check returned no text.
	/// </summary>
	public ParsersClasses.ServerJsonFile serverJson;
	public int machineNumber;
	/// <summary>
	/// Set only when DownloadMachine starts a run; from then on Downloading reports wholeprocess
	/// instead.
	/// </summary>
	private bool downloading;
	private bool isExtract;
	public double fileSize;

	public NetworkStatus status;
	/// <summary>
	/// True while a download run is open; cleared by AllProcessFinished, by a failure event for
	/// this machine, or by a failed step in DownloadFile.
	/// </summary>
	private bool wholeprocess;
	private bool isProcessFinished;
	/// <summary>
	/// Directory prefixes joined with version names to build the read and write paths; Reset points
	/// them at the persistent path, and the machine-1 methods move them to the streaming path.
	/// </summary>
	private string assetmodelpath;
	private string maingamemodelpath;
	private string minigamemathmodelpath;


	public MachineDownLoader (int targetMachine)
	{

		// Sets the path prefixes first, since isFirstMachineWithFirstVersion later moves only some
		// of them.
		Reset ();
		machineNumber = targetMachine;
		fld = new FileDownLoader (this);

		// An empty version file is written when none exists, so the read below always finds a
		// file.
		if (!File.Exists (FilePath.versioncontrolpath + machineNumber.ToString () + ".json")) {
			
			FileOperation.WriteStringToFile (String.Empty, FilePath.versioncontrolpath + machineNumber.ToString () + ".json");
		}

		string jsonstring = SlotNetwork.FileOperation.ReadStringFromFile (FilePath.versioncontrolpath + machineNumber.ToString () + ".json");
		
		slotVersion = new SlotVersionFileParser (jsonstring);

		// The request starts now; getNetworkStatus is true only once it has finished without
		// error, so a DownloadMachine call made too early takes the offline branch.
		status = new NetworkStatus (new ParsersClasses.ServerJsonFile (machineNumber).getJSONURL ());
		EventManager.DownloadingEvent += EventManager_DownloadingEvent;
		ServerEvents.CONNECTION_BREAK+=ServerEvents_CONNECTION_BREAK;
	}

	/// <summary>
	/// Before any run this is false; during a run it first lets AllProcessFinished close a finished
	/// run, then reports whether the run is still open.
	/// </summary>
	public bool Downloading {
		get {
			if (this.downloading) {
				AllProcessFinished ();
				return this.wholeprocess;
			} else
				return downloading;
		}
	}


	/// <summary>
	/// Whether a machine's files are on disk and current is for DownloadMachine to tell: it compares
	/// the version file with the server's asset list, or offline reads the version file alone.
	/// </summary>
	public static bool IsMachineDownloaded (int machineNumber)
	{
		return false;
	}

	/// <summary>
	/// Deletes the current asset bundle, math bundle and mini text file named in the version file,
	/// then the version file; a blank version file is just deleted. Returns true whenever the
	/// version file existed.
	/// </summary>
	public static bool DeleteMachine (int machineNumber)
	{
		if (File.Exists (FilePath.versioncontrolpath + machineNumber.ToString () + ".json")) {
			
			string jsonstring = SlotNetwork.FileOperation.ReadStringFromFile (FilePath.versioncontrolpath + machineNumber.ToString () + ".json");

			if (jsonstring != null && jsonstring.Trim ().Length > 0) {
				ParsersClasses.SlotVersionFileParser slotVersion = new ParsersClasses.SlotVersionFileParser (jsonstring);

				if (File.Exists (FilePath.versioncontrolpath + slotVersion.getCurrentAssetVersion (machineNumber) + ".unity3d")) {
					File.Delete (FilePath.versioncontrolpath + slotVersion.getCurrentAssetVersion (machineNumber) + ".unity3d");

				}
			
				if (File.Exists (FilePath.versioncontrolpath + slotVersion.getCurrentGameMathModel (machineNumber) + ".unity3d")) {
					File.Delete (FilePath.versioncontrolpath + slotVersion.getCurrentGameMathModel (machineNumber) + ".unity3d");
				}
			
				if (File.Exists (FilePath.versioncontrolpath + slotVersion.getCurrentMiniMathModelVersion (machineNumber) + ".txt")) {
					File.Delete (FilePath.versioncontrolpath + slotVersion.getCurrentMiniMathModelVersion (machineNumber) + ".txt");
				}

				File.Delete (FilePath.versioncontrolpath + machineNumber.ToString () + ".json");
			
			} else {
				File.Delete (FilePath.versioncontrolpath + machineNumber.ToString () + ".json");
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Reacts only while some downloader is registered; it shows the warning and sends a failure
	/// for this machine, which clears wholeprocess through EventManager_DownloadingEvent.
	/// </summary>
	void ServerEvents_CONNECTION_BREAK ()
	{
		if (GameController.downloaders != null && GameController.downloaders.Count > 0) {
			Logger.UnityLog ("Download ServerEvents_CONNECTION_BREAK");
			GeneralPopUpSingle.ShowPopUp ("Warning", "Download Failed  \n \n Please check internet connection", "Ok");

			EventManager.Downloading (this.machineNumber, false);

		}
	}

	void EventManager_DownloadingEvent (int machine, bool success)
	{
		// Only a failure for this machine closes the run; successes and other machines are
		// ignored.
		if (!success && machine == this.machineNumber) {
			this.wholeprocess = false;
		}



	}


	/// <summary>
	/// True means a run is starting or still open, or the offline not-installed case was reported;
	/// false means there is nothing to download. Online, machine 1 on bundled versions gives false,
	/// an available update with no open run starts DownloadFile and gives true, and otherwise the
	/// result is wholeprocess.
	/// </summary>
	public bool DownloadMachine ()
	{

		ParsersClasses.SlotVersion slot_version = slotVersion.getSlotbyMachineNumber (machineNumber);
		// Closes a finished earlier run first, so its stale wholeprocess cannot block a new one.
		AllProcessFinished ();
		// This call also stores the server text that isFirstMachineWithFirstVersion reads next, so
		// the order matters.
		if (status.getNetworkStatus ()) {
			if (isFirstMachineWithFirstVersion ()) {
				return false;
			}
			// The wholeprocess check keeps a second DownloadFile from starting while one is still
			// open.
			if (IsUpdateAvailable (status.getServer ()) && !wholeprocess) {
				
				downloading = true;
				wholeprocess = true;
				CoroutineStarter.Instance.StartCoroutine (DownloadFile ());
				return true;
				
			} else {
				if (!wholeprocess)
					return false;
				else
					return true;
			}

		} else {
			if (isFirstMachineWithFirstVersion ()) {
				return false;
			}
			// Offline, a machine with at least one asset and one math version recorded counts as
			// installed; the mini-game list is not checked.
			if (slot_version != null && slot_version.assetversions.Count > 0 && slot_version.mathversions.Count > 0) {
								
				return false;
			
			} else {
				
				// Not on disk and no server: warned, and dropped so that a later tap makes a downloader that
				// checks the server again.
				GeneralPopUpSingle.ShowPopUp ("Warning", "Download Failed  \n \n Please check internet connection", "Ok");
				GameController.downloaders.Remove (this);
				return true;

			}
		}		


	}

	/// <summary>
	/// Only reports whether the version data has an entry for this machine.
	/// </summary>
	public bool ExtractMachine ()
	{
		ParsersClasses.SlotVersion slot_version = slotVersion.getSlotbyMachineNumber (machineNumber);
		if (slot_version == null)
			return false;

		return true;





	}

	/// <summary>
	/// All four flags must be set. Then the run is closed and this object leaves the downloaders
	/// list; the result is true while the run is still open.
	/// </summary>
	public bool AllProcessFinished ()
	{
		if (fld.isAssetProcessed && fld.isMiniGameProcessed && fld.isMathProcessed && fld.isFileWriteProcessed) {
			wholeprocess = false;
			Logger.UnityLog ("All Process Finished");
			GameController.downloaders.Remove (this);
			
		}
		return wholeprocess;
	}



	/// <summary>
	/// The names carry no extension. For machine 1 on its bundled version after
	/// switchStreamingPath, this gives the streaming path followed by Graphics1_v1. It needs an
	/// entry for this machine in the version data.
	/// </summary>
	public string GetBundlePath ()
	{
		return assetmodelpath + slotVersion.getSlotbyMachineNumber (machineNumber).currentassetversion;
	}

	public string GetMainMathPath ()
	{
		return maingamemodelpath + slotVersion.getSlotbyMachineNumber (machineNumber).currentmathmodelversion;
	}

	public string GetMiniGameMathPath ()
	{
		// With no current mini model, the result is empty rather than a bare prefix.
		if (String.IsNullOrEmpty (slotVersion.getSlotbyMachineNumber (machineNumber).CurrentMiniMathModel))
			return string.Empty;

		return minigamemathmodelpath + slotVersion.getSlotbyMachineNumber (machineNumber).CurrentMiniMathModel;
	}



	IEnumerator DownloadFile ()
	{
		isProcessFinished = false;
		isExtract = true;
		// Adds this machine to the version data before its entry is looked up.
		slotVersion.AddMachine (machineNumber);
	
		serverJson = new ParsersClasses.ServerJsonFile (machineNumber);
		ParsersClasses.SlotVersion currentmachine = slotVersion.getSlotbyMachineNumber (machineNumber);
		string url = serverJson.getJSONURL ();

		Dictionary<String, String> headers = new Dictionary<String, String> ();
		headers.Add ("User-Agent", "slots-android");

		WWW json_file = new WWW (url, null, headers);

		// Waits for the server's answer before parsing it.
		yield return (json_file);

		// A failed request shows the warning, sends the failure event and closes the run, so
		// DownloadMachine can start a new one later.
		if (json_file.error != null) {
			Logger.UnityLog ("Error 4 : " + json_file.error);

			GeneralPopUpSingle.ShowPopUp ("Warning", "Download Failed  \n \n Please check internet connection", "Ok");
			EventManager.Downloading (this.machineNumber, false);
			this.wholeprocess = false;
			yield break;

		}
		Logger.UnityLog ("Data : " + json_file.text);
		serverJson.ServerJSONParse (json_file.text);

		// Only parts with a nonzero version are checked. Each file name is later appended to a
		// directory prefix, so a name with a directory part, such as a/b, aborts the whole run.
		if ((serverJson.assetversion.version != 0 && !IsPlainFileName (serverJson.assetversion.filename)) ||
		    (serverJson.mathversion.version != 0 && !IsPlainFileName (serverJson.mathversion.filename)) ||
		    (serverJson.miniversion.version != 0 && !IsPlainFileName (serverJson.miniversion.filename))) {
			Logger.UnityLog ("Error 6 : Invalid file name");

			GeneralPopUpSingle.ShowPopUp ("Warning", "Download Failed  \n \n Please check internet connection", "Ok");
			EventManager.Downloading (this.machineNumber, false);
			this.wholeprocess = false;
			yield break;
		}
			
		// Makes current the server names already installed. If all three are, it writes the
		// version file and marks every step done, so nothing below downloads.
		InitiallyWriteCurrrentVersion (currentmachine);
		
		// Only a nonzero version that is not yet installed is downloaded. A false from
		// AssetDownLoad means there is too little space, and the run stops before math or mini
		// start.
		if (serverJson.assetversion.version != 0 && !SlotUtils.isMatch (currentmachine.assetversions, serverJson.assetversion.filename)) {
			if (!AssetDownLoad ()) {

				Logger.UnityLog ("Error 5 :  Not enough space");
				GeneralPopUpSingle.ShowPopUp ("Warning", "Download Failed \n\n Not enough space", "Ok");
				EventManager.Downloading (this.machineNumber, false);
				this.wholeprocess = false;
				yield break;
			}
		}
		// The flag is set here only when the asset needs no download; otherwise this method leaves
		// it unset.
		if ((serverJson.assetversion.version != 0 && SlotUtils.isMatch (currentmachine.assetversions, serverJson.assetversion.filename)) || serverJson.assetversion.version == 0) {

			fld.isAssetProcessed = true;
		}

		if (serverJson.mathversion.version != 0 && !SlotUtils.isMatch (currentmachine.mathversions, serverJson.mathversion.filename)) {

			MathVersionDownLoad ();
		}
		// The same split as for the asset: set here only when the math needs no download.
		if ((serverJson.mathversion.version != 0 && SlotUtils.isMatch (currentmachine.mathversions, serverJson.mathversion.filename)) || serverJson.mathversion.version == 0) {

			fld.isMathProcessed = true;
		}
		
		if (serverJson.miniversion.version != 0 && !SlotUtils.isMatch (currentmachine.minigameversions, serverJson.miniversion.filename)) {
			MiniDownLoad ();
		}
		
		if (serverJson.miniversion.version != 0 && SlotUtils.isMatch (currentmachine.minigameversions, serverJson.miniversion.filename)) {
			fld.isMiniGameProcessed = true;
		}

		// A zero mini version means the machine has no mini game to fetch.
		if (serverJson.miniversion.version == 0) {
			
			fld.isMiniGameProcessed = true;
		}

		
		// If every part was already present, the run ends here. If any download started, it ends
		// later, when Downloading or DownloadMachine calls AllProcessFinished.
		if (fld.isAssetProcessed && fld.isMathProcessed && fld.isMiniGameProcessed) {
			
			fld.isFileWriteProcessed = true;
			AllProcessFinished ();
		}
		// Runs the same update again, now that the downloads are started.
		InitiallyWriteCurrrentVersion (currentmachine);

	}

	/// <summary>
	/// A null name passes. Graphics1_v1 passes, while ../x fails because GetFileName returns only
	/// x.
	/// </summary>
	private static bool IsPlainFileName (string name)
	{
		return name == null || String.Equals (Path.GetFileName (name), name);
	}

	/// <summary>
	/// True when there is no entry or no server data, when the server's asset name is not
	/// installed, or when any current name differs from the server's. For example, current math
	/// m1_v1 with server m1_v2 gives true. The mini name is compared only when the server's mini
	/// version is nonzero.
	/// </summary>
	public bool IsUpdateAvailable (ParsersClasses.ServerJsonFile serverjson)
	{
		ParsersClasses.SlotVersion currentmachine = slotVersion.getSlotbyMachineNumber (machineNumber);
		if (currentmachine != null && serverjson != null) {
		

			if (!SlotUtils.isMatch (currentmachine.assetversions, serverjson.assetversion.filename)) {
				
				return true;
			}

			if (serverjson.miniversion.version != 0) {
				if (!String.Equals (currentmachine.currentassetversion, serverjson.assetversion.filename) || 
				    !String.Equals (currentmachine.CurrentMiniMathModel, serverjson.miniversion.filename) ||
				    !String.Equals (currentmachine.currentmathmodelversion, serverjson.mathversion.filename)) {
					return true;
				}
			} else {
				if (!String.Equals (currentmachine.currentassetversion, serverjson.assetversion.filename) || 
				    !String.Equals (currentmachine.currentmathmodelversion, serverjson.mathversion.filename)) {
					return true;
				}				
			}
			
			
		} else {
			return true;
		}
		return false;
	}
	
	public bool isFirstMachineWithFirstVersion ()
	{
		// Besides the answer, this sets serverJson and may move path prefixes. It depends on
		// getNetworkStatus having stored the server text first.
		if (machineNumber == 1) { //only for first machine and assume first machine always has fixed name
			ParsersClasses.SlotVersion currentmachine = slotVersion.getSlotbyMachineNumber (machineNumber);
			serverJson = status.getServer ();
			if (status.SERVERJSONTEXT != null)
				serverJson.ServerJSONParse (status.SERVERJSONTEXT);
			// Moves to the streaming path each prefix whose server name equals the bundled name.
			FirstMachineVersionURLOperation ();
			// With no entry, the bundled names are recorded as installed and current, the version
			// file is written, every step is marked done and all paths go to the streaming path,
			// so nothing is downloaded.
			if (currentmachine == null) {
				
				currentmachine = new SlotVersion (1);
				
				currentmachine.assetversions = new List<string> ();
				
				currentmachine.assetversions.Add ("Graphics1_v1");
				
				currentmachine.mathversions = new List<string> ();
				currentmachine.mathversions.Add ("m1_v1");
				currentmachine.minigameversions = new List<string> ();
				currentmachine.minigameversions.Add ("Mini1_v1");
				
				
				currentmachine.currentassetversion = "Graphics1_v1";
				currentmachine.currentmathmodelversion = "m1_v1";
				currentmachine.CurrentMiniMathModel = "Mini1_v1";
				
				slotVersion.slotversions.Add (currentmachine);
				
				slotVersion.WriteJsonString (slotVersion.slotversions, machineNumber);
				
				fld.isAssetProcessed = fld.isMathProcessed = fld.isMiniGameProcessed = fld.isFileWriteProcessed = true;
				switchStreamingPath ();
				return true;
				
			} else {
				
				if (serverJson != null) {
					// With server data, the result is true only when the server still lists
					// exactly the bundled three names.
					if (serverJson.assetversion.filename == "Graphics1_v1" &&
					    serverJson.mathversion.filename == "m1_v1" &&
					    serverJson.miniversion.filename == "Mini1_v1") {
						InitiallyWriteCurrrentVersion (currentmachine);
						return true;
					}
				} else {
					// Without server text, the result is true when the current names are still the
					// bundled three.
					if (currentmachine.currentassetversion == "Graphics1_v1" &&
					    currentmachine.currentmathmodelversion == "m1_v1" &&
					    currentmachine.CurrentMiniMathModel == "Mini1_v1" &&
					    serverJson == null) {
						switchStreamingPath ();
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A part becomes current once its server version is installed; until then it keeps its current
	/// name.
	/// </summary>
	void InitiallyWriteCurrrentVersion (ParsersClasses.SlotVersion currentmachine)
	{
		// serverJson must be set before this call. This method writes the version file only when
		// all three names are installed; partial changes to current names stay in memory until a
		// later write.
		if (SlotUtils.isMatch (currentmachine.assetversions, serverJson.assetversion.filename))
			currentmachine.currentassetversion = serverJson.assetversion.filename;
		if (SlotUtils.isMatch (currentmachine.mathversions, serverJson.mathversion.filename))
			currentmachine.currentmathmodelversion = serverJson.mathversion.filename;
		if (SlotUtils.isMatch (currentmachine.minigameversions, serverJson.miniversion.filename))
			currentmachine.CurrentMiniMathModel = serverJson.miniversion.filename;

		if (SlotUtils.isMatch (currentmachine.assetversions, serverJson.assetversion.filename) &&
		    SlotUtils.isMatch (currentmachine.mathversions, serverJson.mathversion.filename) &&
		    SlotUtils.isMatch (currentmachine.minigameversions, serverJson.miniversion.filename)) {
			slotVersion.WriteJsonString (slotVersion.slotversions, machineNumber);
			fld.isAssetProcessed = fld.isMathProcessed = fld.isMiniGameProcessed = fld.isFileWriteProcessed = true;
		}
	}

	void MathVersionDownLoad ()
	{

		// The math bundle is saved under the main math prefix as its server name plus .unity3d.
		CoroutineStarter.Instance.StartCoroutine (fld.MathLoadURL (slotVersion, SLOTVERSIONMODE.MATHMODE, machineNumber, serverJson.mathversion.filename, serverJson.mathversion.downloadurl, maingamemodelpath + serverJson.mathversion.filename + ".unity3d"));
	}

	bool AssetDownLoad ()
	{
		// Divides by 1024² and rounds to two places, so 52,428,800 becomes 50.00. Three times the
		// result must fit in AndroidUtility.GetFileSize(), the free space in MB.
		fileSize = Math.Round (serverJson.assetversion.filesize / (1024.0 * 1024.0), 2);
		bool enoughSpace = true;
		// A 50.00 MB bundle needs at least 150 MB free; otherwise no download starts.
		enoughSpace = fileSize * 3 <= AndroidUtility.GetFileSize ();
				
				
		if (enoughSpace) {
			
			CoroutineStarter.Instance.StartCoroutine (fld.AssetLoadURL (slotVersion, SLOTVERSIONMODE.ASSETMODE, machineNumber, serverJson.assetversion.filename, serverJson.assetversion.downloadurl, assetmodelpath + serverJson.assetversion.filename + ".unity3d"));
			
		}
		NGUIDebug.Log ("Download flag : " + enoughSpace);
		return enoughSpace;
	}


	void MiniDownLoad ()
	{

		// The mini model is saved as a .txt file, unlike the two bundles.
		CoroutineStarter.Instance.StartCoroutine (fld.MiniLoadURL (slotVersion, SLOTVERSIONMODE.MINIGAMEMODE, machineNumber, serverJson.miniversion.filename, serverJson.miniversion.downloadurl, minigamemathmodelpath + serverJson.miniversion.filename + ".txt"));
	}

	public int CompareTo (MachineDownLoader other)
	{
		// Orders downloaders by machine number; a null other throws.
		return this.machineNumber.CompareTo (other.machineNumber);
	}

	public void Reset ()
	{
	
		// Called first in the constructor; every part starts under the persistent path.
		assetmodelpath = SlotNetwork.FilePath.persistentpath;
		maingamemodelpath = SlotNetwork.FilePath.persistentpath;
		minigamemathmodelpath = SlotNetwork.FilePath.persistentpath;
	}

	public void switchStreamingPath ()
	{
		// Moves all three parts to the bundled location, used when machine 1 runs its first
		// versions.
		assetmodelpath = SlotNetwork.FilePath.first_machine_android_streaming_path;
		maingamemodelpath = SlotNetwork.FilePath.first_machine_android_streaming_path;
		minigamemathmodelpath = SlotNetwork.FilePath.first_machine_android_streaming_path;
	}


	public void FirstMachineVersionURLOperation ()
	{
		// Moves each part on its own, and does nothing when there is no server data.
		if (serverJson != null) {
			if (serverJson.assetversion.filename == "Graphics1_v1") {
				assetmodelpath = SlotNetwork.FilePath.first_machine_android_streaming_path;
			}
	
			if (serverJson.mathversion.filename == "m1_v1") {
				maingamemodelpath = SlotNetwork.FilePath.first_machine_android_streaming_path;
			}
	
			if (serverJson.miniversion.filename == "Mini1_v1") {
				minigamemathmodelpath = SlotNetwork.FilePath.first_machine_android_streaming_path;
			}
		}
	}
	

}
