// The project's own test downloader (DownloadingTesting): fetches one URL with WWW and keeps what came back.
using System.Collections;
using UnityEngine;

public class FinalDownloadingClient
{
    private readonly string url;

    /// <summary>The downloaded content once Download has finished; error is null on success.</summary>
    public byte[] bytes;
    public string text;
    public string error;

    public FinalDownloadingClient(string url)
    {
        this.url = url;
    }

    /// <summary>A coroutine: downloads the URL, logging the progress, and keeps the result.</summary>
    public IEnumerator Download()
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            Debug.Log("progress : " + www.progress);
            yield return null;
        }
        error = www.error;
        bytes = www.bytes;
        text = www.text;
        if (error != null)
        {
            Debug.Log("Download failed : " + error);
        }
        www.Dispose();
    }
}
