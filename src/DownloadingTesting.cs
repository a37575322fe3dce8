/*
 * MonoBehaviour that on Start runs a FinalDownloadingClient download of a fixed bundle link as a
 * coroutine; Update is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class DownloadingTesting : MonoBehaviour {
	
	private string versionPath = "https://api.slots.example/api/v1/games/9/asset_versions.json";
	private string token = "?token=YOUR_API_TOKEN";

	private string demo = "https://api.slots.example/api/v1/assets/7.json?token=YOUR_API_TOKEN";

	private string downloadLink = "https://assets.slots.example/assets/games/ExportService.unity3d?token=YOUR_API_TOKEN";

	void Start () {
		// The client's Download enumerator runs as this component's coroutine, so it stops if this
		// object is destroyed or deactivated.
		StartCoroutine(new FinalDownloadingClient(downloadLink).Download());
	}

	IEnumerator Download () {
		
		WWW www = new WWW(downloadLink);

		while(!www.isDone) {
			Debug.Log("progress : "+www.progress);
			yield return null;
		}

		File.WriteAllBytes(Application.streamingAssetsPath + "/ExportService.unity3d", www.bytes);

	}

	void Update () {
		
	}



}
