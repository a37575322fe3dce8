// The project's own test downloader (DownloadingTesting): fetches one URL with WWW and saves what came back in the
// streaming-assets folder under the URL's file name, where DownloadingTesting's own Download writes it.
using System.Collections;
using System.IO;
using UnityEngine;

public class FinalDownloadingClient
{
    private readonly string url;

    public FinalDownloadingClient(string url)
    {
        this.url = url;
    }

    /// <summary>A coroutine: downloads the URL, logging the progress, and writes the file.</summary>
    public IEnumerator Download()
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            Debug.Log("progress : " + www.progress);
            yield return null;
        }
        if (www.error != null)
        {
            Debug.Log("Download failed : " + www.error);
        }
        else
        {
            File.WriteAllBytes(Application.streamingAssetsPath + "/" + Path.GetFileName(new System.Uri(url).AbsolutePath), www.bytes);
        }
        www.Dispose();
    }
}
