/*
 * Shows the mini and major jackpot amounts in two labels, replacing them with strings pushed by
 * the server and falling back to a status text when offline or before data arrives. Awake
 * subscribes to the jackpot and connection-break events and sets the first text, and OnDestroy
 * removes the same handlers. The click handlers open a jackpot panel only when no spin or queued
 * command is running, while a button named arrow closes it.
 */
using UnityEngine;

public class InGameJackpot : MonoBehaviour {

    public UILabel MajorJackpotLabel;
    public UILabel MiniJackpotLabel;

    public GameObject miniJackpot;
    public GameObject majorJackpot;

    public static InGameJackpot instance;


    void Awake()
    {
        Game.SlotGame.Server.ServerEvents.MINOR_JACKPOT_UPDATE += ServerEvents_MINOR_JACKPOT_UPDATE;
        Game.SlotGame.Server.ServerEvents.MAJOR_JACKPOT_UPDATE += ServerEvents_MAJOR_JACKPOT_UPDATE;
        Game.SlotGame.Server.ServerEvents.CONNECTION_BREAK += ServerEvents_CONNECTION_BREAK;
        AdjustJackpotView();
        instance = this;


    }

    /// <summary>
    /// A dropped connection runs the status choice again, so the labels show status text instead of
    /// old amounts.
    /// </summary>
    void ServerEvents_CONNECTION_BREAK() => AdjustJackpotView();

    /// <summary>
    /// Checks run in order: no internet, then a live login (" 0" until the amounts arrive), then
    /// updateRequired chooses between the two remaining texts.
    /// </summary>
    void AdjustJackpotView()
    {
        string status = string.Empty;
        if(!Game.SlotGame.Server.API.IsInternetAvailable(false))
        {
            status = "No Internet"; 
        }
        else if(Game.SlotGame.Server.API.state == OnlineState.LOGGED_IN)
        {
            status = " 0";
        }
        else if(!AndroidUtility.updateRequired)
        {
            status = "Connection Issue";
        }
        else
        {
            status = "Offline mode";

        }
        MiniJackpotLabel.text = status;
        MajorJackpotLabel.text = status;
    }

    void ServerEvents_MAJOR_JACKPOT_UPDATE(string winAmount)
    {
        // Shows the server string as given, with no number formatting.
        MajorJackpotLabel.text = winAmount + "";
    }

    void ServerEvents_MINOR_JACKPOT_UPDATE(string winAmount)
    {
        MiniJackpotLabel.text = winAmount + "";
    }

    void OnDestroy()
    {
        Game.SlotGame.Server.ServerEvents.MINOR_JACKPOT_UPDATE -= ServerEvents_MINOR_JACKPOT_UPDATE;
        Game.SlotGame.Server.ServerEvents.MAJOR_JACKPOT_UPDATE -= ServerEvents_MAJOR_JACKPOT_UPDATE;

        Game.SlotGame.Server.ServerEvents.CONNECTION_BREAK -= ServerEvents_CONNECTION_BREAK;
        instance = null;
    }

    public void OnMiniJackpotClicked(GameObject button)
    {
        // The arrow closes the panel whatever the game state, skipping the idle check.
        if (button.name == "arrow")
        {
            miniJackpot.SetActive(false);
			return;
			
        }

		if(GameController.ControllerInstance.spinStates != SpinStatesTypes.Spinning && CommandQueue.queue.Count <= 0  && ! CommandQueue.isRunning)
		{
        	miniJackpot.SetActive(true);
		}
		
    }
	
	public void Hide()
	{
		// Closes both panels without checking the game state.
		miniJackpot.SetActive(false);
		majorJackpot.SetActive(false);
	}

	
    public void OnMajorJackpotClicked(GameObject button)
    {
        if (button.name == "arrow")
        {
            majorJackpot.SetActive(false);
			return;
			
        }
		
		if(GameController.ControllerInstance.spinStates != SpinStatesTypes.Spinning && CommandQueue.queue.Count <= 0 && ! CommandQueue.isRunning)
		{
        	majorJackpot.SetActive(true);
		}
    }
}
