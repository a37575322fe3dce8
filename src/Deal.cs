/*
 * Runs a timed coin-deal popup whose slot is chosen by the leading digit of the object's name,
 * with labels filled from PurchaseDialogBox and Constants. Start works out the time remaining, and
 * if it is positive, a once-per-second Timer counts down until the popup destroys itself; buying
 * maps the slot to a purchase index before closing.
 */
using UnityEngine;

public class Deal : MonoBehaviour
{
    public UILabel actualValue;
    public UILabel givenValue;
    public UILabel concession;
    public UILabel timer;
    System.TimeSpan timeLeft;
    int index;

    void Start()
    {
        // The object name must start with a digit, so a name starting with '2' gives slot 2; any
        // other first character makes int.Parse throw.
        index = int.Parse(this.name[0].ToString());
        PurchaseDialogBox.PurchaseDialogBox_go.IAPLoyaltyRewardCalculator();
        actualValue.text = "was " + PurchaseDialogBox.PurchaseDialogBox_go.actualCoinsLabel[index].text + " coins";
        givenValue.text = PurchaseDialogBox.PurchaseDialogBox_go.givenCoinsLabel[index].text + " coins";
        if (DealsCalculator.isWeekend(System.DateTime.Now))
        {
            concession.text = Constants.weekendDealConcession[index].ToString() + "% more";
            System.DayOfWeek dow = System.DateTime.Today.DayOfWeek;
            // This is the next local midnight; on Saturday one more day is added, so the weekend
            // countdown runs to Monday 00:00.
            System.DateTime tomorrow = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0).AddDays(1);
            if (dow == System.DayOfWeek.Saturday)
            {
                tomorrow = tomorrow.AddDays(1);
            }
            timeLeft = tomorrow.Subtract(System.DateTime.Now);
        }
        else
        {
            concession.text = Constants.weekDaysDealConcession[index].ToString() + " % more";
            // On weekdays the deal lasts one day from the stored LastDealTime, which
            // DealsCalculator.ShowDeal updates.
            timeLeft = Game.SlotGame.Server.PlayerLocalData.LastDealTime.AddDays((double)1).Subtract(System.DateTime.Now);
        }
        if (timeLeft.TotalSeconds > 0)
        {
            InvokeRepeating("Timer", 0f, 1f);
        }
    }

    void SetAspectRatio()
    {
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        double aspectRatioRounded = System.Math.Round(aspectRatio, 2);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Lobby" && aspectRatioRounded == 1.33)
        {
            this.GetComponentInChildren<UITexture>().SetDimensions(2458, 1776);
        }
    }

    void Timer()
    {
        if (timeLeft.TotalSeconds > 0)
        {
            timeLeft = timeLeft.Subtract(System.TimeSpan.FromSeconds(1));
            // TotalHours lets the hours run past 24; for example, 25 h 3 m 9 s shows as 25:03:09.
            timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds);
        }
        else
        {
            OnCrossButton();
        }
    }

    public void OnCrossButton()
    {
        CancelInvoke("Timer");
        Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
    }

    public void OnBuyButton()
    {
        int index_ = -1;
        // Deal slots 0 to 4 map to purchase items 1 to 5, and slot 5 maps to item 0; any other
        // slot skips the purchase but still closes the popup.
        switch (index)
        {
            case 0:
                index_ = 1;
                break;
            case 1:
                index_ = 2;
                break;
            case 2:
                index_ = 3;
                break;
            case 3:
                index_ = 4;
                break;
            case 4:
                index_ = 5;
                break;
            case 5:
                index_ = 0;
                break;
        }
        if (index_ != -1)
        {
            PurchaseDialogBox.PurchaseDialogBox_go.purchase(index_);
            PurchaseDialogBox.purchaseOpen = true;
        }
        OnCrossButton();
    }
}
