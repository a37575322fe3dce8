/*
 * Queues jackpot results pushed by the server and shows them one at a time. The static constructor
 * subscribes a static handler, so results collect in a shared queue, and display starts only in
 * scene index 1. ShowJackpotResult dequeues one result when nothing is showing: the player's own
 * win waits for a collect press that adds the prize to the coins and saves, while another player's
 * win closes itself after three seconds. Show clears isRunning and starts the next queued result,
 * which is how the queue drains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Server = Game.SlotGame.Server;

public class JackpotResultHandler : MonoBehaviour {

	private bool isRunning;

    public GameObject minorJackpot;
    public GameObject majorJackpot;

    Server.JackpotResultData data;

    static Queue<Server.JackpotResultData> jackpotResults = new Queue<Server.JackpotResultData>();
    static JackpotResultHandler()
    {
        Server.ServerEvents.MAJOR_JACKPOT_WINNER += ServerEvents_MAJOR_JACKPOT_WINNER;
        jackpotResults = new Queue<Server.JackpotResultData>();
    }
    public GameObject otherMiniJackpot;
    public GameObject otherMajorJackpot;
    public UITexture otherMiniJackpotTex;
    public UITexture otherMajorJackpotTex;
    public UILabel minorAmtLbl;
    public UILabel majorAmtLbl;
    public UILabel otherMinNameLbl;
    public UILabel otherMajNameLbl;
    public UILabel otherMajAmtLbl;
    public UILabel otherMinAmtLbl;

    public GameObject particles;

    private bool isClicked = false;

    private static JackpotResultHandler instance;

    void Awake()
    {
        instance = this;
    }

    static void ServerEvents_MAJOR_JACKPOT_WINNER(Server.JackpotResultData data)
    {
        // Null data is not queued, but the call can still start a coroutine for an item already
        // waiting.
        if (data != null)
        {
            jackpotResults.Enqueue(data);
        }
		if(Application.loadedLevel == 1 && jackpotResults.Count >= 1)
		{
            instance.StartCoroutine(instance.ShowJackpotResult());
		}
    }

    IEnumerator ShowJackpotResult()
    {
        // Waits one frame before checking isRunning.
        yield return null;
        // If a result is already showing, this does nothing and the item stays queued; Show starts
        // a new coroutine for it once the current one ends.
        if (!isRunning)
        {
			isRunning = true;
			data = jackpotResults.Dequeue();
			
            // Min and Major choose the minor or major panels; the player's own win fades in and
            // waits for OnJackpotCollect.
            if (data.JackpotType == "Min")
            {
                if (data.PlayerWon == true)
                {
					minorAmtLbl.text = data.Prize+"";
                    minorJackpot.SetActive(true);
                    isClicked = false;
                    minorJackpot.GetComponent<TweenAlpha>().PlayForward();
                    Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
                }
                else
                {
                    data.Tex = otherMiniJackpotTex;
					otherMinNameLbl.text = data.PlayerName;
					otherMiniJackpot.SetActive(true);
                    isClicked = false;
                    otherMinAmtLbl.text = data.Prize + "";
                    // Another player's win needs no input: ActivateNext hides the panel after 3
                    // seconds, and Show follows 1 second later.
                    Invoke("ActivateNext",3);
                }
            }
            else if (data.JackpotType == "Major")
            {
                if (data.PlayerWon == true)
                {
                    majorAmtLbl.text = data.Prize + "";
                    majorJackpot.SetActive(true);
                    isClicked = false;
                    majorJackpot.GetComponent<TweenAlpha>().PlayForward();
                    Audiomanager.Audio.PlaySfx(SFX.FreeSpinBonusWin);
                }
                else
                {
                    otherMajAmtLbl.text = data.Prize + "";
                    otherMajNameLbl.text = data.PlayerName;
                    data.Tex = otherMajorJackpotTex;
                    otherMajorJackpot.SetActive(true);
                    isClicked = false;

                    Invoke("ActivateNext", 3);
                }
            }
        }
    }
	

    public void OnMinJackpotCollect()
    {
        OnJackpotCollect();
    }

    public void OnJackpotCollect()
    {
        // isClicked stops a second press from adding the prize twice; it is cleared again when the
        // next result is shown.
        if (!isClicked)
        {
            isClicked = true;
            particles.SetActive(true);
            Invoke("DeactivePFX", 3);
            Audiomanager.Audio.PlaySfx(SFX.NewCollectBonus1);
			// The prize is added and saved before the coin event fires, and that event tweens the
			// top-bar total after 1.2 seconds in 50 steps.
			EconomyManager.totalCoins += data.Prize;
			EconomyManager.SaveDataToFile(true);
			EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 1.2f, 50);
        
            if (minorJackpot.activeSelf)
            {
                minorJackpot.GetComponent<TweenAlpha>().PlayReverse();
            }
            if (majorJackpot.activeSelf)
            {
                majorJackpot.GetComponent<TweenAlpha>().PlayReverse();
            }
            // Show runs after the 1-second fade-out, hides the panel and moves on to the next
            // queued result.
            Invoke("Show", 1);
		}
	}
    void DeactivePFX()=> particles.SetActive(false);

    public void OnMajorJackpotCollect()
    {
        OnJackpotCollect();
    }
    void ActivateNext()
    {
        otherMiniJackpot.SetActive(false);
        otherMajorJackpot.SetActive(false);
        majorJackpot.SetActive(false);
        minorJackpot.SetActive(false);
        isClicked = false;
        Invoke("Show", 1);
    }
    void Show()
    {
        if (minorJackpot.activeSelf)
        {
            minorJackpot.SetActive(false);
        }
        if (majorJackpot.activeSelf)
        {
            majorJackpot.SetActive(false);
        }
        isClicked = false;
        // Clearing isRunning here lets the next ShowJackpotResult dequeue.
        isRunning = false;
        if (jackpotResults.Count > 0)
        {
            StartCoroutine(ShowJackpotResult());
        }

    }
}
