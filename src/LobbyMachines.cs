/*
 * Lobby tile for one machine number. A click opens the machine only when EconomyManager reports it
 * unlocked, and a press held at least a second deletes its downloaded files. OnLevelWasLoaded(1),
 * run on lobby load and on each download event, looks for a matching downloader that is
 * downloading, sets progressBarActivated and remembers its index. FixedUpdate clears the flag once
 * that downloader stops.
 */
using UnityEngine;
using Game.SlotGame.Server;

public class LobbyMachines : MonoBehaviour
{
    public int machineNumber;

    public bool progressBarActivated;

    /// <summary>
    /// Index into GameController.downloaders, read only while progressBarActivated is true.
    /// </summary>
    int downloaderIndex;

    float pressedAt;

    void OnClick()
    {
        if (EconomyManager.IsMachineUnLocked((MachineType)machineNumber)) GameController.SetMachine((MachineType)machineNumber);
    }

    /// <summary>A long press removes the machine's downloaded files.</summary>
    void OnPress(bool pressed)
    {
        // Pressed at 10.0 and released at 11.2 gives 1.2 and deletes; released at 10.5 gives 0.5
        // and does nothing.
        if (pressed) pressedAt = Time.time;
        else if (Time.time - pressedAt >= 1f) MachineDownLoader.DeleteMachine(machineNumber);
    }

    void OnEnable()
    {
        EventManager.DownloadingEvent += Downloading;
    }

    void OnDisable()
    {
        EventManager.DownloadingEvent -= Downloading;
    }

    /// <summary>A download that starts or stops shows or hides the bar as on entering the lobby.</summary>
    void Downloading(int machine, bool started)
    {
        // The arguments are ignored; passing 1 repeats the lobby scan whichever machine changed.
        OnLevelWasLoaded(1);
    }

    public void ShowDownloadingBar()
    {
        progressBarActivated = true;
    }

    public void HideDownloadingBar()
    {
        progressBarActivated = false;
    }
    
    public void LockMachine()
    {

    }

    public void UnlockMachine()
    {

    }

    public void DisableMachine()
    {

    }

    public void EnableMachine()
    {

    }

    public void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            // If no downloader matches, the flag is left unchanged; if several match, the last
            // downloading one sets the index.
            for (int i = 0; i < GameController.downloaders.Count; i++)
            {
                if (GameController.downloaders[i].machineNumber == machineNumber)
                {
                    if (GameController.downloaders[i].Downloading == true)
                    {
                        ShowDownloadingBar();
                        downloaderIndex = i;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls each physics step and hides the bar once its downloader stops.
    /// </summary>
    public void FixedUpdate()
    {
        if (progressBarActivated == true)
        {
            if (GameController.downloaders[downloaderIndex].Downloading == false)
            {
                
                HideDownloadingBar();
            }
        }
    }
}
