using UnityEngine;
using System.IO;

/// <summary>
/// Device helper kept across scenes: the free storage for downloads, the server's "update
/// required" flag (which keeps the game offline), and closing every popup when the game falls
/// back to a guest session.
/// </summary>
public class AndroidUtility : MonoBehaviour
{
    public static AndroidUtility instance;

    /// <summary>
    /// Set when the server's login reply says this app version must be updated.
    /// </summary>
    public static bool updateRequired = false;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Free storage, in MB, on the drive that holds Application.persistentDataPath.
    /// </summary>
    public static double GetFileSize()
    {
        DriveInfo drive = new DriveInfo(Application.persistentDataPath);
        return drive.AvailableFreeSpace / (1024.0 * 1024.0);
    }

    /// <summary>
    /// Called after a forced switch to a guest session, with the loading overlay already shown:
    /// closes the message popups and every open dialog, drops the pending queued steps, and starts
    /// the game again from the first scene, whose load hides the overlay.
    /// </summary>
    public void CloseAllPopUps()
    {
        if (GeneralPopUp.instance != null)
        {
            GeneralPopUp.instance.SetActive(false);
        }
        if (GeneralPopUpSingle.instance != null)
        {
            GeneralPopUpSingle.instance.gameObject.SetActive(false);
        }
        foreach (CrossHandler dialog in FindObjectsOfType<CrossHandler>())
        {
            dialog.DelayForDeactive();
        }
        CommandQueue.queue.Clear();
        Application.LoadLevelAsync(0);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
