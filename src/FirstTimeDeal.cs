/*
 * Counts down a first-time deal offer to the time stored in PlayerLocalData, showing hours,
 * minutes and seconds. When time runs out or the buy button is pressed, OnHide stops the timer and
 * destroys the offer. If a weekend deal is active, OnHide first puts a weekend deal in its place.
 */
using UnityEngine;
using Game.SlotGame.Server;
using System;

public class FirstTimeDeal : MonoBehaviour
{

    public UILabel timer;
    TimeSpan timeLeft;

    void Start()
    {
        PlayerLocalData.IsFirstDealActivated = false;
        timeLeft = PlayerLocalData.FirstDealTime.Subtract(DateTime.Now);
        // If the deadline has already passed, the offer is marked purchased and closed without
        // showing a countdown.
        if (timeLeft.TotalSeconds <= 0)
        {
            PlayerLocalData.IsFirstDealPurchased = true;
            OnHide();
        }
        else
        {
            // Cancelling first makes sure only one repeating timer runs.
            CancelInvoke("Timer");
            InvokeRepeating("Timer", 0f, 1f);
        }
    }

    void Timer()
    {
        if (timeLeft.TotalSeconds > 0)
        {
            timeLeft = timeLeft.Subtract(TimeSpan.FromSeconds(1));
            // The countdown steps by one second of game time rather than rereading the clock.
            // Hours leaves out whole days, so 1 day 2 hours shows as 02:00:00.
            timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
        }
        else
        {
            PlayerLocalData.IsFirstDealPurchased = true;
            OnHide();
        }
    }

    /// <summary>
    /// When clicked on FD Buy button.
    /// </summary>
    public void OnBuyBtnClicked()
    {
        OnHide();
    }

    public void OnHide()
    {
        CancelInvoke("Timer");
        if (PlayerLocalData.IsWeekendDealActivated)
        {
            // The weekend deal is loaded from Resources, parented where this offer was, and given
            // unit scale at the local origin.
            GameObject WDPrefabInstance = Instantiate(Resources.Load("WeekendDeal", typeof(GameObject))) as GameObject;
            WDPrefabInstance.transform.parent = transform.parent;

            WDPrefabInstance.transform.localScale = new Vector3(1, 1, 1);
            WDPrefabInstance.transform.localPosition = new Vector3(0, 0, 0);
        }
        Destroy(gameObject);
    }
}
