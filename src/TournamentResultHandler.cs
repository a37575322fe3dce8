/*
 * Shows tournament results one at a time as a win popup or a lose popup. Each TOURNAMENT_OVER
 * result is queued, and one whose Id is already queued is dropped. In scene index 2 each result
 * goes through CommandQueue, and its callback is held until the popups finish; in scene index 1
 * the popups start directly. The isRunning flag keeps one result on screen at a time, and
 * DeactiveCoinPFX releases it to show the next queued result or call the held callback. A
 * connection break empties the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game.SlotGame.Server;

public class TournamentResultHandler : MonoBehaviour
{
    public static TournamentResultHandler instance;

    public GameObject loosePopUp;
    public GameObject winPopUp;

    public GameObject CollectPFX_2D;

    public UILabel looseRankLabel;
    public UILabel winRankLabel;
    public UILabel looseMachineName;
    public UILabel winMachineName;
    public UILabel winPrizeLabel;

    /// <summary>
    /// Prize of the win popup currently shown, credited when a collect succeeds.
    /// </summary>
    long WinAmount;
    bool isRunning = false;
    /// <summary>
    /// Blocks repeat clicks until a popup is shown again or DeactiveCoinPFX resets it.
    /// </summary>
    bool isClicked = false;

    Queue<TournamentResultData> tournamentResults;
    /// <summary>
    /// Continuation handed over by CommandQueue; it is invoked once and then cleared.
    /// </summary>
    Action callBack = null;

    /// <summary>
    /// The result now on screen; OnClick reports its Id.
    /// </summary>
    TournamentResultData data;

    void Awake()
    {
        instance = this;

        tournamentResults = new Queue<TournamentResultData>();

        ServerEvents.TOURNAMENT_OVER += ServerEvents_TOURNAMENT_OVER;
        ServerEvents.CONNECTION_BREAK += HandleCONNECTION_BREAK;
    }

    void HandleCONNECTION_BREAK()
    {
        tournamentResults.Clear();
        // Stops a show still waiting for its first frame, which would find the queue empty.
        StopAllCoroutines();
        DeactiveCoinPFX();
    }

    void ServerEvents_TOURNAMENT_OVER(TournamentResultData data)
    {
        if (data != null)
        {
            // The duplicate check covers only results still queued, not the one already dequeued
            // and on screen.
            foreach (var queued in tournamentResults)
                if (queued.Id == data.Id)
                    return;

            if (Application.loadedLevel == 2)
            {
                CommandQueue.AddAction((callBack) =>
                {
                    this.callBack = callBack;
                    // In scene index 2 the result enters the queue only when CommandQueue runs
                    // this action, not when the event arrives.
                    tournamentResults.Enqueue(data);
                    StartCoroutine(ShowTournamentOver());
                }, 0f, 15, false);
                CoroutineStarter.RunStaticCoroutine(CommandQueue.StartExecution());
            }
            else
            {
                tournamentResults.Enqueue(data);
                if (Application.loadedLevel == 1 && tournamentResults.Count >= 1)
                     StartCoroutine(ShowTournamentOver());
            }
        }
        else
        {
            // A null result adds nothing and only starts showing results already queued, for
            // example those queued in scenes other than 1 and 2.
            if (tournamentResults.Count >= 1)
                StartCoroutine(ShowTournamentOver());
        }
    }

    IEnumerator ShowTournamentOver()
    {
        // Waits one frame; a call that finds isRunning set then ends and leaves its result for
        // DeactiveCoinPFX to pick up.
        yield return null;
        if (!isRunning)
        {
            isRunning = true;
            data = tournamentResults.Dequeue();

            // A win needs both a positive rank and a positive prize.
            if (data.Rank > 0 && data.Prize > 0)
            {
                Audiomanager.Audio.PlaySfx(SFX.Congrats);
                winPopUp.SetActive(true);
                isClicked = false;
                winPopUp.GetComponent<TweenAlpha>().PlayForward();
                winRankLabel.text = "#" + data.Rank.ToString();
                winMachineName.text = data.MachineName;
                winPrizeLabel.text = data.Prize.ToString();
                WinAmount = data.Prize;

            }
            else
            {
                // A result that is not a win is reported immediately without a callback; a win is
                // reported only when collected in OnClick.
                HttpAPI.UpdateTourneyStatus(data.Id, null);
                if (data.Rank > 0)
                {
                    loosePopUp.SetActive(true);
                    isClicked = false;
                    looseRankLabel.text = "#" + data.Rank.ToString();
                    looseMachineName.text = data.MachineName;
                    // A top-three rank with no prize is reported as a payout bug.
                    if (data.Rank == 1 || data.Rank == 2 || data.Rank == 3)
                    {
                        HttpAPI.ReportClientBug("Tournamnet Payout Issue", "Machine " + data.MachineName + " Points " + data.Points + " Rank " + data.Rank + " Prize " + data.Prize);
                    }
                }
                else
                {
                    // A rank of 0 or below shows no popup, so the flag is released here and the
                    // next result or the held callback follows right away.
                    looseRankLabel.text = "Loser";
                    
                    if(tournamentResults.Count <= 0 )
                    {
                        isRunning = false;
                        if (callBack != null)
                        {
                            callBack();
                            callBack = null;
                        }
                    }
                    else
                    {
                        isRunning = false;
                        StartCoroutine(ShowTournamentOver());
                    }
                }
            }
        }
    }

    public void OnClick(GameObject button)
    {
        if (!isClicked)
        {
            isClicked = true;
            // Only "WinCollectButton" with internet goes through collection; any other click, or
            // no internet, just closes the popups.
            if (API.IsInternetAvailable(true) && button.name == "WinCollectButton")
            {
                MachineLoading.Activate(true);

                HttpAPI.UpdateTourneyStatus(data.Id, (success) =>
                {
                    MachineLoading.Activate(false);
                    winPopUp.GetComponent<TweenAlpha>().PlayReverse();
                    // DeactiveCoinPFX runs 3 s after the server reply whatever the outcome, and
                    // that is what moves the queue on.
                    Invoke("DeactiveCoinPFX", 3);
                    if (success)
                    {
                        Audiomanager.Audio.PlaySfx(SFX.NewCollectBonus1);
                        // Coins are added and saved locally before the counter animation starts.
                        EconomyManager.totalCoins += WinAmount;    
                        EconomyManager.SaveDataToFile(true);
                        EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 1.5f, 50);

                        CollectPFX_2D.SetActive(true);
                    }
                    else
                    {
                        GeneralPopUpSingle.ShowPopUp("Warning", "Facing issues in connectivity \n\n  Your coins are saved", "OK",null);
                    }
                });
            }
            else
                DeactiveCoinPFX();
        }
    }

    void DeactiveCoinPFX()
    {
        // Resets both flags and hides every popup, then shows the next queued result or, once the
        // queue is empty, calls the held callback.
        isClicked = false;
        CollectPFX_2D.SetActive(false);
        winPopUp.SetActive(false);
        loosePopUp.SetActive(false);
        isRunning = false;
        if(tournamentResults.Count > 0 )
        {
            StartCoroutine(ShowTournamentOver());
        }
        else if (callBack != null)
        {
            callBack();
            callBack = null;
        }
    }

    void OnDestroy()
    {
        instance = null;
        ServerEvents.TOURNAMENT_OVER -= ServerEvents_TOURNAMENT_OVER;
        ServerEvents.CONNECTION_BREAK -= HandleCONNECTION_BREAK;
    }
}
